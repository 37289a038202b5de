/*
 * Runs the gold shop tab. It lists one entry per PurchaseItems.golds record, shows either the buy
 * button or the three ad buttons for the selected product, and credits gold when a purchase or an
 * ad completes. BuyItem and GetItemByAds both act on gripSlide1.m_selectedItems[0]. Store
 * successes come back through the OnEnable callback with only a product ID. Ad results come back
 * through HandleShowResult and credit whatever entry is selected when the result arrives. Both
 * routes end in GrantGold, which adds the gold, saves and records the product.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace ZombieSlayer
{
	public class ShopGoldUI1 : MonoBehaviour
	{
		/// <summary>
		/// Indexed in step with PurchaseItems.golds: entry i gets images[i], so this array needs at
		/// least as many sprites as there are gold products.
		/// </summary>
		public Sprite[]			images;
		/// <summary>
		/// One cached 0.1 s pause is shared by every coroutine here, so no new wait object is
		/// allocated on each click.
		/// </summary>
		private WaitForSeconds wait01 = new WaitForSeconds(0.1f);

		private GripSlide1		gripSlide1;
		private int				m_selectedSlideIndex;

		private ProgressCircular1	mProgress1;
		/// <summary>
		/// Set only in the OfferWall2 path and stopped by StopProgressBar, either when offerwall
		/// content opens or when an ad result reports Failed.
		/// </summary>
		private ProgressCircular1	mProgress2;

		private Button			btnOfferWall1;
		private Button			btnOfferWall2;

		void Awake()
		{
			gripSlide1 = transform.Find("GrpItemList").GetComponent<GripSlide1>();
			gripSlide1.Init(0, 0);
			gripSlide1.onClick1 += onMenuClick;
		}

		void Start()
		{
			AddItems();

			Button btnBuy = transform.Find("BtnBuy").GetComponent<Button>();
			Button btnWatchingAds = transform.Find("BtnWatchingAds").GetComponent<Button>();
			btnOfferWall1 = transform.Find("BtnOfferWall1").GetComponent<Button>();
			btnOfferWall2 = transform.Find("BtnOfferWall2").GetComponent<Button>();

			btnBuy.onClick.AddListener(() =>
			{
				StartCoroutine(BuyItem());
			});

			btnWatchingAds.onClick.AddListener(() =>
			{
				StartCoroutine(GetItemByAds("WatchingAds"));
			});

			btnOfferWall1.onClick.AddListener(() =>
			{
				StartCoroutine(GetItemByAds("OfferWall1"));
			});

			btnOfferWall2.onClick.AddListener(() =>
			{
				StartCoroutine(GetItemByAds("OfferWall2"));
			});

			// Product ID "ad1" is the free entry. Selecting it swaps the buy button for the three
			// ad buttons. Any other product shows the buy button with its cost text.
			gripSlide1.onSelect1 += (item) =>
			{
				var pItem = item.m_obj as PurchaseItems.Item;
				var sBtnBuy = btnBuy.transform.GetComponent<Button2>();

				if (pItem.productID == "ad1")
				{
					btnBuy.gameObject.SetActive(false);
					btnWatchingAds.gameObject.SetActive(true);
					btnOfferWall1.gameObject.SetActive(true);
					btnOfferWall2.gameObject.SetActive(true);
				}
				else
				{
					btnBuy.gameObject.SetActive(true);
					btnWatchingAds.gameObject.SetActive(false);
					btnOfferWall1.gameObject.SetActive(false);
					btnOfferWall2.gameObject.SetActive(false);

					sBtnBuy.SetCostText1("error");
					sBtnBuy.SetLable("button_buy");

					sBtnBuy.SetCostText1(pItem.costText);
				}

				Text txtDiscount = sBtnBuy.transform.Find("txtOriginalCost").GetComponent<Text>();

				// A non-empty originalPID marks a discounted product, so its original cost is
				// shown next to the current price.
				if (pItem.originalPID != string.Empty)
				{
					txtDiscount.text = pItem.originalCostText;
					txtDiscount.gameObject.SetActive(true);
				}
				else
				{
					txtDiscount.gameObject.SetActive(false);
				}

				m_selectedSlideIndex = item.index;
			};

			// Runs after the onSelect1 handler is attached, so the first product's buttons and
			// cost are set up as the tab opens.
			gripSlide1.SelectUniqueItem(0);

			NonPlayManager.CheckOfferWallReward();
		}

		void OnEnable()
		{
			// The store reports only a product ID here, so the gold amount is looked up by ID in
			// procBuyProductDelay and not taken from the current selection.
			PurchaseManager1.onProcessResult((PurchaseMediumEnum medium, string productId) => 
			{
				StartCoroutine(procBuyProductDelay(productId));
			});

			PurchaseManager1.onFailedResult((PurchaseMediumEnum medium, string productId, PurchaseFailureReasonEnum failureReason) => 
			{
				Debug.Log(string.Format ("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", productId, failureReason));
			});
		}

		private void AddItems()
		{
			gripSlide1.ResetItems(true);
			int i = 0;

			// Example: the third golds record gets images[2] and shows its valueText. The "ad1"
			// record is labelled "Free!" instead.
			foreach (var item in PurchaseItems.golds)
			{
				string equipedLabel = string.Empty;
				GripSlideItem1 gripItem;

				if (item.productID == "ad1")
				{
					equipedLabel = "label_free";
					gripItem = gripSlide1.AddItem1(string.Empty, item, images[i], "Free!", equipedLabel);
				}
				else
				{
					gripItem = gripSlide1.AddItem1(string.Empty, item, images[i], item.valueText, equipedLabel);
				}

				// Only paid products with a discount string get the highlighted label, and that
				// label shows the discount text.
				if (item.productID != "ad1" && item.discount != string.Empty)
				{
					gripItem.m_equipedLabel = item.discount;
					gripItem.Equiped = true;
				}

				i++;
			}
		}

		IEnumerator BuyItem()
		{
			var item = gripSlide1.m_selectedItems[0];

			if (item == null)
			{
				Audio1.PlayFailure1();
				yield break;
			}

			var pItem = item.m_obj as PurchaseItems.Item;

			Audio1.PlayMenuSelected1();
			yield return wait01;

			// The free entry reached through the buy button opens the IronSource offerwall. Any
			// reward arrives later through HandleShowResult.
			if (pItem.productID == "ad1")
			{
				AdManager1.onShowResult(HandleShowResult);

				bool success = AdManager1.ShowOfferwall(AdManager1.AdProvider.IronSource, "Gold");

				if (!success)
				{
					MessageManager.ShowPopup("label_exceeded_ads", MessageManager.ButtonEnum.confirm);
					yield break;
				}

				yield break;
			}

			// Nothing is credited at this point. Gold is granted only when the store calls back
			// into the OnEnable handler.
			PurchaseManager1.BuyProductID(pItem.productID);
		}

		IEnumerator GetItemByAds(string kind)
		{
			var item = gripSlide1.m_selectedItems[0];

			if (item == null)
			{
				Audio1.PlayFailure1();
				yield break;
			}

			Audio1.PlayMenuSelected1();

			NonPlayManager.CheckOfferWallReward();

			yield return wait01;

			// The kind string comes from the button listeners: "WatchingAds", "OfferWall1" or
			// "OfferWall2".
			switch (kind)
			{
			case "WatchingAds":
				if (!AdManager1.ShowRewardAD())
				{
					MessageManager.ShowPopup("label_exceeded_ads", MessageManager.ButtonEnum.confirm);
				}

				AdManager1.onShowResult(HandleShowResult);

				yield break;

			case "OfferWall2" :
				if (!AdManager1.ShowOfferwall(AdManager1.AdProvider.Tapjoy, "Gold"))
				{
					MessageManager.ShowPopup("label_exceeded_ads", MessageManager.ButtonEnum.confirm);
					yield break;
				}

				// For Tapjoy, a spinner on the button stays running until the offerwall content
				// opens or the ad fails.
				mProgress2 = btnOfferWall2.transform.Find("ProgressCircular1").GetComponent<ProgressCircular1>();

				AdManager1.onOpenContent((AdManager1.AdProvider provider) => 
				{
					StopProgressBar();
				});

				mProgress2.StartProgress();

				yield break;

			// Covers "OfferWall1" and any other kind string, all of which go to the IronSource
			// offerwall.
			default:
				if (!AdManager1.ShowOfferwall(AdManager1.AdProvider.IronSource, "Gold"))
				{
					MessageManager.ShowPopup("label_exceeded_ads", MessageManager.ButtonEnum.confirm);
					yield break;
				}

				yield break;
			}
		}

		private void StopProgressBar()
		{
			if (mProgress2 != null)
				mProgress2.StopProgress();
		}

		private void ProcessPurchase(string id)
		{
			StartCoroutine(procBuyProductDelay(id));
		}

		/// <summary>
		/// Finished grants gold after a 0.1 s pause. Failed stops the Tapjoy spinner. Any other
		/// result is ignored.
		/// </summary>
		void HandleShowResult(AdManager1.AdProvider provider, AdManager1.AdShowResult result)
		{
			switch (result)
			{
			case AdManager1.AdShowResult.Finished:
				StartCoroutine(procBuyDelay());
				break;

			case AdManager1.AdShowResult.Failed:
				StopProgressBar();
				break;
			}
		}

		IEnumerator procBuyDelay()
		{
			yield return wait01;
			procBuy();
		}

		private IEnumerator procBuyProductDelay(string productId)
		{
			yield return wait01;

			// Scans the products in order and grants the first match once. An unknown ID grants
			// nothing.
			foreach (PurchaseItems.Item gold in PurchaseItems.golds)
			{
				if (gold != null && gold.productID == productId)
				{
					GrantGold(gold);
					yield break;
				}
			}
		}

		void procBuy()
		{
			// Credits the entry selected at the moment the ad result arrives, which is not
			// necessarily the entry selected when the ad started.
			var item = gripSlide1.m_selectedItems[0];
			var pItem = item.m_obj as PurchaseItems.Item;

			GrantGold(pItem);
		}

		/// <summary>
		/// Example: with 50 gold and a product value of 100, gold becomes 150 and is saved before
		/// the product ID is recorded and the bars are refreshed.
		/// </summary>
		private void GrantGold(PurchaseItems.Item pItem)
		{
			Audio1.PlayProgressBuy1();

			PersistentData.gold += pItem.value;
			PersistentData.SaveBasicData();

			ItemManager.purchasedItems.Add(pItem.productID);
			UIManager.ShowBarData();
		}

		public void OnPurchaseFailed(string productId, PurchaseFailureReasonEnum failureReason)
		{
			Debug.Log(string.Format ("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", productId, failureReason));
		}
		
		void onMenuClick(GripSlideItem1 item) 
		{
			Audio1.PlayMenuSelected1();
		}
	}
}
