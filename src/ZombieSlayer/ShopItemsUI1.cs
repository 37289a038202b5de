/*
 * Sells two items for gold, grenades and armor, from a two-entry slide list. Selecting an entry
 * writes the price and currency into BtnBuy1's Button2. Its click handler reads them back and
 * passes them to BuyItem, which checks the balance, deducts the cost, applies the item and saves.
 * OnEnable rebuilds the entries from PersistentData and reselects the last index, so the owned
 * counts stay current. The armor price doubles for every full 100 capacity.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ZombieSlayer
{
	public class ShopItemsUI1 : MonoBehaviour
	{
		public Sprite		imgGrenade;
		public Sprite		imgArmor;

		private GripSlide1	gripSlide1;
		private Button2		sBtnBuy1;
		private Button2		sBtnBuy2;

		private int			m_selectedSlideIndex;

		void Awake()
		{
			gripSlide1 = transform.Find("GrpItemList").GetComponent<GripSlide1>();
			gripSlide1.Init(0, 0);
			gripSlide1.onClick1 += onMenuClick;

			Button btnBuy1 = transform.Find("BtnBuy1").GetComponent<Button>();

			btnBuy1.onClick.AddListener(() =>
			{
				// cost1 and tag1 are the values SetCost1 stored when the entry was selected, so
				// the price charged is the one on display.
				Button2 sBtnBuy1 = btnBuy1.transform.GetComponent<Button2>();
				BuyItem((int)sBtnBuy1.cost1, sBtnBuy1.tag1 as string);
			});

			Button btnBuy2 = transform.Find("BtnBuy2").GetComponent<Button>();
			
			btnBuy2.onClick.AddListener(() =>
			{
				Button2 sBtnBuy2 = btnBuy2.transform.GetComponent<Button2>();
				BuyItem((int)sBtnBuy2.cost1, sBtnBuy2.tag1 as string);
			});

			gripSlide1.onSelect1 += (item) =>
			{
				sBtnBuy1 = btnBuy1.transform.GetComponent<Button2>();
				sBtnBuy2 = btnBuy2.transform.GetComponent<Button2>();
				// Only the first button sells here. The second one stays hidden for both items.
				sBtnBuy2.gameObject.SetActive(false);

				switch (item.m_name)
				{
				case "grenade":
					sBtnBuy1.SetCost1(5, 1, "gold");
					btnBuy1.interactable = true;
					break;

				case "armor":
					int armorCost = 1000000;
					if(PersistentData.armorCapacity < 1) {
						armorCost = 100;
					}else{
						// Integer division sets the price step. Example: capacity 0 costs 100,
						// capacity 100 costs 200, and capacity 250 gives 250/100 = 2, so it costs
						// 400.
						armorCost = 100 * (int)Mathf.Pow(2, PersistentData.armorCapacity / 100);
					}

					sBtnBuy1.SetCost1(armorCost, 1, "gold");
					btnBuy1.interactable = true;
					break;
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
			// Restores the selection from before the rebuild so the buy button shows a price
			// again.
			gripSlide1.SelectUniqueItem(m_selectedSlideIndex);
		}

		private void AddItems()
		{
			gripSlide1.ResetItems(true);
			gripSlide1.AddItem1("grenade", null, imgGrenade, "label_grenade", string.Empty);
			gripSlide1.AddItem1("armor", null, imgArmor, "label_armor", string.Empty);

			foreach (var item in gripSlide1.items)
			{
				SetItem(item);
			}
		}

		/// <summary>
		/// Returns silently on no selection, an empty name, or an empty or unknown currency. If the
		/// balance is short, it charges nothing and offers to jump to the cash tab (3) or the gold
		/// tab (4).
		/// </summary>
		private void BuyItem(int cost, string currency)
		{
			var item = gripSlide1.m_selectedItems[0];

			if (item == null)
			{
				return;
			}

			if (item.m_name == string.Empty)
			{
				return;
			}

			if (currency == string.Empty)
			{
				return;
			}

			switch (currency)
			{
			case "money":
				if (PersistentData.money < cost)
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
				PersistentData.money -= cost;
				break;

			case "gold":
				if (PersistentData.gold < cost)
				{
					Audio1.PlayMenuSelected1();

					PopupUI popUI = MessageManager.ShowPopup("label_insufficient_gold1", MessageManager.ButtonEnum.yes_no, 25);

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
				PersistentData.gold -= cost;
				break;

			default:
				return;
			}

			switch (item.m_name)
			{
			case "grenade":
				PersistentData.ownedBombCount += 1;
				SetItem(item);
				break;

			case "armor":
				PersistentData.armorCapacity += 100;
				SetItem(item);
				// The next armor price is recomputed from the new capacity. Example: buying at
				// capacity 100 moves it to 200, so the price goes from 200 to 400.
				cost = 100 * (int)Mathf.Pow(2, (PersistentData.armorCapacity / 100));
				sBtnBuy1.SetCost1(cost, 1, "gold");
				break;
			}

			// Saving happens only on a successful charge. Every failing branch has already
			// returned.
			PersistentData.SaveBasicData();
		}

		void SetItem(GripSlideItem1 item)
		{
			switch (item.m_name)
			{
			case "grenade":
				item.BoughtText = PersistentData.ownedBombCount.ToString();
				break;

			case "armor":
				item.BoughtText = PersistentData.armorCapacity.ToString();
				break;
			}
		}

		void onMenuClick(GripSlideItem1 item) 
		{
			Audio1.PlayMenuSelected1();
		}
	}
}
