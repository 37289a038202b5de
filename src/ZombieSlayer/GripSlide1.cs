/*
 * A scroll list of GripSlideItem1 entries under Viewport/Content. Init must run first: it builds
 * the items list, adopts existing children and sets the select and scroll modes. AddItem and
 * AddItem1 instantiate the prefab and register each new item. Each item's button applies the
 * select mode, then raises onClick1; every change in selection raises onSelect1. OnGUI keeps
 * growing the content rect to fit the layout group.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace ZombieSlayer{
	public class GripSlide1 : MonoBehaviour {
        public delegate void OnSelect1(GripSlideItem1 item);
        [HideInInspector]
        public event OnSelect1 onSelect1;

        public delegate void OnClick1(GripSlideItem1 item);
        public event OnClick1 onClick1;

		/// <summary>
		/// The prefab must carry GripSlideItem1 and Button components, since both are fetched and
		/// used without null checks.
		/// </summary>
		public GameObject itemPrefab;
        [HideInInspector]
        public List<GripSlideItem1> items ;
        [HideInInspector]
        public List<GripSlideItem1> m_selectedItems=new List<GripSlideItem1>() ; 
        /// <summary>
        /// 0 selects one item at a time; 1 toggles items in and out of a multi-selection. Other
        /// values change no selection, but clicks still raise onClick1.
        /// </summary>
        [HideInInspector]
        public int m_selectMode;
        /// <summary>
        /// 0 sizes the content width from a HorizontalLayoutGroup; 1 sizes its height from a
        /// GridLayoutGroup.
        /// </summary>
        [HideInInspector]
        public int m_scrollDirection;

		Transform content;
		RectTransform contentRect;

        public void Init (int selectMode=0,int scrollDirection=0){
            m_selectMode=selectMode;
            m_scrollDirection=scrollDirection;
            items = new List<GripSlideItem1>();
            content = transform.Find("Viewport").Find("Content");
            contentRect=transform.Find("Viewport").Find("Content").GetComponent<RectTransform>();
            // The width starts at 20 so that AddContentRectSize can grow it again.
            contentRect.sizeDelta=new Vector2(20,contentRect.sizeDelta.y);
            // Adoption stops at the first child without GripSlideItem1, so items after it are not
            // registered.
            for(int i=0;i<content.childCount;i++){
                GripSlideItem1 item=content.GetChild(i).GetComponent<GripSlideItem1>();
                if(item==null){
                    break;
                }
                AddButtonEvent(item);
                // Set before Add, so index equals the item's position in items.
                item.index=items.Count;
                items.Add(item);
            }
        }
        /// <summary>
        /// OnGUI can run several times per frame; sizing is skipped until Init has set contentRect.
        /// </summary>
        void OnGUI () {
            AddContentRectSize();
        }
        public GripSlideItem1 AddItem (string name,object obj1, Sprite icon1, object obj2, Sprite icon2, string textKey,string etcTextKey="") {
            GameObject buttonObj = Instantiate<GameObject>(itemPrefab, content);
            GripSlideItem1 item=buttonObj.GetComponent<GripSlideItem1>();
            item.SetItem(name,obj1,icon1,obj2,icon2,textKey,etcTextKey);
            AddButtonEvent(item);
            item.index=items.Count;
            items.Add(item);
            return item;
        }
        public GripSlideItem1 AddItem1 (string name,object obj, Sprite icon,string textKey,string etcTextKey="") {
            GameObject buttonObj = Instantiate<GameObject>(itemPrefab, content);
            GripSlideItem1 item=buttonObj.GetComponent<GripSlideItem1>();
            item.SetItem1(name,obj,icon,textKey,etcTextKey);
            AddButtonEvent(item);
            item.index=items.Count;
            items.Add(item);
            return item;
        }
        private void AddButtonEvent(GripSlideItem1 item){
            Button button=item.GetComponent<Button>();
            // The closure captures this item, so each listener acts on its own entry.
            button.onClick.AddListener(()=>{
                switch(m_selectMode){
                    case 0:
                        SelectUniqueItem(item);
                    break;
                    case 1:
                    if(item.Selected){
                        UnSelectItem(item);
                    }else{
                        SelectMultiItem(item);
                    }
                    break;
                }

                if(onClick1!=null){
                    onClick1(item);
                }
            });
        }
        /// <summary>
        /// Only grows the rect. For example, a preferred width of 300 gives 310, which is applied
        /// when the current width is smaller; removing items never shrinks it, apart from
        /// ResetItems.
        /// </summary>
        private void AddContentRectSize(){
            if(contentRect==null){
                return;
            }
            switch(m_scrollDirection){
                case 0://横
                    HorizontalLayoutGroup hLayout=transform.Find("Viewport").Find("Content").GetComponent<HorizontalLayoutGroup>();
                    if(hLayout!=null){
                        float w=hLayout.preferredWidth+10;
                        if(contentRect.sizeDelta.x<w){
                            contentRect.sizeDelta=new Vector2(w,contentRect.sizeDelta.y);
                        }
                    }
                break;
                case 1://縦
                    GridLayoutGroup gLayout=transform.Find("Viewport").Find("Content").GetComponent<GridLayoutGroup>();
                    if(gLayout!=null){
                        float h=gLayout.preferredHeight+10;
                        if(contentRect.sizeDelta.y<h){
                            contentRect.sizeDelta=new Vector2(contentRect.sizeDelta.x,h);
                        }
                    }
                break;
            }
        }
        public void SelectUniqueItem(int index){
            // An index past the end is ignored.
            if(index>items.Count-1){return;}
            GripSlideItem1 item=items[index];
            SelectUniqueItem(item);
        }

        public void SelectUniqueItem(GripSlideItem1 sItem){
            sItem.Selected=true;
            // A fresh list replaces the old one, so references held to the previous list keep
            // their old contents.
            m_selectedItems=new List<GripSlideItem1>();
            m_selectedItems.Add(sItem);
            foreach(GripSlideItem1 item in items){
                if(sItem!=item){
                    item.Selected=false;
                }
            }
            if(onSelect1!=null){
                onSelect1(sItem);
            }
        }
        public void SelectMultiItem(int index){
            if(index>items.Count-1){return;}
            GripSlideItem1 item=items[index];
            SelectMultiItem(item);
        }

        /// <summary>
        /// Adds without checking for duplicates, so calling this on an already selected item lists
        /// it twice; a click only calls it on unselected items.
        /// </summary>
        public void SelectMultiItem(GripSlideItem1 sItem){
            sItem.Selected=true;
            m_selectedItems.Add(sItem);
            if(onSelect1!=null){
                onSelect1(sItem);
            }
        }
        public void UnSelectItem(int index){
            if(index>items.Count-1){return;}
            GripSlideItem1 item=items[index];
            UnSelectItem(item);
        }

        public void UnSelectItem(GripSlideItem1 sItem){
            sItem.Selected=false;
            // Remove drops one occurrence only.
            m_selectedItems.Remove(sItem);
            if(onSelect1!=null){
                onSelect1(sItem);
            }
        }

        /// <summary>
        /// Also clears m_selectedItems, so it never points to destroyed items.
        /// </summary>
        public void ResetItems(bool isResetRect=true){
			// Destroy takes effect at the end of the frame, but the list is cleared at once, so
			// new items restart at index 0. The reset width is 10, while Init uses 20.
			foreach( GripSlideItem1 item in items ){
				Destroy(item.gameObject);
			}
			items.Clear();
			m_selectedItems.Clear();
            if(isResetRect){
                contentRect.sizeDelta=new Vector2(10,contentRect.sizeDelta.y);
            }
            
		}
        private void _AddContentRectSize(GripSlideItem1 item){
        }
	}
}
