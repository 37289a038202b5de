/*
 * A buy-style button with a localized label and two cost slots, each showing a formatted amount
 * and an optional icon taken from imageSprite. Child objects are found by name on the first call
 * to a cost setter, through Init. SetCosts shows both slots. SetCost2 shows only the second slot.
 * SetCost1 and the SetCostText1 overloads all start from SetCostTextSub1, which hides both slots,
 * the slot-one icon and the extra image, then position the label. The last amounts and tags passed
 * in are kept in public fields for callers to read back.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ZombieSlayer{
    public class Button2 : MonoBehaviour {

        /// <summary>
        /// Icons picked by index in the cost setters; an index at or past Length leaves that icon
        /// hidden instead of failing.
        /// </summary>
        public Sprite[] imageSprite;
        [HideInInspector]
        public object tag1;
        [HideInInspector]
        public object tag2;
        [HideInInspector]
        public decimal cost1=0;
        [HideInInspector]
        public decimal cost2=0;
        Text m_label;
        Text costText1;
        Text costText2;
        Image image1;
        Image image2;
        Image imageEtc;
        GameObject objCost1;
        GameObject objCost2;
        /// <summary>
        /// The label's starting anchored Y, captured in Init and restored by SetCostTextSub1
        /// whenever LabelY is 0.
        /// </summary>
        float initLabelY;
        RectTransform labelRect;

        /// <summary>
        /// Runs lazily when objCost1 is still null. TxtLabel and Costs/Cost1 and Costs/Cost2, each
        /// with Image and Text children, must exist or lookup throws; ImageEtc is optional.
        /// </summary>
        private void Init(){
            m_label=transform.Find("TxtLabel").GetComponent<Text>();
            labelRect=transform.Find("TxtLabel").GetComponent<RectTransform>();
            initLabelY=labelRect.anchoredPosition.y;
            if(transform.Find("ImageEtc")){
                imageEtc=transform.Find("ImageEtc").GetComponent<Image>();
            }
    
            objCost1=transform.Find("Costs").Find("Cost1").gameObject;
            image1=objCost1.transform.Find("Image").GetComponent<Image>();
            costText1=objCost1.transform.Find("Text").GetComponent<Text>();
    
            objCost2=transform.Find("Costs").Find("Cost2").gameObject;
            image2=objCost2.transform.Find("Image").GetComponent<Image>();
            costText2=objCost2.transform.Find("Text").GetComponent<Text>();
    
            image1.gameObject.SetActive(false);
            image2.gameObject.SetActive(false);
            if(imageEtc){
                imageEtc.gameObject.SetActive(false);
            }
            SetLable();
        }
        /// <summary>
        /// An empty key falls back to the key already set on the label's SetLanguage1, and then to
        /// "button_buy"; the label must carry a SetLanguage1 component.
        /// </summary>
        public void SetLable(string textKey=""){
            if(m_label==null){
                m_label=transform.Find("TxtLabel").GetComponent<Text>();
            }
            SetLanguage1 lang=m_label.GetComponent<SetLanguage1>();
            if(textKey==string.Empty){
                if(lang.key!=string.Empty){
                    textKey=lang.key;
                }else{
                    textKey="button_buy";
                }
            }
            lang.SetText(textKey);
        
        }
        public void SetCosts(decimal val1,decimal val2,int imgIndex1=0,int imgIndex2=1,object tag1=null,object tag2=null){
            if(objCost1==null){
                Init();
            }
            objCost1.SetActive(true);
            objCost2.SetActive(true);
            
            // Grouped with at most two decimals, so under a culture using comma grouping 1234.5
            // shows as "1,234.5", 1000 as "1,000" and 0 as "0".
            costText1.text=string.Format("{0:#,##0.##}",val1);
            costText2.text=string.Format("{0:#,##0.##}",val2);

            // Icons are hidden first so that an out-of-range index does not leave an earlier
            // sprite visible.
            image1.gameObject.SetActive(false);
            image2.gameObject.SetActive(false);

            if(imageSprite.Length>imgIndex1){
                image1.sprite=imageSprite[imgIndex1];
                image1.gameObject.SetActive(true);
            }
            if(imageSprite.Length>imgIndex2){
                image2.sprite=imageSprite[imgIndex2];
                image2.gameObject.SetActive(true);
            }

            this.cost1=val1;
            this.cost2=val2;
            this.tag1=tag1;
            this.tag2=tag2;
        }
        /// <summary>
        /// Ends with only slot one visible, because SetCostText1 goes through SetCostTextSub1,
        /// which hides both slots before slot one is shown again; tag is stored in tag1 along that
        /// path.
        /// </summary>
        public void SetCost1(decimal val,int imgIndex=0,object tag=null){
            SetCostText1(string.Format("{0:#,##0.##}",val),imgIndex,tag);
            cost1=val;
        
        
            image1.gameObject.SetActive(false);

            if(imageSprite.Length>imgIndex){
                image1.sprite=imageSprite[imgIndex];
                image1.gameObject.SetActive(true);
            }
        }
        /// <summary>
        /// Shows only slot two; cost1 and tag1 keep their previous values.
        /// </summary>
        public void SetCost2(decimal val,int imgIndex=1,object tag=null){
            if(objCost1==null){
                Init();
            }
            objCost1.SetActive(false);
            objCost2.SetActive(true);
            costText2.text=string.Format("{0:#,##0.##}",val);
            image2.gameObject.SetActive(false);
            if(imageSprite.Length>imgIndex){
                image2.sprite=imageSprite[imgIndex];
                image2.gameObject.SetActive(true);
            }
            cost2=val;
            tag2=tag;
        }
        /// <summary>
        /// Puts free text in slot one; the default imgIndex of -1 keeps the icon hidden, since
        /// SetCostTextSub1 has just turned it off.
        /// </summary>
        public void SetCostText1(string val,int imgIndex=-1,object tag=null,float LabelY=0){
            SetCostTextSub1(tag,LabelY);
            objCost1.SetActive(true);
            costText1.text=val;

            if(imgIndex>-1){
                if(imageSprite.Length>imgIndex){
                    image1.sprite=imageSprite[imgIndex];
                    image1.gameObject.SetActive(true);
                }
            }
        }
        /// <summary>
        /// Leaves both cost slots hidden and can show the extra image instead, for buttons whose
        /// label needs no price.
        /// </summary>
        public void SetCostText1(int etcImgIndex=-1,object tag=null,float LabelY=0){
            SetCostTextSub1(tag,LabelY);
            if(etcImgIndex>-1){
                if(imageSprite.Length>etcImgIndex){
                    imageEtc.sprite=imageSprite[etcImgIndex];
                    imageEtc.gameObject.SetActive(true);
                }
            }
        }
        public void SetCostTextSub1(object tag,float LabelY=0){
            if(objCost1==null){
                Init();
            }
            objCost1.SetActive(false);
            objCost2.SetActive(false);

            image1.gameObject.SetActive(false);
            if(imageEtc){
                imageEtc.gameObject.SetActive(false);
            }
            tag1=tag;
        
            // A LabelY of exactly 0 means "restore the initial Y", so 0 itself cannot be
            // requested; x is always set to 0.
            if(LabelY!=0){
                labelRect.anchoredPosition=new Vector3(0,LabelY,0);
            }else{
                labelRect.anchoredPosition=new Vector3(0,initLabelY,0);
            }
        }
    }
}
