/*
 * Hosts the shop's tab strip and keeps the last chosen tab in a static field, so reopening the
 * shop shows that tab again. Awake hides every panel in UIs, finds the tabs and wires two buttons
 * that both navigate to the equipment screen. Start subscribes to tab clicks, and OnEnable
 * reselects the stored tab. The underscore methods bind weapon, soldier, bomb, armor and
 * play-count tiles, plus a buy button that grants the item of the last clicked tile.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ZombieSlayer
{
    public class ShopUI : MonoBehaviour
    {
        private Button btnEquipment;
        private Button btnDeployment;
        private Button btnBuy;
        private ImageClick m_selectedItem;
        /// <summary>
        /// Static, so the chosen tab survives disabling and is shared by every ShopUI instance. It
        /// starts at tab 0.
        /// </summary>
        private static int tabIndex = 0;
        [HideInInspector] public Tabs1 tabs;
        public GameObject[] UIs;
        private Sprite m_boughtImage;
        private Sprite m_bombImage;
        private Sprite m_armorImage;

        void Awake()
        {
            // Panels start hidden before the tabs are initialized.
            foreach (var ui in UIs)
                ui.SetActive(false);

            tabs = transform.Find("Tabs1").GetComponent<Tabs1>();

            // 장비하기 버튼.
            btnEquipment = transform.Find("BtnEquipment").GetComponent<Button>();
            btnEquipment.onClick.AddListener(() =>
            {
                Audio1.PlayMenuSelected1();
                UIManager.instance.Nav(UIManager.instance.equipmentUI);
            });
            // The equipment tab behaves as a button that leaves the shop for the equipment screen;
            // it does not switch panels.
            var btnTabEquip = transform.Find("TabEquipment").GetComponent<Button>();
            btnTabEquip.onClick.AddListener(() =>
            {
                Audio1.PlayMenuSelected1();
                UIManager.instance.Nav(UIManager.instance.equipmentUI);
            });
            tabs.Init();
        }


        void Start()
        {
            // Tab clicks are subscribed in Start, after tabs.Init has run in Awake.
            tabs.onClick1 += onClick;
        }

        private void OnEnable()
        {
            // Restores the last tab each time the shop is shown.
            tabs.SelectTab(tabIndex);
        }

        /// <summary>
        /// Lets other screens open a specific tab; for example, the weapon shop passes 3 or 4 when
        /// cash or gold is short.
        /// </summary>
        public void SelectTab(int index)
        {
            tabIndex = index;
            tabs.SelectTab(tabIndex);
        }


        /// <summary>
        /// Stores the clicked tab for the next OnEnable and closes any open menu.
        /// </summary>
        void onClick(Transform obj, Transform body, int index)
        {
            tabIndex = index;
            Audio1.PlayMenuSelected1();
            UIManager.CloseOpenedMenu1(true);
        }

        /// <summary>
        /// Binds child buttons with lowercase names, distinct from the "BtnEquipment" child found
        /// in Awake. The buy handler acts on m_selectedItem, which tile clicks set.
        /// </summary>
        public void _Init(int tabIndex = 0)
        {
            btnEquipment = transform.Find("btnEquipment").GetComponent<Button>();
            btnEquipment.onClick.AddListener(() => { UIManager.instance.Nav(UIManager.instance.equipmentUI); });
            btnDeployment = transform.Find("btnDeployment").GetComponent<Button>();
            btnDeployment.onClick.AddListener(() => { UIManager.instance.Nav(UIManager.instance.deploymentUI); });

            btnBuy = transform.Find("btnBuy").GetComponent<Button>();
            btnBuy.onClick.AddListener(() =>
            {
                var item = m_selectedItem;
                if (item == null) return;

                // String values name stock items that change saved counters. Any other value is
                // treated as a weapon or soldier to own.
                if (item.value.GetType() == typeof(string))
                {
                    var value = item.value.ToString();
                    if (value.Equals("Bomb"))
                    {
                        PersistentData.ownedBombCount++;
                        PersistentData.SaveBasicData();
                        _SetBomb();
                    }

                    if (value.Equals("Armor"))
                    {
                        // Each armor purchase adds 100 capacity.
                        PersistentData.armorCapacity += 100;
                        PersistentData.SaveBasicData();
                        _SetArmor();
                    }

                    if (value.Equals("RemainPlay"))
                    {
                        // Enforces the cap: with maxRemainPlayCount 5, a count of 5 returns
                        // unchanged, while a count of 4 rises to 5.
                        if (PersistentData.remainPlayCount > PersistentData.maxRemainPlayCount - 1)
                        {
                            return;
                        }

                        PersistentData.remainPlayCount++;
                        PersistentData.SaveBasicData();
                        _SetRemainPlayCount();
                    }
                }
                else
                {
                    // A weapon or soldier that is already owned is not added again.
                    if (_IsAddItem(item.value) == true) return;

                    // Marks the tile as bought before adding the item to the owned lists.
                    item.SetData2("bought", m_boughtImage, 0f, 0f);
                    if (item.value.GetType() == typeof(WeaponInfo))
                    {
                        ItemManager.ownedWeapons.Add(item.value as WeaponInfo, 100);
                    }

                    if (item.value.GetType() == typeof(SoldierInfo))
                    {
                        var soldierInfo = item.value as SoldierInfo;
                        ItemManager.ownedSoldiers.Add(soldierInfo.name, string.Empty);
                    }
                }
            });
        }

        /// <summary>
        /// Tile names follow "imgWeapon (n)" and "imgSoldier (n)", with n counting from 0 in the
        /// order of the sellWeapons and sellSoldiers values. The scene therefore needs one such
        /// child per item, and owned items get the bought marker.
        /// </summary>
        void _SetItems()
        {
            var ownedWeapons = ItemManager.ownedWeapons;
            var ownedSoldiers = ItemManager.ownedSoldiers;
            var idx = 0;
            foreach (var item in ItemManager.sellWeapons.Values)
            {
                var imgClick = transform.Find("imgWeapon (" + idx + ")").GetComponent<ImageClick>();
                imgClick.Click += _item_Click;
                imgClick.SetData(item, item.m_lable, item.m_WeaponImage);
                if (ownedWeapons.ContainWeapon(item.name))
                {
                    imgClick.SetData2("bought", m_boughtImage, 0f, 0f);
                }

                idx++;
            }

            idx = 0;
            foreach (var item in ItemManager.sellSoldiers.Values)
            {
                var imgClick = transform.Find("imgSoldier (" + idx + ")").GetComponent<ImageClick>();
                imgClick.Click += _item_Click;
                imgClick.SetData(item, item.name, item.m_soldierImage);
                if (ownedSoldiers.ContainSoldier(item.name))
                {
                    imgClick.SetData2("bought", m_boughtImage, 0f, 0f);
                }

                idx++;
            }

            _SetBomb();
            _SetArmor();
            _SetRemainPlayCount();
        }

        /// <summary>
        /// Shows the current owned bomb count as the tile label; it runs again after each bomb
        /// purchase.
        /// </summary>
        void _SetBomb()
        {
            var imgClick = transform.Find("imgBomb").GetComponent<ImageClick>();
            imgClick.Click += _item_Click;
            imgClick.SetData("Bomb", PersistentData.ownedBombCount.ToString(), m_bombImage);
        }

        void _SetArmor()
        {
            var imgClick = transform.Find("imgArmor").GetComponent<ImageClick>();
            imgClick.Click += _item_Click;
            imgClick.SetData("Armor", PersistentData.armorCapacity.ToString(), m_armorImage);
        }

        void _SetRemainPlayCount()
        {
            var imgClick = transform.Find("imgRemainPlay").GetComponent<ImageClick>();
            imgClick.Click += _item_Click;
            // Reuses the tile's current Image sprite instead of a stored one.
            imgClick.SetData("RemainPlay", PersistentData.remainPlayCount.ToString(), imgClick.GetComponent<Image>().sprite);
        }

        /// <summary>
        /// Remembers the last clicked tile for the buy button; the value argument is not used.
        /// </summary>
        private void _item_Click(ImageClick item, object value)
        {
            m_selectedItem = item;
        }

        /// <summary>
        /// Returns true when an owned entry already matches. Weapons compare name to modelKey, and
        /// anything that is not a WeaponInfo is treated as a SoldierInfo and compares name to
        /// soldierKey.
        /// </summary>
        private bool _IsAddItem(object item)
        {
            if (item.GetType() == typeof(WeaponInfo))
            {
                var weaponInfo = item as WeaponInfo;

                foreach (var info in ItemManager.ownedWeapons.list.Values)
                {
                    if (weaponInfo.name == info.modelKey)
                    {
                        return true;
                    }
                }
            }
            else
            {
                var soldierInfo = item as SoldierInfo;

                foreach (var info in ItemManager.ownedSoldiers.list.Values)
                {
                    if (soldierInfo.name == info.soldierKey)
                    {
                        return true;
                    }
                }
            }

            return false;
        }
    }
}
