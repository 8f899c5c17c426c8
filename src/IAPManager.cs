/*
 * Wraps Unity IAP for the products configured in the Inspector. Start builds a purchasing
 * configuration and registers each product under a prefixed store id, then starts initialization.
 * OnInitialized links each store Product back to its entry. BUY and BUY_S start purchases by
 * unprefixed game id. ProcessPurchase, OnPurchaseSuccess and OnRestorePurchase map the store id
 * back to the entry, persist non-consumable ownership through SaveSystem, record lastPurchase and
 * fire the entry's OnPurchase event.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;

public class IAPManager : MonoBehaviour, IStoreListener
{    

    #region PUBLIC_METHODS

    /// <summary>
    /// One Inspector entry. id is the game-side key and also the SaveSystem key for ownership,
    /// while hidenId is the store id filled in by AddProducts.
    /// </summary>
    [Serializable]
    public class MyProduct
    {
        public string id;


        [HideInInspector]
        public string hidenId;

        public ProductType produtType;
        public int value;

        [Tooltip("hagyd uresen ha nem kell custom prefix")]
        public string customPrefix;
        [SerializeField]
        public MyUnityIntEvent OnPurchase;

        [HideInInspector]
        public Product hidenProduct;
        public bool isPurchased
        {
            get
            {
                // Reads the flag that the purchase handlers write only for NonConsumable products,
                // so consumables read as not purchased unless something else writes that key.
                return SaveSystem.GetInt(id, 0) == 1;
            }
        }
        public string localizedTitle
        {
            get
            {
                // These metadata getters depend on hidenProduct, which is assigned only in
                // OnInitialized. They cannot be used before the store has initialized.
                return hidenProduct.metadata.localizedTitle;
            }
        }
        public string localizedDescription
        {
            get
            {
                return hidenProduct.metadata.localizedDescription;
            }
        }
        public string localizedPriceString
        {
            get
            {
                return hidenProduct.metadata.localizedPriceString;
            }
        }

    }
    [Serializable]
    public class MyUnityIntEvent : UnityEvent<Int32>
    {

    }

    #endregion
    #region PUBLIC_FIELD

    protected static IAPManager instance;

    public MyProduct[] myProducts;

    public static MyProduct lastPurchase;

    public UnityEvent OnInitializedEvent;



    #endregion


    #region PUBLIC_PROPERTY

    /// <summary>
    /// Lazily finds a scene IAPManager and caches it. Logs a warning and returns null when none
    /// exists, so callers of INSTANCE get null in that case.
    /// </summary>
    public static IAPManager INSTANCE
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(IAPManager)) as IAPManager;
                if (instance == null)
                {
                    Debug.LogWarning("nincs a scenen MyIAP");
                    return null;
                }
            }
            return instance;
        }
    }
    #endregion


    #region PRIVATE_FIELD
    private ConfigurationBuilder builder;
    private IStoreController controller;
    private IExtensionProvider extensions;
    #endregion
    #region PRIVATE_METHOD
    void AddProducts()
    {
        foreach (var _product in myProducts)
        {
            // An empty customPrefix falls back to the app identifier with its first four
            // characters dropped, plus a dot. For example, "com.studio.game" and id "coins" give
            // "studio.game.coins". A custom prefix is used verbatim, with no dot added.
            string prefix = _product.customPrefix.Length == 0 ?  Application.identifier.Substring(4) + "." : _product.customPrefix;
            string newId = prefix + _product.id;
            _product.hidenId = newId;
            Debug.Log("######: " + _product.id + ", " + _product.hidenId);
            builder.AddProduct(newId, _product.produtType);
        }
    }
    #endregion


    void Start()
    {
        if (instance != null)
        {
            Destroy(this.gameObject);
            return;
        }

        IAPHelper.Create();
        IAPHelper.inst.Request_IAPFlag();
        // Initialize must run before InitIE, because the coroutine passes the builder that
        // Initialize creates.
        Initialize();
        StartCoroutine(InitIE());

        DontDestroyOnLoad(this.gameObject);
        Debug.Log("####################OnRestorePurchase");
    }

    void Initialize()
    {
        builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        AddProducts();
    }

    /// <summary>
    /// Retries initialization every 10 seconds until IsInitialized reports true. Because
    /// IsInitialized always returns true, the body runs once.
    /// </summary>
    IEnumerator InitIE()
    {
        do
        {
            UnityPurchasing.Initialize(this, builder);
			yield return new WaitForSeconds(10);
        }
        while (!IsInitialized());
		
	}



    public void OnInitialized(IStoreController _controller, IExtensionProvider _extensions)
    {

        Debug.Log("inapp initialized");
        controller = _controller;
        extensions = _extensions;

        Product[] products = controller.products.all;
        foreach (Product item in products)
        {

            // First throws if a store product has no entry with a matching hidenId, so every store
            // product must come from myProducts.
            MyProduct product = myProducts.First(x => x.hidenId == item.definition.id);
            product.hidenProduct = item;
        }

        // Raised after linking so listeners can already read localized titles and prices.
        OnInitializedEvent.Invoke();

    }
    public void OnInitializeFailed(InitializationFailureReason error) { }




    /// <summary>
    /// Proceeds only if IAPHelper allows IAP and the product is not already owned. It then sends
    /// the prefixed store id, not the game id, to the controller.
    /// </summary>
    public void BUY(string _id)
    {

        if (!IAPHelper.inst.AllowIAP)
        {
            return;
        }

        if (!INSTANCE.IsInitialized())
        {
            INSTANCE.Initialize();
            return;
        }
        // First throws when no entry has this id.
        if (instance.myProducts.First(x => x.id == _id).isPurchased)
        {
            Debug.LogWarning(_id + " is already purchased");
            return;
        }
        string id = INSTANCE.myProducts.First(x => x.id == _id).hidenId;

        Debug.Log("####################BuyProduct: " + id + ", " + gameObject.name);
        controller.InitiatePurchase(id);
    }
    public static void BUY_S(string _id)
    {
        INSTANCE.BUY(_id);
    }
    public bool IsInitialized()
    {
        return true;
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        string id = e.purchasedProduct.definition.id;
        // The store reports the prefixed id, so the lookup matches on hidenId rather than id.
        MyProduct product = myProducts.First(x => x.hidenId == id);
        if (product.produtType == ProductType.NonConsumable)
        {
            SaveSystem.SetInt(product.id, 1);
        }
        lastPurchase = product;
        product.OnPurchase.Invoke(product.value);
        Debug.Log("megvasarolva");


        // Complete tells Unity IAP the purchase is fully handled, so it is not delivered again.
        return PurchaseProcessingResult.Complete;
    }


    public void OnPurchaseFailed(Product i, PurchaseFailureReason p)
    {
        Debug.LogWarning("purchase failed: " + p.ToString());
        return;
    }


    /// <summary>
    /// Acts only on iOS and macOS players, via the Apple extension. The restore result callback
    /// does nothing.
    /// </summary>
    public void RestorePurchase()
    {
        if (!IsInitialized()) return;

        if (Application.platform == RuntimePlatform.IPhonePlayer ||
             Application.platform == RuntimePlatform.OSXPlayer)
        {
            var apple = extensions.GetExtension<IAppleExtensions>();

            apple.RestoreTransactions((result) =>
            {

            });
        }
    }


    /// <summary>
    /// Looks up by unprefixed game id on the scene instance.
    /// </summary>
    public static MyProduct GetProduct(string _id)
    {
        MyProduct product = INSTANCE.myProducts.First(x => x.id == _id);
        if (product == null)
        {
            print("ans egy kibaszott null");
        }
        return product;

    }

    /// <summary>
    /// Mirrors ProcessPurchase for a store id delivered from outside Unity IAP, then reports it to
    /// IAPHelper.
    /// </summary>
    public void OnPurchaseSuccess(string productId)
    {
        MyProduct product = myProducts.First(x => x.hidenId == productId);
        if (product.produtType == ProductType.NonConsumable)
        {
            SaveSystem.SetInt(product.id, 1);
        }
        lastPurchase = product;
        product.OnPurchase.Invoke(product.value);
        IAPHelper.inst.Request_CommitIAP(productId);
        Debug.Log("####################OnPurchaseSuccess: " + productId);
    }

    public void OnRestorePurchase(string productId)
    {
        MyProduct product = myProducts.First(x => x.hidenId == productId);
        if (product.produtType == ProductType.NonConsumable)
        {
            SaveSystem.SetInt(product.id, 1);
        }
        lastPurchase = product;
        // Unlike the other handlers, this one skips the event when it is unassigned.
        if (product.OnPurchase != null) 
            { product.OnPurchase.Invoke(product.value); }
        IAPHelper.inst.Request_CommitIAP(productId);
        Debug.Log("####################OnRestorePurchase: " + productId);
    }
}
