/*
 * Hosts the equipment screen: a grid of owned weapons shared by the player-hand and soldier tabs,
 * plus navigation to the shop. Awake hands itself to both tab panels, and the panels call back
 * into EquipedCound and UpdateGripEquipmentImge so every tile shows how many copies are still
 * free. The chosen tab and grid item are remembered and restored each time the screen opens.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ZombieSlayer
{
    public class EquipmentUI : MonoBehaviour
    {

        [HideInInspector]
        public GripSlide1 gripSlide1;
        Tabs1 tabs;

        /// <summary>
        /// Static, so the last chosen tab carries over between openings and instances.
        /// </summary>
        static int tabIndex = 0;

        OwnedWeapons oWeapons;
        EquipedWeapons eWeapons;
        OwnedSoldiers oSoldiers;

        EquipmentPlayerUI playerUI;
        EquipmentMemberUI memberUI;

        int m_selectedSlideIndex = 0;

        void Awake()
        {
            oWeapons = ItemManager.ownedWeapons;
            eWeapons = PersistentData.itemManager.equipedWeapons;
            oSoldiers = ItemManager.ownedSoldiers;

            gripSlide1 = transform.Find("GrpItemList").GetComponent<GripSlide1>();
            gripSlide1.Init(0,0);
            gripSlide1.onClick1 += new GripSlide1.OnClick1(onMenuClick);

            tabs = transform.Find("Tabs1").GetComponent<Tabs1>();
            tabs.Init();

            Button btnShop = transform.Find("BtnShop").GetComponent<Button>();
            btnShop.onClick.AddListener(() =>
            {
                Audio1.PlayMenuSelected1();

                UIManager.instance.Nav(UIManager.instance.shopUI, null);
            });

            Button btnTabShop = transform.Find("TabShop").GetComponent<Button>();
            btnTabShop.onClick.AddListener(() =>
            {
                Audio1.PlayMenuSelected1();

                UIManager.instance.Nav(UIManager.instance.shopUI, null);
            });

            playerUI = tabs.items[0].m_body.GetComponent<EquipmentPlayerUI>();
            playerUI.equipmentUI = this;

            memberUI = tabs.items[1].m_body.GetComponent<EquipmentMemberUI>();
            memberUI.equipmentUI = this;
        }

        void Start()
        {
            // Subscribed in Start, which Unity runs after the first OnEnable, so the SelectTab
            // call there happens before this handler is attached.
            tabs.onClick1 += new Tabs1.OnClick1(onTabClick);
        }

        void OnEnable()
        {
            tabs.SelectTab(tabIndex);
            
            AddGripSlide();
            gripSlide1.SelectUniqueItem(m_selectedSlideIndex);
        }

        void AddGripSlide()
        {
            gripSlide1.ResetItems(true);

            // Grid order follows sellWeapons. An owned weapon appears only if its modelKey matches
            // a weapon name there, and at most once per name.
            foreach (WeaponInfo wi in ItemManager.sellWeapons.Values)
            {
                foreach (OwnedWeapons.Item item in oWeapons.list.Values)
                {
                    if (wi.name == item.modelKey)
                    {
                        gripSlide1.AddItem1(string.Empty, item, item.wInfo.m_WeaponImage, item.wInfo.m_lable, string.Empty);
                        break;
                    }
                }

            }

            UpdateGripEquipmentImge();
        }
        
        public void UpdateGripEquipmentImge()
        {
            foreach(GripSlideItem1 item in gripSlide1.items)
            {
                if (item.m_obj == null)
                {
                    continue;
                }
                OwnedWeapons.Item owItem = item.m_obj as OwnedWeapons.Item;
                
                int equipedCount = EquipedCound(owItem.modelKey);

                // Example: owning 3 with one on a hand and one on a soldier shows 1 free and marks
                // the tile equipped.
                item.BoughtText = (owItem.count - equipedCount).ToString();
                item.Equiped = (equipedCount > 0);
            }

        }

        public int EquipedCound(string modelKey)
        {
            // Equipped copies are those in the player's hand slots plus those held by soldiers.
            int count = eWeapons.ContainWeaponCount(modelKey);
            count += oSoldiers.ContainWeaponCount(modelKey);
            return count;
        }

        private void onTabClick(Transform obj, Transform body, int index)
        {
            tabIndex = index;
            Audio1.PlayMenuSelected1();
        }

        void onMenuClick(GripSlideItem1 item)
        {
            Audio1.PlayMenuSelected1();

            // Remembered so OnEnable can reselect the same position after the grid is rebuilt.
            m_selectedSlideIndex = item.index;
        }
    }

}
