/*
 * Category selection screen. Start builds one list item per visible entry in Phases.cates1 and
 * wires the buttons. Select stores the chosen category in Phases.selectedCate1 and, if it is
 * unlocked, navigates to battleSelectUI2. Every later enable refreshes the lock and progress state
 * and restores the selection. OnGUI then scrolls the list once so the selected item is in view.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ZombieSlayer
{
    /// <summary>
    /// åJÇËï‘ÇµëIëèàóù
    /// </summary>
    public class BattleSelectUI1 : MonoBehaviour
    {
        public Sprite[] Images;
        GripSlide1 gripSlide1;

        GripSlideItem1 selectedItem;

        ScrollRect m_scrollRect;
        /// <summary>
        /// Unity runs OnEnable before Start on first activation, so OnEnable returns until Start
        /// has built the list; Start then calls it by hand.
        /// </summary>
        bool isInit;
        /// <summary>
        /// Cleared on each enable so that OnGUI repositions the list once.
        /// </summary>
        bool isSetScrollPosion;

        // Use this for initialization
        void Start()
        {
            gripSlide1 = transform.Find("GrpItemList").GetComponent<GripSlide1>();
            gripSlide1.Init(0, 0);
            gripSlide1.onClick1 += onMenuClick;
            m_scrollRect = gripSlide1.GetComponent<ScrollRect>();

            Button btnSelect = transform.Find("BtnSelect").GetComponent<Button>();
            btnSelect.onClick.AddListener(() =>
            {
                // With nothing selected, the press is silently ignored.
                if (gripSlide1.m_selectedItems.Count < 1) return;

                Phases.selectedCate1 = gripSlide1.m_selectedItems[0].m_obj as CateItem1;

                // Lock state is a string, and only the exact text "false" counts as unlocked.
                if (Phases.selectedCate1.locked == "false")
                {
                    Audio1.PlayProgressGun1();
                    UIManager.instance.Nav(UIManager.instance.battleSelectUI2, gameObject);
                }
                else
                {
                    Audio1.PlayFailure1();
                }
            });

            Button btnShop = transform.Find("BtnShop").GetComponent<Button>();
            btnShop.onClick.AddListener(() =>
            {
                Audio1.PlayMenuSelected1();
                UIManager.instance.Nav(UIManager.instance.shopUI, gameObject);
            });

            Button btnEquipment = transform.Find("BtnEquipment").GetComponent<Button>();
            btnEquipment.onClick.AddListener(() =>
            {
                Audio1.PlayMenuSelected1();
                UIManager.instance.Nav(UIManager.instance.equipmentUI, gameObject);
            });

            // Remembering the item lets later enables restore the same selection.
            gripSlide1.onSelect1 += (GripSlideItem1 item) =>
            {
                selectedItem = item;
            };

            AddItems();

            isInit = true;
            OnEnable();
        }

        void OnEnable()
        {
            if(!isInit) return;

            SetItems();  // change locked state and progress

            // With no earlier selection, the last item in the leading run of unlocked items is
            // picked: locks [no, no, yes, no] give index 1; a locked first item leaves nothing
            // selected.
            if (selectedItem == null)
            {
                // item any unlocked

                int selectedIndex = -1;
                foreach (GripSlideItem1 item in gripSlide1.items)
                {
                    if (item.Locked) break;

                    selectedIndex++;
                }

                if (selectedIndex > -1)
                {
                    gripSlide1.SelectUniqueItem(selectedIndex);
                }
            }
            else
            {
                gripSlide1.SelectUniqueItem(selectedItem.index);
            }

            isSetScrollPosion = false;
        }

        void OnGUI()
        {
            if (!isSetScrollPosion) SetScrollPosion();
        }

        void SetScrollPosion()
        {
            // Retried on each OnGUI call until an item is selected and the content is at least 200
            // wide, because the flag stays false until then.
            if (selectedItem == null) return;
            if (isSetScrollPosion) return;

            float wid = m_scrollRect.content.sizeDelta.x;
            if (wid < 200) return;

            isSetScrollPosion = true;
            // For example, an item at x = 900 moves the content to x = -700.
            float x = selectedItem.transform.GetComponent<RectTransform>().anchoredPosition.x;
            // Moves content so the selected item sits 200 units in from the left edge.
            m_scrollRect.content.localPosition = new Vector2(-(x - 200), m_scrollRect.content.anchoredPosition.y);
        }

        /// <summary>
        /// Battle item  add to list
        /// </summary>
        void AddItems()
        {
            gripSlide1.ResetItems(true);

            int imageIndex = 0;

            foreach (CateItem1 item in Phases.cates1.Values)
            {
                if (item.hidden) continue;

                Sprite image = null;
                // Categories whose key contains "test" get no image and do not consume one, so
                // Images lines up with the other categories in order; any beyond the array get
                // null.
                if (!item.key.Contains("test"))
                {
                    image = (imageIndex < Images.Length) ? Images[imageIndex] : null;
                    imageIndex++;
                }

                gripSlide1.AddItem1(string.Empty, item, image, item.label, string.Empty);
            }
        }

        /// <summary>
        /// Battle item  locked, progress SetUp
        /// </summary>
        void SetItems()
        {
            foreach (var gsItem in gripSlide1.items)
            {
                var pItem = gsItem.m_obj as CateItem1;

                // A 0-to-1 progress is scaled to 0-6 and truncated: 0.5 gives 3 and 0.99 gives 5.
                gsItem.progress = (int)(pItem.progress * 6);
                gsItem.Locked = (pItem.locked != "false");
            }
        }

        /// <summary>
        /// Battle item selected
        /// </summary>
        /// <param name="item"></param>
        void onMenuClick(GripSlideItem1 item)
        {
            // Only plays a sound; the selection itself arrives through onSelect1.
            Audio1.PlayMenuSelected1();
        }
    }
}
