/*
 * Sets up in-app purchasing. PurchaseManager1 connects a UnityPurchaser component on the same
 * GameObject to static success, failure and message callbacks. PurchaseItems builds the catalogue.
 * Awake fills the store product id list and the cash and gold offer lists, and Start later hands
 * those products to the purchaser. Each offer maps its kind and amount to a store product id, an
 * optional original id and a discount label. Two tables exist, and k1 chooses between them in both
 * SetData and GetData. Prices come from the purchaser, or from a fixed dollar table when it has
 * none.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;


/// <summary>
/// The purchaser and callbacks are static, so one instance serves the whole app. BuyProductID and
/// GetPriceString need Start to have run first.
/// </summary>
public class PurchaseManager1 : MonoBehaviour
{
    static UnityPurchaser purchaser;

    /// <summary>
    /// A single listener each; calling a setter again replaces the earlier listener.
    /// </summary>
    static OnSuccessPurchase _onSuccessPurchase;
    static OnFailedPurchase _onFailedResult;
    static OnMessage _onMessage;

    /// <summary>
    /// Runs before Start, so PurchaseItems.products is filled by the time Init_Unity passes it to
    /// the purchaser.
    /// </summary>
    void Awake()
    {
        PurchaseItems.Init();
        PurchaseItems.SetData();
    }

    void Start()
    {
        Init_Unity();
    }
	
    public void Init_Unity()
    {
        purchaser = GetComponent<UnityPurchaser>();
        // Handlers are registered before Init, so results raised from initialisation onward are
        // routed to them.
        purchaser.onProcessResult(ProcessPurchase);
        purchaser.onFailedResult(PurchaseFailed);
        purchaser.Init(PurchaseItems.products);
    }

    /// <summary>
    /// Forwards the id unchanged. purchaser is null until Start has run, so an earlier call throws.
    /// </summary>
    public static void BuyProductID(string productId)
    {
        purchaser.BuyProductID(productId);
    }

    /// <summary>
    /// Passes on whatever the purchaser returns, including null. Item.GetCostString treats null as
    /// "use the fixed table".
    /// </summary>
    public static string GetPriceString(string productId)
    {
        string str = purchaser.GetPriceString(productId);
        return str;
    }
    
    /// <summary>
    /// Re-raises the purchaser's success result to the single registered listener, or drops it if
    /// none is set.
    /// </summary>
    void ProcessPurchase(PurchaseMediumEnum medium, string productId)
    {
        if (_onSuccessPurchase != null)
        {
            _onSuccessPurchase(medium, productId);
        }
    }

    void PurchaseFailed(PurchaseMediumEnum medium, string productId, PurchaseFailureReasonEnum failureReason)
    {
        if (_onFailedResult != null)
        {
            _onFailedResult(medium, productId, failureReason);
        }
    }

    /// <summary>
    /// Wraps the UnityAction in the matching delegate type so it can be stored in the static field,
    /// replacing any earlier listener.
    /// </summary>
    public static void onProcessResult(UnityAction<PurchaseMediumEnum, string> call)
    {
        OnSuccessPurchase temp = new OnSuccessPurchase(call);
        _onSuccessPurchase = temp;
    }

    public static void onFailedResult(UnityAction<PurchaseMediumEnum, string, PurchaseFailureReasonEnum> call)
    {
        OnFailedPurchase temp = new OnFailedPurchase(call);
        _onFailedResult = temp;
    }

    public static void onMessage(UnityAction<string> call)
    {
        OnMessage temp = new OnMessage(call);
        _onMessage = temp;
    }

    /// <summary>
    /// Sends text to the onMessage listener when one is set.
    /// </summary>
    void RaiseMessage(string text)
    {
        if (_onMessage != null)
        {
            _onMessage(text);
        }
    }
}



/// <summary>
/// Static catalogue state shared by the whole app. Init and SetData rebuild it and clear the lists
/// first, so calling them again does not duplicate entries.
/// </summary>
public static class PurchaseItems
{
    /// <summary>
    /// Holds every offer in insertion order, with cash offers first and then gold, as AddItems1 and
    /// AddItems2 call them.
    /// </summary>
    public static List<PurchaseItems.Item> totalList = new List<PurchaseItems.Item>();
    public static List<PurchaseItems.Item> moneys  = new List<PurchaseItems.Item>();
    public static List<PurchaseItems.Item> golds = new List<PurchaseItems.Item>();
    /// <summary>
    /// Store product ids registered with the purchaser. This list is separate from the offer lists,
    /// and it always holds all eighteen cash and gold ids whichever table is active.
    /// </summary>
    public static List<PurchaseItems.ProductData> products  = new List<PurchaseItems.ProductData>();
    /// <summary>
    /// Set true once SetData has rebuilt the offer lists.
    /// </summary>
    public static bool isSet = false;

    static Secure1.string1 _k1;
    static Secure1.string1 _k2;
    /// <summary>
    /// Read through _k1.val. Both SetData and Item.GetData compare it with the same literal to pick
    /// a table.
    /// </summary>
    public static string k1 { get { return _k1.val; } set { _k1.val = value; } }
    public static string k2 { get { return _k2.val; } set { _k2.val = value; } }

    public class ProductData
    {
        public string pID;
        public PurchaseProductTypeEnum productType;
    }

    /// <summary>
    /// A purchasable amount of cash (kind 0) or gold (any other kind). Every derived property
    /// recomputes from kind, value and the current k1 on each read.
    /// </summary>
    public class Item
    {
        Secure1.int1 _kind;
        Secure1.int1 _valuex;

        /// <summary>
        /// Set to Consumable by the constructor and not changed in this class.
        /// </summary>
        public PurchaseProductTypeEnum productType;
        public int kind { get { return _kind.val; } set { _kind.val = value; } }
        public int value { get { return _valuex.val; } set { _valuex.val = value; } }

        /// <summary>
        /// AddMoney passes kind 0 and AddGold passes kind 1.
        /// </summary>
        public Item(int kind, int value)
        {
            this.kind = kind;
            this.value = value;
            this.productType = PurchaseProductTypeEnum.Consumable;
        }

        static Dictionary<string, int> xz;

        /// <summary>
        /// Looks up the store id for this kind and amount in the active table. For example, gold
        /// 350 gives gold00299 in the first table and gold00199 in the second.
        /// </summary>
        public string productID
        {
            get
            {
                return GetData().pID;
            }
        }

        /// <summary>
        /// Empty unless the second table lists a higher-priced id for this amount, for example
        /// gold00299 for gold 350.
        /// </summary>
        public string originalPID
        {
            get
            {
                return GetData().originalPID;
            }
        }

        /// <summary>
        /// Either empty or a label such as "33% off". Only the second table sets one.
        /// </summary>
        public string discount
        {
            get
            {
                return GetData().discount;
            }
        }

        /// <summary>
        /// Uses a thousands group separator with no decimals; 2000000 renders as 2,000,000 where
        /// the culture uses commas.
        /// </summary>
        public string valueText
        {
            get
            {
                return string.Format("{0:#,##0}", value);
            }
        }

        /// <summary>
        /// Store price for productID, or the fixed dollar price when the store returns null.
        /// </summary>
        public string costText
        {
            get
            {
                return GetCostString(productID);
            }
        }

        /// <summary>
        /// Price for originalPID. For offers with no original id the lookup gets an empty string.
        /// When the store returns null for it, no fallback case matches and the result is "$".
        /// </summary>
        public string originalCostText
        {
            get
            {
                return GetCostString(originalPID);
            }
        }

        /// <summary>
        /// k1 is read on every call, not fixed when the item was created. If it changes after
        /// SetData, the items stay as built but their ids come from the other table.
        /// </summary>
        private ItemData GetData()
        {
            if (k1 == "e6229437")
                return GetDataSunb2();
            else
                return GetDataSunb1();
        }


        /// <summary>
        /// The first table has one product per amount and no discounts. Cash and gold use the same
        /// ladder, with gold amounts one thousandth of cash, for example 900000 cash and 900 gold
        /// both map to the 4.99 tier ids. The 5000 cash and 5 gold offers map to "ad1".
        /// </summary>
        private ItemData GetDataSunb1()
        {
            string originalPID = "";
            string pID = "";
            string discount = "";

            // Kind 0 is cash; any other value falls to the gold switch.
            if (this.kind == 0)    //Cash
            {
                switch (this.value)
                {
                    case 5000:
                        {
                            pID = "ad1";                            
                            break;
                        }
                    case 100000:
                        {
                            pID = "cash00099";
                            break;
                        }
                    case 220000:
                        {
                            pID = "cash00199";
                            break;
                        }
                    case 350000:
                        {
                            pID = "cash00299";
                            break;
                        }
                    case 900000:
                        {
                            pID = "cash00499";
                            break;
                        }
                    case 2000000:
                        {
                            pID = "cash00999";
                            break;
                        }
                    case 4300000:
                        {
                            pID = "cash01999";
                            break;
                        }
                    case 9000000:
                        {
                            pID = "cash03999";
                            break;
                        }
                    case 12000000:
                        {
                            pID = "cash04999";
                            break;
                        }
                    case 30000000:
                        {
                            pID = "cash09999";
                            break;
                        }
                    // Amounts not listed take the highest cash product.
                    default:
                        {
                            pID = "cash09999";
                            break;
                        }
                }
            }
            else    //Gold
            {
                switch (this.value)
                {
                    case 5:
                        {
                            pID = "ad1";                            
                            break;
                        }
                    case 100:
                        {
                            pID = "gold00099";
                            break;
                        }
                    case 220:
                        {
                            pID = "gold00199";
                            break;
                        }
                    case 350:
                        {
                            pID = "gold00299";
                            break;
                        }
                    case 900:
                        {
                            pID = "gold00499";
                            break;
                        }
                    case 2000:
                        {
                            pID = "gold00999";
                            break;
                        }
                    case 4300:
                        {
                            pID = "gold01999";
                            break;
                        }
                    case 9000:
                        {
                            pID = "gold03999";
                            break;
                        }
                    case 12000:
                        {
                            pID = "gold04999";
                            break;
                        }
                    case 30000:
                        {
                            pID = "gold09999";
                            break;
                        }
                    default:
                        {
                            pID = "gold09999";
                            break;
                        }
                }
            }

            // No case in this table sets discount, so the suffix is not added here. Offers from
            // this table have empty discount and originalPID.
            if (discount != string.Empty)
            {
                discount += " off";
            }

            // A struct returned by value, so each caller gets its own copy of the three fields.
            ItemData data;
            data.originalPID = originalPID;
            data.pID = pID;
            data.discount = discount;
            return data;
        }

        /// <summary>
        /// The second table drops 220000 and 9000000 cash (220 and 9000 gold) and sells larger
        /// amounts under lower-priced ids. For example, cash 2000000 uses cash00499 with original
        /// cash00999 and "50%" off. AddItems2 adds only the amounts listed here.
        /// </summary>
        private ItemData GetDataSunb2()
        {
            string originalPID = "";
            string pID = "";
            string discount = "";

            if (this.kind == 0)    //Cash
            {
                switch (this.value)
                {
                    case 5000:
                        {
                            pID = "ad1";
                            break;
                        }
                    case 100000:
                        {
                            pID = "cash00099";
                            break;
                        }
                    // 350000 cash is sold under the 1.99 id, with the 2.99 id as its original
                    // price.
                    case 350000:
                        {
                            pID = "cash00199";
                            originalPID = "cash00299";
                            discount = "33%";
                            break;
                        }
                    case 900000:
                        {
                            pID = "cash00299";
                            originalPID = "cash00499";
                            discount = "40%";
                            break;
                        }
                    case 2000000:
                        {
                            pID = "cash00499";
                            originalPID = "cash00999";
                            discount = "50%";
                            break;
                        }
                    case 4300000:
                        {
                            pID = "cash00999";
                            originalPID = "cash01999";
                            discount = "50%";
                            break;
                        }
                    case 12000000:
                        {
                            pID = "cash01999";
                            originalPID = "cash04999";
                            discount = "60%";
                            break;
                        }
                    case 30000000:
                        {
                            pID = "cash03999";
                            originalPID = "cash09999";
                            discount = "60%";
                            break;
                        }
                    // Any unlisted amount, such as 220000, falls here and is treated as the top
                    // 60% offer.
                    default:
                        {
                            pID = "cash03999";
                            originalPID = "cash09999";
                            discount = "60%";
                            break;
                        }
                }
            }
            else    //Gold
            {
                switch (this.value)
                {
                    case 5:
                        {
                            pID = "ad1";
                            break;
                        }
                    case 100:
                        {
                            pID = "gold00099";
                            break;
                        }
                    case 350:
                        {
                            pID = "gold00199";
                            originalPID = "gold00299";
                            discount = "33%";
                            break;
                        }
                    case 900:
                        {
                            pID = "gold00299";
                            originalPID = "gold00499";
                            discount = "40%";
                            break;
                        }
                    case 2000:
                        {
                            pID = "gold00499";
                            originalPID = "gold00999";
                            discount = "50%";
                            break;
                        }
                    case 4300:
                        {
                            pID = "gold00999";
                            originalPID = "gold01999";
                            discount = "50%";
                            break;
                        }
                    case 12000:
                        {
                            pID = "gold01999";
                            originalPID = "gold04999";
                            discount = "60%";
                            break;
                        }
                    case 30000:
                        {
                            pID = "gold03999";
                            originalPID = "gold09999";
                            discount = "60%";
                            break;
                        }
                    default:
                        {
                            pID = "gold03999";
                            originalPID = "gold09999";
                            discount = "60%";
                            break;
                        }
                }
            }

            // Turns for example "40%" into "40% off". An empty discount stays empty.
            if (discount != string.Empty)
            {
                discount += " off";
            }

            ItemData data;
            data.originalPID = originalPID;
            data.pID = pID;
            data.discount = discount;
            return data;
        }

        /// <summary>
        /// Store prices win. The fixed table is only a fallback for when the purchaser has no price
        /// string, and only then is "$" added. For example, a null store price for cash00499 gives
        /// "$4.99", while a store string such as a localised price is returned as is.
        /// </summary>
        private string GetCostString(string id)
        {
            string priceString = PurchaseManager1.GetPriceString(id);
            if (priceString != null)
            {
                return priceString;
            }

            // Ids outside this table, such as "ad1" or an empty originalPID, leave priceString
            // null here.
            switch (id)
            {
                case "gold00099":
                    {
                        priceString = "0.99";
                        break;
                    }
                case "gold00199":
                    {
                        priceString = "1.99";
                        break;
                    }
                case "gold00299":
                    {
                        priceString = "2.99";
                        break;
                    }
                case "gold00499":
                    {
                        priceString = "4.99";
                        break;
                    }
                case "gold00999":
                    {
                        priceString = "9.99";
                        break;
                    }
                case "gold01999":
                    {
                        priceString = "19.99";
                        break;
                    }
                case "gold03999":
                    {
                        priceString = "39.99";
                        break;
                    }
                case "gold04999":
                    {
                        priceString = "49.99";
                        break;
                    }
                case "gold09999":
                    {
                        priceString = "99.99";
                        break;
                    }
                case "cash00099":
                    {
                        priceString = "0.99";
                        break;
                    }
                case "cash00199":
                    {
                        priceString = "1.99";
                        break;
                    }
                case "cash00299":
                    {
                        priceString = "2.99";
                        break;
                    }
                case "cash00499":
                    {
                        priceString = "4.99";
                        break;
                    }
                case "cash00999":
                    {
                        priceString = "9.99";
                        break;
                    }
                case "cash01999":
                    {
                        priceString = "19.99";
                        break;
                    }
                case "cash03999":
                    {
                        priceString = "39.99";
                        break;
                    }
                case "cash04999":
                    {
                        priceString = "49.99";
                        break;
                    }
                case "cash09999":
                    {
                        priceString = "99.99";
                        break;
                    }

            }
            // Concatenating with null gives "$" alone, so an unmatched id returns "$".
            priceString = "$" + priceString;
            return priceString;
        }

        private struct ItemData
        {
            public string originalPID;
            public string pID;
            public string discount;
        }
    }

    /// <summary>
    /// Registers all nine cash and nine gold consumable ids in a fixed order. The list is cleared
    /// first, so repeated calls rebuild it rather than append.
    /// </summary>
    public static void Init()
    {
        
        PurchaseProductTypeEnum consumable = PurchaseProductTypeEnum.Consumable;
        PurchaseItems.products.Clear();
        PurchaseItems.AddProduct("cash00099", consumable);
        PurchaseItems.AddProduct("cash00199", consumable);
        PurchaseItems.AddProduct("cash00299", consumable);
        PurchaseItems.AddProduct("cash00499", consumable);
        PurchaseItems.AddProduct("cash00999", consumable);
        PurchaseItems.AddProduct("cash01999", consumable);
        PurchaseItems.AddProduct("cash03999", consumable);
        PurchaseItems.AddProduct("cash04999", consumable);
        PurchaseItems.AddProduct("cash09999", consumable);
        PurchaseItems.AddProduct("gold00099", consumable);
        PurchaseItems.AddProduct("gold00199", consumable);
        PurchaseItems.AddProduct("gold00299", consumable);
        PurchaseItems.AddProduct("gold00499", consumable);
        PurchaseItems.AddProduct("gold00999", consumable);
        PurchaseItems.AddProduct("gold01999", consumable);
        PurchaseItems.AddProduct("gold03999", consumable);
        PurchaseItems.AddProduct("gold04999", consumable);
        PurchaseItems.AddProduct("gold09999", consumable);
    }

    /// <summary>
    /// Rebuilds the offer lists from the table chosen by k1. k1 must hold its final value before
    /// this runs for the offers to match the ids that GetData returns.
    /// </summary>
    public static void SetData()
    {
        moneys.Clear();
        golds.Clear();
        totalList.Clear();

        if (k1 == "e6229437")
            AddItems2();
        else
            AddItems1();

        isSet = true;
    }

    /// <summary>
    /// Twenty offers: ten cash amounts from 5000 to 30000000 and the matching ten gold amounts.
    /// Each amount has a case in GetDataSunb1.
    /// </summary>
    public static void AddItems1()
    {
        AddMoney(5000);
        AddMoney(100000);
        AddMoney(220000);
        AddMoney(350000);
        AddMoney(900000);
        AddMoney(2000000);
        AddMoney(4300000);
        AddMoney(9000000);
        AddMoney(12000000);
        AddMoney(30000000);
        AddGold(5);
        AddGold(100);
        AddGold(220);
        AddGold(350);
        AddGold(900);
        AddGold(2000);
        AddGold(4300);
        AddGold(9000);
        AddGold(12000);
        AddGold(30000);
    }

    /// <summary>
    /// Sixteen offers. This omits the 220000, 9000000, 220 and 9000 tiers that GetDataSunb2 has no
    /// case for.
    /// </summary>
    public static void AddItems2()
    {
        AddMoney(5000);
        AddMoney(100000);
        AddMoney(350000);
        AddMoney(900000);
        AddMoney(2000000);
        AddMoney(4300000);
        AddMoney(12000000);
        AddMoney(30000000);
        AddGold(5);
        AddGold(100);
        AddGold(350);
        AddGold(900);
        AddGold(2000);
        AddGold(4300);
        AddGold(12000);
        AddGold(30000);
    }

    /// <summary>
    /// Appends without checking for duplicates; Init's Clear is what keeps the list unique.
    /// </summary>
    public static void AddProduct(string pID, PurchaseProductTypeEnum productType)
    {
        PurchaseItems.ProductData data = new PurchaseItems.ProductData();
        data.pID = pID;
        data.productType = productType;
        PurchaseItems.products.Add(data);
    }

    /// <summary>
    /// Adds the same Item object to both moneys and totalList, so a change made through one list
    /// shows in the other.
    /// </summary>
    public static void AddMoney(int value)
    {
        PurchaseItems.Item item = new PurchaseItems.Item(0, value);
        moneys.Add(item);
        totalList.Add(item);
    }

    public static void AddGold(int value)
    {
        PurchaseItems.Item item = new PurchaseItems.Item(1, value);
        golds.Add(item);
        totalList.Add(item);
    }
}
