/*
 * Registers three consumable pearl packs with Unity IAP, starts a purchase by pack index, and
 * credits pearls when the store reports one. runInitialize builds the product configuration only
 * while the static controller is still null. The store then calls OnInitialized, which keeps the
 * controller, passes the product list to the IAPPanel on this GameObject, and hides the
 * remote-activity block panel. buyProduct depends on that controller and does nothing before it
 * exists. ProcessPurchase matches the purchased id against allProduceIds, adds 10, 52 or 160
 * pearls, saves the player data and finishes the transaction.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using System;

[AddComponentMenu("Investor Wars/Lobby/rewardWg")]
public class purchaser : MonoBehaviour, IStoreListener{
    /// <summary>
    /// The three arrays are parallel: index i of ids, titles and price strings describes the same
    /// pack, and buyProduct takes that index.
    /// </summary>
    public static readonly string[] allProduceIds =
        new string[]{
            "buy_10_pearls",
            "buy_52_pearls",
            "buy_160_pearls"
        };
    public static readonly string[] allProduceTitles =
        new string[]{
            "購入10珍珠",
            "購入52珍珠",
            "購入160珍珠"
        };
    public static string[] allProducePriceString =
        new string[]{
            "$1",
            "$2",
            "$3"
        };
    
    void Start(){}
    
    void Update(){}
    
    public void  runInitialize(){
        // When a controller is already set, OnInitialized will not run again, so the block panel
        // is hidden here instead.
        if(m_StoreController == null){
            var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());    
            foreach(string id in allProduceIds){
                builder.AddProduct(id, ProductType.Consumable);
            }
            UnityPurchasing.Initialize(this, builder);
        }else{
            NGUITools.SetActive(globalObject.Instance.remoteActBlockPanel, false);
        }
    }
    
    public void  buyProduct(int idx) {
        try{
            if(m_StoreController != null){
                Product product = m_StoreController.products.WithID(allProduceIds[idx]);
                // A product missing from the catalog, or not available to buy, starts no purchase
                // and triggers no store callback.
                if (product != null && product.availableToPurchase){
                    m_StoreController.InitiatePurchase(product);
                }
            }
        }catch(Exception){
        }
    }       
    
    public void  OnInitialized(IStoreController controller, IExtensionProvider extensions){
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
        
        gameObject.GetComponent<IAPPanel>().initAllItemsInfo(m_StoreController.products.all);
        
        NGUITools.SetActive(globalObject.Instance.remoteActBlockPanel, false);
    }
    public void  OnInitializeFailed(InitializationFailureReason error){
        // When googlePlayManager reports no connection, the block panel is shown in mode 2;
        // otherwise this purchase object is deactivated.
        if(!googlePlayManager.IsConnected()){
            globalObject.Instance.remoteActBlockPanel.GetComponent<remoteActBlockPanel>().showPanel(2, true);
        }else{
            NGUITools.SetActive(gameObject, false);
        }
    }
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args) {
        // A consumable product has been purchased by this user.
        if (String.Equals(args.purchasedProduct.definition.id, allProduceIds[0], StringComparison.Ordinal)){
            globalObject.Instance.plInfo.pearlCnts += 10;
        }else if (String.Equals(args.purchasedProduct.definition.id, allProduceIds[1], StringComparison.Ordinal)){
            globalObject.Instance.plInfo.pearlCnts += 52;
        }else if (String.Equals(args.purchasedProduct.definition.id, allProduceIds[2], StringComparison.Ordinal)){
            globalObject.Instance.plInfo.pearlCnts += 160;
        }
        globalObject.Instance.plInfo.writePlData();
        // In the editor the lobby's onRemoteworkFinish(1) is called directly from here.
        if(Application.isEditor){
            globalObject.Instance.mainLobbyLogic.onRemoteworkFinish(1);
        }
        // Returning Complete tells Unity IAP that the consumable has been handed out, so the
        // purchase is not delivered again.
        return PurchaseProcessingResult.Complete;
    }    
    
    // 購入失敗
    public void  OnPurchaseFailed(Product product, PurchaseFailureReason failureReason){
        if(!googlePlayManager.IsConnected()){
            globalObject.Instance.remoteActBlockPanel.GetComponent<remoteActBlockPanel>().showPanel(2, true);
        }
    }

    /// <summary>
    /// Static, so the controller and extensions are shared by every purchaser instance.
    /// </summary>
    static IStoreController m_StoreController;
    static IExtensionProvider m_StoreExtensionProvider;
}
