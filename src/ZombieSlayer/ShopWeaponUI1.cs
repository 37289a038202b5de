/*
 * Runs the weapon shop: a sliding grid of every weapon in ItemManager.sellWeapons, a stats panel,
 * and buttons to buy with money or gold, buy ammo and open the upgrade menu. Awake caches UI
 * references and the owned and equipped weapon lists, then attaches the grid's select callback,
 * which sets prices, enables buttons and fills the stats panel. Each OnEnable rebuilds the grid,
 * refreshes the lock, count and equipped marks, and reselects the last index. isInit turns true
 * only at the end of OnEnable, so the SMG tutorial check fails for selections made before that.
 * BuyItem deducts currency, saves, updates the owned list and redraws the details, and a shortfall
 * offers a jump to the shop's cash or gold tab.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace ZombieSlayer
{
    public class ShopWeaponUI1 : MonoBehaviour
    {
        public TutorialUI m_tutorialUI1;
        public TutorialUI m_tutorialUI2;
        public TutorialUI m_tutorialUI3;
        public GameObject m_upgradeUI;
        /// <summary>
        /// One indicator per upgrade level. SetDetail lights the first upgradeLevel of them, so the
        /// array must be at least as long as the highest level.
        /// </summary>
        public GameObject[] m_UpgradeProgresses;

        private GripSlide1 gripSlide1;
        private OwnedWeapons oWeapons;
        private EquipedWeapons eWeapons;

        private Text TextSpeed;
        private Text TextClip;
        private Text TextAmmo;
        private Slider SlideDamage;
        private Slider SlideAccuracy;
        private Slider SlideRecoil;

        private Image ImageItem;

        private Button btnBuy1;
        private Button btnBuy2;
        private Button btnAmmo;
        private Button btnUpgrade;

        private bool isInit;
        /// <summary>
        /// Kept across disable so OnEnable reselects the same weapon.
        /// </summary>
        private int m_selectedSlideIndex;

        private void Awake()
        {
            isInit = false;
            m_upgradeUI.SetActive(false);

            oWeapons = ItemManager.ownedWeapons;
            eWeapons = PersistentData.itemManager.equipedWeapons;

            ImageItem = transform.Find("Detail").Find("ImageItem").GetComponent<Image>();
            TextSpeed = transform.Find("Detail").Find("Explanation").Find("TextSpeed").GetComponent<Text>();
            TextClip = transform.Find("Detail").Find("Explanation").Find("TextClip").GetComponent<Text>();
            TextAmmo = transform.Find("Detail").Find("Explanation").Find("TextAmmo").GetComponent<Text>();
            SlideDamage = transform.Find("Detail").Find("Explanation").Find("SlideDamage").GetComponent<Slider>();
            SlideAccuracy = transform.Find("Detail").Find("Explanation").Find("SlideAccuracy").GetComponent<Slider>();
            SlideRecoil = transform.Find("Detail").Find("Explanation").Find("SlideRecoil").GetComponent<Slider>();

            // The damage slider scales to the highest damageDisplay among sell weapons, read once
            // here. Accuracy and recoil use a fixed 0–100 range.
            SlideDamage.maxValue = GetMaxDamage();
            SlideAccuracy.maxValue = 100;
            SlideRecoil.maxValue = 100;

            gripSlide1 = transform.Find("GrpItemList").GetComponent<GripSlide1>();
            gripSlide1.Init();
            gripSlide1.onClick1 += onMenuClick;

            btnBuy1 = transform.Find("BtnBuy1").GetComponent<Button>();
            // The currency comes from the button's tag1 read as a string. An empty value makes
            // BuyItem return, and a null or unrecognized value falls to the default case, which
            // also returns.
            btnBuy1.onClick.AddListener(() =>
            {
                var button = btnBuy1.transform.GetComponent<Button2>();
                BuyItem(0, button.tag1 as string);
            });
            btnBuy2 = transform.Find("BtnBuy2").GetComponent<Button>();
            btnBuy2.onClick.AddListener(() =>
            {
                var button = btnBuy2.transform.GetComponent<Button2>();
                BuyItem(0, button.tag1 as string);
            });
            btnAmmo = transform.Find("BtnAmmo").GetComponent<Button>();
            // Kind 1 is the ammo purchase.
            btnAmmo.onClick.AddListener(() => { BuyItem(1); });
            btnUpgrade = transform.Find("BtnUpgrade").GetComponent<Button>();
            // Only an owned weapon can be upgraded. Its owned record is handed to UpgradeWeaponUI
            // before the menu opens.
            btnUpgrade.onClick.AddListener(() =>
            {
                var item = gripSlide1.m_selectedItems[0];
                if (item == null)
                {
                    Audio1.PlayFailure1();
                    return;
                }

                var wi = item.m_obj as WeaponInfo;
                var oWeapon = oWeapons.GetItemByModelKey(wi.name);
                if (oWeapon == null)
                {
                    Audio1.PlayFailure1();
                    return;
                }

                Audio1.PlayMenuSelected1();
                m_upgradeUI.GetComponent<UpgradeWeaponUI>().m_OWeapon = oWeapon;
                UIManager.OpenMenu1(m_upgradeUI, gameObject);
            });

            gripSlide1.onSelect1 += (item) =>
            {
                var wi = item.m_obj as WeaponInfo;
                {
                    var sBtnBuy1 = btnBuy1.transform.GetComponent<Button2>();
                    var sBtnBuy2 = btnBuy2.transform.GetComponent<Button2>();
                    // When both costs are set, money goes on button 1 and gold on button 2. With
                    // money alone, only button 1 is used. Otherwise button 1 shows gold, even when
                    // m_gold is 0.
                    if (wi.m_gold > 0 && wi.m_money > 0)
                    {
                        sBtnBuy1.SetCost1(wi.m_money, 0, "money");
                        sBtnBuy2.SetCost1(wi.m_gold, 1, "gold");
                        sBtnBuy2.gameObject.SetActive(true);
                    }
                    else if (wi.m_money > 0)
                    {
                        sBtnBuy1.SetCost1(wi.m_money, 0, "money");
                        sBtnBuy2.gameObject.SetActive(false);
                    }
                    else
                    {
                        sBtnBuy1.SetCost1(wi.m_gold, 1, "gold");
                        sBtnBuy2.gameObject.SetActive(false);
                    }

                    var sBtnAmmo = btnAmmo.transform.GetComponent<Button2>();
                    // The ammo price is m_AmmoMoney times clip, computed in decimal; for example,
                    // 15 and a clip of 30 cost 450.
                    var ammo = Convert.ToDecimal(wi.m_AmmoMoney) * Convert.ToDecimal(wi.clip);
                    sBtnAmmo.SetCost1(ammo, 0);

                    var bCount = 0;
                    var oWeapon = oWeapons.GetItemByModelKey(wi.name);
                    if (oWeapon != null) bCount = oWeapon.count;
                    btnAmmo.interactable = bCount > 0;
                    btnUpgrade.interactable = false;
                    // Upgrading needs an owned copy and a levelInfos entry beyond its current
                    // level. For example, 3 levelInfos allow upgradeLevel 2 but not upgradeLevel
                    // 3.
                    if (bCount > 0 && wi.levelInfos != null && oWeapon != null && wi.levelInfos.Count > oWeapon.upgradeLevel) btnUpgrade.interactable = true;
                    // Buy button 1 is disabled for locked weapons.
                    btnBuy1.interactable = !item.Locked;
                    SetDetail(wi);

                    if (isInit && wi.name == "arms@smg")
                    {
                        m_tutorialUI2.Init(TutorialManager.isTutorial);
                    }

                    m_selectedSlideIndex = item.index;
                }
            };
        }

        private void Start()
        {
            // Start runs after the first OnEnable, so this selection replaces the one OnEnable
            // made at m_selectedSlideIndex.
            gripSlide1.SelectUniqueItem(0);
        }

        private void OnEnable()
        {
            // The grid is rebuilt on every enable, so the lock and ownership marks follow the
            // current level and purchases.
            AddItems();
            SetItems();

            m_tutorialUI1.Init(TutorialManager.isTutorial);

            gripSlide1.SelectUniqueItem(m_selectedSlideIndex);

            isInit = true;
        }

        /// <summary>
        /// Kind 0 buys the weapon with the named currency, and kind 1 buys ammo for an owned copy.
        /// The details are redrawn at the end; the early return paths skip that redraw.
        /// </summary>
        private void BuyItem(int kind, string currency = "")
        {
            var item = gripSlide1.m_selectedItems[0];
            if (item == null) return;
            var wi = item.m_obj as WeaponInfo;

            switch (kind)
            {
                case 0:
                {
                    if (currency == string.Empty) return;

                    switch (currency)
                    {
                        case "money":
                        {
                            // A money purchase refuses a locked weapon with the failure sound.
                            if (item.Locked)
                            {
                                Audio1.PlayFailure1();
                                return;
                            }

                            if (PersistentData.money < wi.m_money)
                            {
                                Audio1.PlayMenuSelected1();

                                var popup =
                                    MessageManager.ShowPopup("label_insufficient_cash1", MessageManager.ButtonEnum.yes_no,
                                        25);
                                // Confirming opens the shop at tab 3; the gold case below uses tab
                                // 4.
                                popup.onConfirm(() =>
                                {
                                    Audio1.PlayMenuSelected1();
                                    var shopUI = UIManager.instance.shopUI.GetComponent<ShopUI>();
                                    UIManager.instance.Nav(shopUI.gameObject, gameObject);
                                    shopUI.SelectTab(3);
                                });
                                popup.onCancel(() =>
                                {
                                    Audio1.PlayMenuSelected1();
                                });
                                return;
                            }
                            else
                            {
                                Audio1.PlayProgressGun1();
                                PersistentData.money -= wi.m_money;
                                m_tutorialUI3.Init(TutorialManager.isTutorial);
                            }
                        }
                            break;

                        case "gold":
                            if (PersistentData.gold < wi.m_gold)
                            {
                                Audio1.PlayMenuSelected1();

                                var popup =
                                    MessageManager.ShowPopup("label_insufficient_gold1", MessageManager.ButtonEnum.yes_no,
                                        25);
                                popup.onConfirm(() =>
                                {
                                    Audio1.PlayMenuSelected1();
                                    var shopUI = UIManager.instance.shopUI.GetComponent<ShopUI>();
                                    shopUI.SelectTab(4);
                                    UIManager.instance.Nav(shopUI.gameObject, gameObject);
                                });
                                popup.onCancel(() =>
                                {
                                    Audio1.PlayMenuSelected1();
                                });
                                return;
                            }
                            else
                            {
                                Audio1.PlayProgressGun1();
                                PersistentData.gold -= wi.m_gold;
                            }

                            break;

                        default:
                            return;
                    }

                    // Saves the currency change, then adds the weapon with m_basicAmmo. The owned
                    // record's count labels the grid tile.
                    PersistentData.SaveBasicData();
                    var oWeapon = oWeapons.Add(wi, wi.m_basicAmmo);
                    item.BoughtText = oWeapon.count.ToString();
                    // A bought weapon is unlocked, which also re-enables buy button 1.
                    item.Locked = false;
                    btnBuy1.interactable = true;
                    btnAmmo.interactable = true;
                    btnUpgrade.interactable = false;
                    if (wi.levelInfos != null && oWeapon != null && wi.levelInfos.Count > oWeapon.upgradeLevel) btnUpgrade.interactable = true;
                }
                    break;

                case 1:
                    var _oWeapon = oWeapons.GetItemByModelKey(wi.name);
                    if (_oWeapon == null)
                    {
                        Audio1.PlayFailure1();
                        return;
                    }

                    var ammo = Convert.ToDecimal(wi.m_AmmoMoney) * Convert.ToDecimal(wi.clip);
                    if (PersistentData.money < ammo)
                    {
                        Audio1.PlayMenuSelected1();

                        var popup =
                            MessageManager.ShowPopup("label_insufficient_cash1", MessageManager.ButtonEnum.yes_no,
                                25);
                        popup.onConfirm(() =>
                        {
                            Audio1.PlayMenuSelected1();
                            var shopUI = UIManager.instance.shopUI.GetComponent<ShopUI>();
                            shopUI.SelectTab(3);
                            UIManager.instance.Nav(shopUI.gameObject, gameObject);
                        });
                        popup.onCancel(() =>
                        {
                            Audio1.PlayMenuSelected1();
                        });
                        return;
                    }
                    else
                    {
                        Audio1.PlayProgressGun1();
                        // The int cast drops any fractional part of the price.
                        PersistentData.money -= (int) ammo;
                        PersistentData.SaveBasicData();
                        // Each purchase grants three clips; for example, a clip of 30 adds 90
                        // ammo.
                        _oWeapon.ammo += (wi.clip*3);
                        oWeapons.Modify(_oWeapon);
                    }

                    break;
            }

            SetDetail(wi);
        }

        private void AddItems()
        {
            // Clears the grid, then adds one entry per sell weapon in the order of the
            // dictionary's values.
            gripSlide1.ResetItems(false);

            foreach (var item in ItemManager.sellWeapons.Values)
            {
                gripSlide1.AddItem1(string.Empty, item, item.m_WeaponImage, item.m_lable, string.Empty);
            }
        }

        private void SetItems()
        {
            foreach (var item in gripSlide1.items)
            {
                var wi = item.m_obj as WeaponInfo;
                // Writes the sellable flag back onto the shared WeaponInfo; it becomes true once
                // the player's level reaches m_sellableLevel.
                wi.m_sellable = PersistentData.level >= wi.m_sellableLevel;

                var bCount = 0;
                var oWeapon = oWeapons.GetItemByModelKey(wi.name);
                if (oWeapon != null)
                {
                    item.BoughtText = oWeapon.count.ToString();
                    bCount = oWeapon.count;
                }

                // Locked only when the weapon is not yet sellable and not owned. For example,
                // level 3 with m_sellableLevel 5 is locked, unless a copy is owned.
                item.Locked = !wi.m_sellable && bCount <= 0;
                item.Equiped = eWeapons.ContainWeaponCount(wi.name) > 0;
            }
        }

        private void SetDetail(WeaponInfo wi)
        {
            // Damage is shown on a curve: the ratio to the maximum is raised to 0.6, which lifts
            // low values. For example, a max of 100 and damageDisplay 25 gives 0.25^0.6 ≈ 0.435,
            // shown as 44.
            int maxDamage = (int) SlideDamage.maxValue;
            float exponent = 0.6f;
            float ratio = (float) wi.damageDisplay / maxDamage;
            int displayDamage = (int) Mathf.Round(maxDamage * Mathf.Pow(ratio, exponent));

            ImageItem.sprite = wi.m_WeaponImage;
            TextClip.text = wi.clip.ToString();
            // Speed is shown with thousands separators, e.g. 1200 becomes "1,200 / min", and is
            // blank when not positive.
            TextSpeed.text = wi.speed > 0 ? string.Format("{0:#,##0}", wi.speed) + " / min" : string.Empty;
            SlideDamage.value = displayDamage;
            SlideAccuracy.value = wi.accuracy;
            SlideRecoil.value = wi.recoilControl;

            var oWeapon = oWeapons.GetItemByModelKey(wi.name);
            // Ammo is blank for a weapon that is not owned.
            TextAmmo.text = oWeapon != null ? string.Format("{0:#,##0}", oWeapon.ammo) : string.Empty;

            // Every indicator is cleared first, so a weapon with a lower level keeps no lit
            // indicators from the previous selection.
            foreach (var m in m_UpgradeProgresses)
            {
                m.SetActive(false);
            }

            // The lit count comes from the WeaponInfo's upgradeLevel, not from the owned record's
            // upgradeLevel.
            for (int i = 0; i < wi.upgradeLevel; i++)
            {
                m_UpgradeProgresses[i].SetActive(true);
            }
        }

        private void onMenuClick(GripSlideItem1 item)
        {
            Audio1.PlayMenuSelected1();
        }

        /// <summary>
        /// Returns the largest damageDisplay among the sell weapons, or 0 when none is above 0.
        /// </summary>
        private int GetMaxDamage()
        {
            int damageDisplay = 0;

            foreach (var item in ItemManager.sellWeapons.Values)
            {
                if (item.damageDisplay > damageDisplay)
                {
                    damageDisplay = item.damageDisplay;
                }
            }

            return damageDisplay;
        }
    }
}
