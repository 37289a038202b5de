/*
 * Runs the soldier recruitment screen. It lists ItemManager.sellSoldiers, marks owned soldiers,
 * and locks unowned soldiers whose level requirement the player has not met. Selecting a soldier
 * sets the money and gold recruit buttons, the upgrade button and the detail panel. BuyItem
 * charges the chosen currency, adds the soldier to ownedSoldiers and updates the same controls.
 * The upgrade button hands the owned slot to UpgradeMemberUI. The three tutorial panels start on
 * enable, on selecting "Rebel1" once isInit is set, and after a money recruit.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

namespace ZombieSlayer
{
	public class ShopMemberUI1 : MonoBehaviour
	{
		public TutorialUI m_tutorialUI1;
		public TutorialUI m_tutorialUI2;
		public TutorialUI m_tutorialUI3;

		public GameObject	m_upgradeUI;
		public GameObject[]	m_UpgradeProgresses;

		private GripSlide1	gripSlide1;

		private Text		textBasicWeapon;

		private Slider		slideMentality;
		private Slider		slideSkill;

		private Image		ImageItem;

		private Button		btnBuy1;
		private Button		btnBuy2;

        private Button		btnUpgrade;
		
		private int			m_selectedSlideIndex;

		/// <summary>
		/// Set at the end of OnEnable, so the selection made inside the first OnEnable does not
		/// start tutorial 2.
		/// </summary>
		private bool		isInit;

		void Awake()
		{
			isInit = false;

			m_upgradeUI.SetActive(false);
			
			gripSlide1 = transform.Find("GrpItemList").GetComponent<GripSlide1>();
			gripSlide1.Init(0, 0);
			gripSlide1.onClick1 += onMenuClick;

			ImageItem = transform.Find("Detail").Find("ImageItem").GetComponent<Image>();

			textBasicWeapon = transform.Find("Detail").Find("Explanation").Find("TextBasicWeapon").GetComponent<Text>();
			slideMentality = transform.Find("Detail").Find("Explanation").Find("SlideMentality").GetComponent<Slider>();
			slideSkill = transform.Find("Detail").Find("Explanation").Find("SlideSkill").GetComponent<Slider>();

			// The detail sliders show mentality and skill on a 0–100 scale.
			slideMentality.maxValue = 100.0f;
			slideSkill.maxValue = 100.0f;

			btnBuy1 = transform.Find("BtnBuy1").GetComponent<Button>();

			btnBuy1.onClick.AddListener(() =>
			{
				Button2 sBtnBuy1 = btnBuy1.transform.GetComponent<Button2>();
				BuyItem(sBtnBuy1.tag1 as string);
			});

			btnBuy2 = transform.Find("BtnBuy2").GetComponent<Button>();

			btnBuy2.onClick.AddListener(() =>
			{
				Button2 sBtnBuy2 = btnBuy2.transform.GetComponent<Button2>();
				BuyItem(sBtnBuy2.tag1 as string);
			});

			btnUpgrade = transform.Find("BtnUpgrade").GetComponent<Button>();

			btnUpgrade.onClick.AddListener(() =>
			{
				// Upgrading needs a selection and a soldier that is already owned. The owned slot
				// is handed to UpgradeMemberUI before the menu opens.
				var item = gripSlide1.m_selectedItems[0];

				if (item == null)
				{
					Audio1.PlayFailure1(); // Error
					return;
				}

				var si = item.m_obj as SoldierInfo;

				var slot = ItemManager.ownedSoldiers.GetItemByModelKey(si.name);

				if (slot == null)
				{
					Audio1.PlayFailure1(); // Error
					return;
				}
				Audio1.PlayMenuSelected1();

				m_upgradeUI.GetComponent<UpgradeMemberUI>().m_OSoldier = slot;
				UIManager.OpenMenu1(m_upgradeUI, gameObject);
			});

			gripSlide1.onSelect1 += (item) =>
			{
				SoldierInfo si = item.m_obj as SoldierInfo;

				var sBtnBuy1 = btnBuy1.transform.GetComponent<Button2>();
				var sBtnBuy2 = btnBuy2.transform.GetComponent<Button2>();
				sBtnBuy1.gameObject.SetActive(false);
				sBtnBuy2.gameObject.SetActive(false);

				// Each recruit button appears only for a price above zero, so a soldier may offer
				// money, gold, both or neither.
				if (si.m_money > 0)
				{
					sBtnBuy1.SetCost1(si.m_money, 0, "money");
					sBtnBuy1.SetLable("btn_recruit");
					sBtnBuy1.gameObject.SetActive(true);
				}

				if (si.m_gold > 0)
				{
					sBtnBuy2.SetCost1(si.m_gold, 1, "gold");
					sBtnBuy2.SetLable("btn_recruit");
					sBtnBuy2.gameObject.SetActive(true);
				}

				bool bought = false;
				var oslot = ItemManager.ownedSoldiers.GetItemByModelKey(si.name);

				if (oslot != null)
				{
					item.BoughtImage = true;
					bought = true;
				}

				// The lock blocks only the money recruit. An unowned locked soldier can still be
				// recruited with gold, and BuyItem checks Locked only in its money branch.
				btnBuy1.interactable = !(item.Locked || bought);
				btnBuy2.interactable = !bought;

				btnUpgrade.interactable = false;

				// 레벨 걸려 있을 경우 레벨업 할 수 있음
				if (oslot != null && oslot.sInfo.levelInfos != null && oslot != null)
				{
					// The upgrade button stays enabled while levels remain. Example: 3 levelInfos
					// with upgradeLevel 1 is enabled, and upgradeLevel 3 is disabled.
					if (oslot.sInfo.levelInfos.Count > oslot.upgradeLevel)
					{
						btnUpgrade.interactable = true;
					}
				}

				SetDetail(si);

				// 튜토리얼 2
				if (isInit)
				{
					if (si.name == "Rebel1")
					{
						m_tutorialUI2.Init(TutorialManager.isTutorial);
					}
				}

				m_selectedSlideIndex = item.index;
			};
		}

		void Start()
		{
			gripSlide1.SelectUniqueItem(0);
		}

		void OnEnable()
		{
			AddItems();
			SetItems();
			gripSlide1.SelectUniqueItem(m_selectedSlideIndex);

			// 튜토리얼 1
			m_tutorialUI1.Init(TutorialManager.isTutorial);

			isInit = true;
		}

		private void AddItems()
		{
			gripSlide1.ResetItems(false);

			foreach (var item in ItemManager.sellSoldiers.Values)
			{
				gripSlide1.AddItem1(string.Empty, item, item.m_soldierImage, item.m_label, string.Empty);
			}
		}

		private void SetItems()
		{
			var ownedSoldiers = ItemManager.ownedSoldiers;

			foreach (var gripSlidItem in gripSlide1.items)
			{
				var item = gripSlidItem.m_obj as SoldierInfo;

				// Sellability is recomputed from the player level on every enable. Example: at
				// level 4, a soldier needing level 5 that is not owned stays locked.
				item.m_sellable = (PersistentData.level >= item.m_sellableLevel);

				bool bought = false;
				if(ownedSoldiers.ContainSoldier(item.name)){
					gripSlidItem.BoughtImage = true;
					bought = true;
				}
				
				gripSlidItem.Locked = !(item.m_sellable || bought);
			}
		}

		void ReturnFailure1()
		{
			Audio1.PlayFailure1();
		}

		private void BuyItem(string currency = "")
		{
			var item = gripSlide1.m_selectedItems[0];

			if (item == null)
			{
				Audio1.PlayFailure1();
				return;
			}

			// An already-owned soldier is rejected before any currency is checked.
			if (item.Bought)
			{
				Audio1.PlayFailure1();
				return;
			}

			if (currency == string.Empty)
			{
				Audio1.PlayFailure1();
				return;
			}

			var si = item.m_obj as SoldierInfo;

			switch (currency)
			{
			case "money":
				// Only money recruits respect the level lock, matching the button state set on
				// selection.
				if (item.Locked)
				{
					Audio1.PlayFailure1();
					return;
				}

				if (PersistentData.money < si.m_money)
				{
					Audio1.PlayMenuSelected1();

					PopupUI popUI = MessageManager.ShowPopup("label_insufficient_cash1", MessageManager.ButtonEnum.yes_no, 25);

					popUI.onConfirm(() =>
					{
						Audio1.PlayMenuSelected1();

						ShopUI shopUI = UIManager.instance.shopUI.GetComponent<ShopUI>();
						UIManager.instance.Nav(shopUI.gameObject, gameObject);
						shopUI.SelectTab(3);
					});
					popUI.onCancel(() =>
					{
						Audio1.PlayMenuSelected1();
					});

					return;
				}

				Audio1.PlayProgressGun1();

				PersistentData.money -= si.m_money;

                // 튜토리얼 3
				m_tutorialUI3.Init(TutorialManager.isTutorial);
				break;

			case "gold":
				if (PersistentData.gold < si.m_gold)
				{
					Audio1.PlayMenuSelected1();

					PopupUI popUI = MessageManager.ShowPopup("label_insufficient_gold1",
															 MessageManager.ButtonEnum.yes_no, 25);

					popUI.onConfirm(() =>
					{
						Audio1.PlayMenuSelected1();
						ShopUI shopUI = UIManager.instance.shopUI.GetComponent<ShopUI>();
						UIManager.instance.Nav(shopUI.gameObject, gameObject);
						shopUI.SelectTab(4);
					});
					popUI.onCancel(() =>
					{
						Audio1.PlayMenuSelected1();
					});

					return;
				}

				Audio1.PlayProgressGun1();

				PersistentData.gold -= si.m_gold;

				break;

			default:
				return;
			}

			// The balance is saved before the soldier is added, and then both recruit buttons are
			// disabled.
			PersistentData.SaveBasicData();

			var osItem = ItemManager.ownedSoldiers.Add(si.name, si.m_label, 0, 0);

			item.BoughtImage = true;
			item.Locked = false;
			btnBuy1.interactable = false;
			btnBuy2.interactable = false;

			btnUpgrade.interactable = false;
			// Same rule as on selection: upgrades are allowed while upgradeLevel is below the
			// count of levelInfos.
			if (osItem.sInfo.levelInfos != null && osItem != null)
			{
				if (osItem.sInfo.levelInfos.Count > osItem.upgradeLevel)
				{
					btnUpgrade.interactable = true;
				}
			}

			SetDetail(si);
		}

		private void SetDetail(SoldierInfo si)
		{
			// The detail panel looks up the soldier's basic weapon in sellWeapons by name to show
			// its label.
			WeaponInfo wi = ItemManager.sellWeapons[si.m_basicWeaponName];

			textBasicWeapon.text = wi.m_lable;

			ImageItem.sprite = si.m_soldierImage;

			slideMentality.value = si.mentality;
			slideSkill.value = si.skill;
			
			// Hides every pip and then shows the first upgradeLevel of them. Example: upgradeLevel
			// 2 shows pips 0 and 1, so the array needs at least upgradeLevel entries.
			foreach(GameObject go in m_UpgradeProgresses) {
				go.SetActive(false);
			}

			for(int i = 0; i < si.upgradeLevel; i++) {
				m_UpgradeProgresses[i].SetActive(true);
			}
		}

		private void onMenuClick(GripSlideItem1 item) 
		{
			Audio1.PlayMenuSelected1();
		}
	}
}
