// Stand-in for the app store's billing (the UnityPurchaser component, its enums and delegates).
// It answers unpaid: every purchase fails with PurchasingUnavailable, printed as the store's notice
// ("billing ID: REASON"), and no price is known (GetPriceString gives null). Only a test's own call,
// setting TestApprovesNextPurchase, lets the next purchase of a known product succeed; nothing in
// the game, the host or the settings sets it.
using System.Collections.Generic;
using UnityEngine;

public enum PurchaseMediumEnum
{
    Unity,
}

public enum PurchaseFailureReasonEnum
{
    PurchasingUnavailable,
    ProductUnavailable,
}

public enum PurchaseProductTypeEnum
{
    Consumable,
}

public delegate void OnSuccessPurchase(PurchaseMediumEnum medium, string productId);
public delegate void OnFailedPurchase(PurchaseMediumEnum medium, string productId, PurchaseFailureReasonEnum failureReason);
public delegate void OnMessage(string text);

public class UnityPurchaser : MonoBehaviour
{
    /// <summary>Test hook: the next purchase of a known product succeeds (once).</summary>
    public static bool TestApprovesNextPurchase;

    OnSuccessPurchase m_onSuccess;
    OnFailedPurchase m_onFailed;
    readonly List<string> m_productIds = new List<string>();

    public void onProcessResult(OnSuccessPurchase callback) { m_onSuccess = callback; }

    public void onFailedResult(OnFailedPurchase callback) { m_onFailed = callback; }

    /// <summary>Takes the game's product list; each product's id is read from its pID field.</summary>
    public void Init<T>(List<T> products)
    {
        m_productIds.Clear();
        foreach (T product in products)
        {
            var field = product.GetType().GetField("pID");
            string id = field != null ? field.GetValue(product) as string : null;
            if (!string.IsNullOrEmpty(id))
                m_productIds.Add(id);
        }
    }

    public void BuyProductID(string productId)
    {
        if (!m_productIds.Contains(productId))
        {
            Failed(productId, PurchaseFailureReasonEnum.ProductUnavailable);
            return;
        }
        if (!TestApprovesNextPurchase)
        {
            Failed(productId, PurchaseFailureReasonEnum.PurchasingUnavailable);
            return;
        }
        TestApprovesNextPurchase = false;
        if (m_onSuccess != null)
            m_onSuccess(PurchaseMediumEnum.Unity, productId);
    }

    /// <summary>The store gives no prices here: null for every product.</summary>
    public string GetPriceString(string productId)
    {
        return null;
    }

    void Failed(string productId, PurchaseFailureReasonEnum reason)
    {
        System.Console.WriteLine("billing " + productId + ": " + reason);
        if (m_onFailed != null)
            m_onFailed(PurchaseMediumEnum.Unity, productId, reason);
    }
}
