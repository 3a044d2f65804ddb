/*
 * Turns the store SDK's calls into the game's product list and purchase callbacks. The list asks
 * the store for the ids of every character and equipment item that has one, and reports failure
 * when none come back.
 */
using System;
using System.Collections.Generic;
using AppStoreSdk;

/// <summary>The game's wrapper of the app store: product lists and purchases.</summary>
public class IAPManager
{
    private static IAPManager instance;
    public static IAPManager Instance { get { if (instance == null) instance = new IAPManager(); return instance; } }

    /// <summary>PremiumItem asks for the store ids of every character and equipment item.</summary>
    public void GetIAPProductList(IAPType _type, Action<List<IAPProduct>> _onSuccess, Action<string> _onFailed)
    {
        List<string> ids = DataManager.Instance.GetCharacterDataList().ConvertAll(c => c.productID);
        ids.AddRange(EquipmentManager.instance.InitCompleteEquipmentList().ConvertAll(e => e.productID));
        // Null or empty ids are dropped before the store is asked.
        List<IAPProduct> products = Store.GetProducts(ids.FindAll(id => !string.IsNullOrEmpty(id)))
            .ConvertAll(p => new IAPProduct { productID = p.id, price = p.price });
        if (products.Count == 0)
            _onFailed(_type + ": no products");
        else
            _onSuccess(products);
    }

    public void PurchaseProduct(string _productId, Action<IAPProduct> _onSuccess, Action<string> _onFailed)
    {
        // A bought product carries only its id; its price stays unset.
        Store.Purchase(_productId, id => _onSuccess(new IAPProduct { productID = id }), _onFailed);
    }
}
