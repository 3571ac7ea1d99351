/*
 * Wraps Unity IAP for a fixed catalogue of eleven product ids with a matching price table. Awake
 * maps ids to prices, registers the products and calls UnityPurchasing.Initialize, which later
 * answers through OnInitialized or OnInitializeFailed. OnInitialized caches the controller and
 * extensions, fills DayPrices, parses a subscription receipt into receiptInfor and raises
 * autoRenewingFinish. DoIapPurchase stores a single result callback that ProcessPurchase or
 * OnPurchaseFailed later calls with 1 for success or 0 for failure, so a new request replaces the
 * previous callback.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using System.Collections.Generic;
using CommonWorkFlow;
using UnityEngine.Purchasing.Security;
using SimpleJson;
using System;

/// <summary>
/// Fields read from the developerPayload JSON nested inside a subscription receipt.
/// </summary>
public class DeveloperPayload
{
    public string developerPayloadKey;
    public bool is_free_trial;
    public bool has_introductory_price_trial;
    public bool is_updated;
}

/// <summary>
/// Part of the store purchase record that OnInitialized extracts. purchaseState is not filled
/// there.
/// </summary>
public class ReceiptInfor
{
    public string orderId;
    public string packageName;
    public string productId;
    public long purchaseTime;
    public int purchaseState;
    public bool autoRenewing;
    public DeveloperPayload developerPayload;
}

public class Purchaser : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// payIDs and payCashs are parallel arrays: entry i of one pairs with entry i of the other,
    /// e.g. "265g" with 4.99. This order also fixes the int id that DoIapPurchase accepts and the
    /// order of DayPrices.
    /// </summary>
    private string[] payIDs = new string[] { "once100g", "100g", "265g", "550g", "1150g", "3125g", "7500g", "noads", "gift01","gift02", "gift03" };
    private Dictionary<string, float> payCashsDir = new Dictionary<string, float>();
    private float[] payCashs = new float[] {0.99f,1.99f, 4.99f, 8.99f, 18.99f, 46.99f, 89.99f,5.99f,14.99f, 9.99f, 24.99f };

    /// <summary>
    /// Builds the id-to-price map that ProcessPurchase uses for analytics. If the two arrays differ
    /// in length nothing is added, and later lookups throw KeyNotFoundException. A repeated id
    /// keeps its first price.
    /// </summary>
    private void DipachPayCashs()
    {
        if (payIDs.Length != payCashs.Length)
        {
            return;
        }

        for(int i=0;i<payIDs.Length;i++)
        {
            if (!payCashsDir.ContainsKey(payIDs[i]))
            {
                payCashsDir.Add(payIDs[i], payCashs[i]);
            }
        }      
    }

    private IStoreController m_Controller;
    private IExtensionProvider m_StoreExtensionProvider;


    //对于ios平台，我们需要获得IApple的扩展接口
    private IAppleExtensions m_AppleExtensions;
    //如果需要实现延迟购买模式，则我们需要IApple扩展接口

    //仅用于Google Play商店
    private IGooglePlayStoreExtensions m_GooglePlayStoreExtensions;
    private System.Action<int> payAtion;
    private CrossPlatformValidator validator;

    //用于返回目前客户端包含的订阅信息的结构体，包括isValid属性；
    //订阅商品的有效性和过期时间。
    [HideInInspector]
    public ReceiptInfor receiptInfor;
    //下一次自动续费刷新前置标识
    public CommonWorkFlow.Callback autoRenewingFinish;
    //每日价格列表
    public List<string> DayPrices;
    void Awake()
    {
        DipachPayCashs();

        DayPrices = new List<string>();
        var module = StandardPurchasingModule.Instance();
        module.useFakeStoreUIMode = FakeStoreUIMode.StandardUser;
        var builder = ConfigurationBuilder.Instance(module);
        for(int i=0;i<payIDs.Length;i++)
        {
            // Index 10, the last id, is registered as a subscription and every other id as a
            // consumable. Reordering payIDs changes which product is the subscription.
            if (i == 10)
            {
                //订阅
                builder.AddProduct(payIDs[i], ProductType.Subscription);
            }
            else
            {
                //一次性消耗品
                builder.AddProduct(payIDs[i], ProductType.Consumable);
            }
        }
        UnityPurchasing.Initialize(this, builder);
    }

    void Update()
    {
    }

    //OnInitialized：在初始化成功的时候调用
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        m_Controller = controller;
        m_StoreExtensionProvider = extensions;

        m_AppleExtensions = extensions.GetExtension<IAppleExtensions>();
        m_GooglePlayStoreExtensions = extensions.GetExtension<IGooglePlayStoreExtensions>();

        // Deferred (ask-to-buy) purchases are only logged in OnDeferred; no result callback runs
        // for them.
        m_AppleExtensions.RegisterPurchaseDeferredListener(OnDeferred);
        for(int i=0;i<payIDs.Length;i++)
        {
            // DayPrices gets one localised price string per id in payIDs order, so DayPrices[i] is
            // the price of payIDs[i].
            Product product1 = m_Controller.products.WithID(payIDs[i]);
             string priceString1 = product1.metadata.localizedPriceString;
             decimal localPrice1 = product1.metadata.localizedPrice;

            DayPrices.Add(priceString1);
        }
        //ios
        Dictionary<string, string> dictionary = m_AppleExtensions.GetIntroductoryPriceDictionary();

        //获得目前客户端包含的关于订阅商品的Dictionary<string,string>深度信息，
        //其中包括isValid属性。
        //订阅商品的有效性和过期时间。
        dictionary = m_GooglePlayStoreExtensions.GetProductJSONDictionary(); receiptInfor = null;
        // receiptInfor is reset to null just before this scan, so it stays null when no product
        // qualifies.
        foreach (Product item in controller.products.all)
        {
            // Only purchasable products that have a receipt and whose localised description
            // contains "subscription" are parsed. If several qualify, the last one processed wins.
            if (item.availableToPurchase && item.receipt != null && item.metadata.localizedDescription.Contains("subscription"))
            {
                Debug.LogError("------------Check receipt ------- " + item.receipt + "---- Check receipt---------");
                // The receipt is nested JSON. Its Payload string holds an object whose "json"
                // string is the purchase record, and that record's developerPayload is itself a
                // JSON string. Four deserialisations are therefore needed.
                var desc = SimpleJson.SimpleJson.DeserializeObject<JsonObject>(item.receipt);
                string Payload = desc.GetString("Payload");
                var jobj = SimpleJson.SimpleJson.DeserializeObject<JsonObject>(Payload);
                jobj = SimpleJson.SimpleJson.DeserializeObject<JsonObject>(jobj.GetString("json"));
                receiptInfor = new ReceiptInfor();
                receiptInfor.orderId = jobj.GetString("orderId");
                receiptInfor.packageName = jobj.GetString("packageName");
                receiptInfor.productId = jobj.GetString("productId");
                receiptInfor.purchaseTime = jobj.GetLong("purchaseTime");
                receiptInfor.autoRenewing = jobj.GetBoolean("autoRenewing");
                DeveloperPayload developerPayload = new DeveloperPayload();
                string payloadstr = jobj.GetString("developerPayload");
                var payloadobj = SimpleJson.SimpleJson.DeserializeObject<JsonObject>(payloadstr);
                Debug.LogError((payloadobj) + " jobj receiptInfor.autoRenewing " + receiptInfor.autoRenewing+"  receiptInfor.purchaseTime "+ receiptInfor.purchaseTime);
                developerPayload.developerPayloadKey = payloadobj.GetString("developerPayload");
                developerPayload.is_free_trial = payloadobj.GetBoolean("is_free_trial");
                developerPayload.has_introductory_price_trial = payloadobj.GetBoolean("has_introductory_price_trial");
                developerPayload.is_updated = payloadobj.GetBoolean("is_updated");
                receiptInfor.developerPayload = developerPayload;
            }

        }
        if (receiptInfor != null)
        {
            //--------------订阅数据--
            Debug.Log("-----------------------------------------存在订阅数据-------------------------------------");
        }
        else
        {
            //-----------------------------订阅 或者 取消订阅--
            Debug.Log("----------------------------------------- 没有订阅 或者取消订阅-------------------------------------");

        }
        // Raised after the scan whether or not subscription data was found, so listeners read
        // receiptInfor, which may be null.
        if (autoRenewingFinish != null)
        {
            autoRenewingFinish();
        }
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("Billing failed to initialize!");
        switch (error)
        {
            case InitializationFailureReason.AppNotKnown:
                Debug.LogError("Is your App correctly uploaded on the relevant publisher console?");
              
                break;
            case InitializationFailureReason.PurchasingUnavailable:

                Debug.Log("Billing disabled!");
                break;
            case InitializationFailureReason.NoProductsAvailable:

                Debug.Log("No products available for purchase!");
                break;
        }
    }

    /// <summary>
    /// id indexes payIDs, so it must be 0 to 10. The callback gets 0 at once when the store is not
    /// initialised or the product is unavailable; otherwise it is called later by the purchase
    /// callbacks.
    /// </summary>
    public void DoIapPurchase(int id, System.Action<int> ation)
    {
        payAtion = ation;
        if (m_Controller != null)
        {
            Product product = m_Controller.products.WithID(payIDs[id]);

            if (product != null && product.availableToPurchase)
            {
                Debug.Log(">>>>>>>>>>start pay");
                m_Controller.InitiatePurchase(product);
            }
            else
            {
                Debug.Log(">>>>>>>>>>fail 1");
                payAtion(0);
            }
        }
        else
        {
            Debug.Log(">>>>>>>>>>fail 2  m_Controller = null");
            payAtion(0);
        }

    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        bool validPurchase = true;

        // Checks the receipt locally against the Google Play and Apple key data and the app
        // identifier. An IAPSecurityException marks the purchase invalid.
        var validator = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(), Application.identifier);

        try
        {
            var result = validator.Validate(e.purchasedProduct.receipt);

            //For informational purposes, we list the receipt(s)
            Debug.Log("Receipt is valid. Contents:");
            foreach (IPurchaseReceipt productReceipt in result)
            {
                Debug.Log(productReceipt.productID);
                Debug.Log(productReceipt.purchaseDate);
                Debug.Log(productReceipt.transactionID);
            }
        }
        catch (IAPSecurityException)
        {
            Debug.Log("Invalid receipt, not unlocking content");
            validPurchase = false;
        }


        //检测我们传入的购买产品的ID是否与我们声明的目录中的IAP相同，只有这样，我们才
        //可以给玩家解锁内购产品。
        if (validPurchase)
        {
            //定义支付成功流程步骤
            Debug.Log("Purchase OK: " + e.purchasedProduct.definition.id);
            Debug.Log("Receipt: " + e.purchasedProduct.receipt);
            // On a valid purchase the caller's callback runs first, then the product's price from
            // payCashsDir is reported to both analytics calls.
            if (payAtion != null)
            {
                payAtion(1);
            }
            Umeng.GA.Pay(payCashsDir[e.purchasedProduct.definition.id], 22, 1);
            SDKSupervisorDemo._ins.FBDataPurchase(payCashsDir[e.purchasedProduct.definition.id], 1);
        }


        // Complete is returned even for an invalid receipt, so the store treats the transaction as
        // finished either way, and the result callback is not called for it.
        return PurchaseProcessingResult.Complete;
    }

    /// <summary>
    /// 购物失败打印日志
    /// </summary>
    public void OnPurchaseFailed(Product i, PurchaseFailureReason p)
    {
        Debug.Log("purchase failed of reason : " + p.ToString());
        // Reports failure to the stored purchase callback with 0.
        payAtion(0);
    }
    //走到OnDeferred，我们就需要处理ios的ask to buy接口
    private void OnDeferred(Product item)
    {
        Debug.Log("Purchase deferred: " + item.definition.id);
    }

    /// <summary>
    /// Works only on iOS and macOS players. Elsewhere, or before initialisation, it logs and
    /// returns without calling cb. cb runs only when RestoreTransactions reports success.
    /// </summary>
    public void RestorePurchases(Action cb)
    {
        if (!IsInitialized())
        {
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            Debug.Log("RestorePurchases started ...");

            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            apple.RestoreTransactions((result) => {
                Debug.Log("RestorePurchases continuing: " + result +
                    ". If no further messages, no purchases available to restore.");

                if (result && cb != null)
                {
                    cb();
                }
            });
        }
        else
        {
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }
    /// <summary>
    /// The controller and the extension provider are both set in OnInitialized.
    /// </summary>
    private bool IsInitialized()
    {
        return m_Controller != null && m_StoreExtensionProvider != null;
    }
}
