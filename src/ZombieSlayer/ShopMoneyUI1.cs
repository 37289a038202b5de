/*
 * Lists the currency packs from PurchaseItems.moneys in a sliding grid and turns the selected pack
 * into either a store purchase or a rewarded ad. Awake finds the grid, and Start fills it, wires
 * the buy and ad buttons, attaches the select callback and selects the first entry. The select
 * callback decides which of the two buttons is shown. Store results arrive through the callback
 * registered in OnEnable, and ad results arrive through HandleShowResult. Both routes wait 0.1 s
 * in a coroutine and end in procBuy(Item), which adds the pack's value to money, records the
 * purchase and saves.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace ZombieSlayer
{
    public class ShopMoneyUI1 : MonoBehaviour
    {
        public Sprite[] images;

        private GripSlide1 gripSlide1;

        /// <summary>
        /// One cached 0.1 second yield instruction, reused by every delayed step.
        /// </summary>
        private WaitForSeconds wait01 = new WaitForSeconds(0.1f);
        /// <summary>
        /// Index of the grid entry last selected, written by the select callback.
        /// </summary>
        private int m_selectedSlideIndex;
        /// <summary>
        /// Optional progress indicators; StopProgressBar skips whichever one is null.
        /// </summary>
        private ProgressCircular1 mProgress1;
        private ProgressCircular1 mProgress2;

        private void Awake()
        {
            gripSlide1 = transform.Find("GrpItemList").GetComponent<GripSlide1>();
            gripSlide1.Init(0, 0);
            // A click only plays the menu sound; the selection logic is attached to onSelect1 in
            // Start.
            gripSlide1.onClick1 += onMenuClick;
        }

        private void Start()
        {
            // The grid is filled before the select callback is attached, and the first entry is
            // selected at the end of Start.
            AddItems();

            var btnBuy = transform.Find("BtnBuy").GetComponent<Button>();
            var btnWatchingAds = transform.Find("BtnWatchingAds").GetComponent<Button>();
            // The ad button is labeled with a cost of zero.
            btnWatchingAds.transform.GetComponent<Button2>().SetCostText1(0);

            btnBuy.onClick.AddListener(() => StartCoroutine(BuyItem()));
            btnWatchingAds.onClick.AddListener(() => StartCoroutine(GetItemByAds("WatchingAds")));

            // The ad pack "ad1" shows only the ad button; any other pack shows the buy button with
            // the pack's cost text.
            gripSlide1.onSelect1 += item =>
            {
                var pItem = item.m_obj as PurchaseItems.Item;

                var sBtnBuy = btnBuy.transform.GetComponent<Button2>();
                if (pItem.productID == "ad1")
                {
                    btnBuy.gameObject.SetActive(false);
                    btnWatchingAds.gameObject.SetActive(true);
                }
                else
                {
                    btnBuy.gameObject.SetActive(true);
                    btnWatchingAds.gameObject.SetActive(false);
                    sBtnBuy.SetCostText1("error");
                    sBtnBuy.SetLable("button_buy");
                    sBtnBuy.SetCostText1(pItem.costText);
                    sBtnBuy.SetLable("button_buy");
                }

                // The original-price text is looked up under the buy button even when the ad
                // button is the one showing.
                var origin = sBtnBuy.transform.Find("txtOriginalCost").GetComponent<Text>();

                // Any originalPID other than the empty string, including null, shows the original
                // cost.
                if (pItem.originalPID != string.Empty)
                {
                    origin.text = pItem.originalCostText;
                    origin.gameObject.SetActive(true);
                }
                else
                {
                    origin.gameObject.SetActive(false);
                }

                m_selectedSlideIndex = item.index;
            };
            gripSlide1.SelectUniqueItem(0);
            NonPlayManager.CheckOfferWallReward();
        }

        private void OnEnable()
        {
            // A store success passes only the product id, so procBuyDelay looks the pack up by
            // that id and does not use the current grid selection.
            PurchaseManager1.onProcessResult((medium, productId) => { StartCoroutine(procBuyDelay(productId)); });
            PurchaseManager1.onFailedResult((medium, productId, failureReason) =>
            {
                Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}",
                    productId, failureReason));
            });
        }

        /// <summary>
        /// Rebuilds the grid in the order of PurchaseItems.moneys and takes images[idx] for the
        /// pack at the same position, so images needs at least as many entries as there are packs.
        /// </summary>
        private void AddItems()
        {
            gripSlide1.ResetItems();
            var idx = 0;
            foreach (var product in PurchaseItems.moneys)
            {
                var tag = string.Empty;
                GripSlideItem1 itm;
                // The ad pack gets the "label_free" tag and a "Free!" caption instead of its
                // valueText.
                if (product.productID == "ad1")
                {
                    tag = "label_free";
                    itm = gripSlide1.AddItem1(string.Empty, product, images[idx], "Free!", tag);
                }
                else
                {
                    itm = gripSlide1.AddItem1(string.Empty, product, images[idx], product.valueText, tag);
                }

                // A non-empty discount string is shown through the equipped badge. The ad pack
                // never gets this badge.
                if (product.productID != "ad1" && product.discount != string.Empty)
                {
                    itm.m_equipedLabel = product.discount;
                    itm.Equiped = true;
                }

                idx++;
            }
        }

        /// <summary>
        /// Reads the first selected grid entry, and a null slot plays the failure sound and stops.
        /// For "ad1", HandleShowResult is registered before the ad is shown, and a false return
        /// from ShowRewardAD opens the ad-limit popup.
        /// </summary>
        private IEnumerator BuyItem()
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
            if (pItem.productID == "ad1")
            {
                AdManager1.onShowResult(HandleShowResult);
                if (!AdManager1.ShowRewardAD())
                {
                    MessageManager.ShowPopup("label_exceeded_ads", MessageManager.ButtonEnum.confirm);
                }
            }
            else
            {
                PurchaseManager1.BuyProductID(pItem.productID);
            }
        }

        /// <summary>
        /// Only the kind "WatchingAds" acts. HandleShowResult is registered only when ShowRewardAD
        /// returns true.
        /// </summary>
        private IEnumerator GetItemByAds(string kind)
        {
            var item = gripSlide1.m_selectedItems[0];
            if (item == null)
            {
                Audio1.PlayFailure1();
                yield break;
            }

            Audio1.PlayMenuSelected1();
            yield return wait01;
            switch (kind)
            {
                case "WatchingAds":
                    if (!AdManager1.ShowRewardAD())
                    {
                        MessageManager.ShowPopup("label_exceeded_ads", MessageManager.ButtonEnum.confirm);
                    }
                    else
                    {
                        AdManager1.onShowResult(HandleShowResult);
                    }

                    break;
            }
        }

        private void StopProgressBar()
        {
            if (mProgress1 != null)
            {
                mProgress1.StopProgress();
            }

            if (mProgress2 != null)
            {
                mProgress2.StopProgress();
            }
        }

        private void ProcessPurchase(string id)
        {
            StartCoroutine(procBuyDelay(id));
        }

        /// <summary>
        /// Handles only Finished and Failed. A finished ad credits the selected pack after 0.1 s, a
        /// failed ad stops the progress indicators, and any other result does nothing.
        /// </summary>
        private void HandleShowResult(AdManager1.AdProvider provider, AdManager1.AdShowResult result)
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

        /// <summary>
        /// Credits whichever pack is selected when the delay ends.
        /// </summary>
        private IEnumerator procBuyDelay()
        {
            yield return wait01;
            procBuy();
        }

        /// <summary>
        /// Searches PurchaseItems.moneys in order for the first pack whose productID matches. An
        /// unknown id is logged and nothing is credited.
        /// </summary>
        private IEnumerator procBuyDelay(string productId)
        {
            yield return wait01;
            PurchaseItems.Item pItem = null;
            foreach (var product in PurchaseItems.moneys)
            {
                if (product.productID == productId)
                {
                    pItem = product;
                    break;
                }
            }

            if (pItem == null)
            {
                Debug.Log(string.Format("ProcessPurchase: unknown product '{0}'", productId));
                yield break;
            }

            procBuy(pItem);
        }

        private void procBuy()
        {
            var item = gripSlide1.m_selectedItems[0];
            var pItem = item.m_obj as PurchaseItems.Item;
            procBuy(pItem);
        }

        /// <summary>
        /// Saves before refreshing the bar. For example, a pack with value 500 on 1200 money leaves
        /// 1700, and its productID is added to purchasedItems.
        /// </summary>
        private void procBuy(PurchaseItems.Item pItem)
        {
            Audio1.PlayProgressBuy1();
            PersistentData.money += pItem.value;
            ItemManager.purchasedItems.Add(pItem.productID, string.Empty, string.Empty);
            PersistentData.SaveBasicData();
            UIManager.ShowBarData();
        }

        /// <summary>
        /// Logs the same message as the failure callback registered in OnEnable.
        /// </summary>
        public void OnPurchaseFailed(string productId, PurchaseFailureReasonEnum failureReason)
        {
            Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", productId,
                failureReason));
        }

        void onMenuClick(GripSlideItem1 item)
        {
            Audio1.PlayMenuSelected1();
        }
    }
}
