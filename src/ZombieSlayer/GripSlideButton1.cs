/*
 * A horizontal strip of items that each have two buttons. Init must run first. AddItem
 * instantiates the prefab, widens the content by the item's own width and wires button1 and
 * button2 to onClick1 and onClick2. SelectItem only records the chosen item.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace ZombieSlayer{
    public class GripSlideButton1 : MonoBehaviour {
        public delegate void OnClick1(GripSlideItemButton1 item);
        public event OnClick1 onClick1;
        public delegate void OnClick2(GripSlideItemButton1 item);
        public event OnClick2 onClick2;

		public GameObject itemPrefab;
        [HideInInspector]
        public List<GripSlideItemButton1> items ;
        [HideInInspector]
        public GripSlideItemButton1 m_selectedItem ; 

		Transform content;
		RectTransform contentRect;

        public void Init (){
            items = new List<GripSlideItemButton1>();
            content = transform.Find("Viewport").Find("Content");
            contentRect=transform.Find("Viewport").Find("Content").GetComponent<RectTransform>();
            // The width starts at 10, and each added item adds its own width.
            contentRect.sizeDelta=new Vector2(10,contentRect.sizeDelta.y);
        }
        public void ResetItems(){
			foreach( GripSlideItemButton1 item in items ){
				Destroy(item.gameObject);
			}
			items.Clear();
            contentRect.sizeDelta=new Vector2(10,contentRect.sizeDelta.y);
        }

        public GripSlideItemButton1 AddItem (object obj1, Sprite icon1, object obj2, Sprite icon2, string label) {
            GameObject buttonObj = Instantiate<GameObject>(itemPrefab, content);
            GripSlideItemButton1 item=buttonObj.GetComponent<GripSlideItemButton1>();
            item.SetItem(obj1,icon1,obj2,icon2,label);

            // The width accumulates item widths. For example, starting at 10, two items 120 wide
            // give 130 and then 250; layout spacing is not counted.
            float w=contentRect.sizeDelta.x+ buttonObj.transform.GetComponent<RectTransform>().sizeDelta.x;
            contentRect.sizeDelta=new Vector2(w,contentRect.sizeDelta.y);

            // A click with no handler subscribed to its event does nothing.
            item.button1.onClick.AddListener(()=>{
                if(onClick1!=null){
                    onClick1(item);
                }
            });
            item.button2.onClick.AddListener(()=>{
                if(onClick2!=null){
                    onClick2(item);
                }
            });
            items.Add(item);
            return item;
        }
        /// <summary>
        /// An index past the end is ignored.
        /// </summary>
        public void SelectItem(int index){
            if(index>items.Count-1){return;}
            GripSlideItemButton1 item=items[index];
            SelectItem(item);
        }

        /// <summary>
        /// Only stores the reference: no visual change and no event.
        /// </summary>
        public void SelectItem(GripSlideItemButton1 sItem){
            m_selectedItem=sItem;
        }
	}
}
