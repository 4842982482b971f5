// Stand-in for the in-app billing plug-in (Google Play billing via IAP / GoogleIAB): every purchase
// answers unpaid unless a test itself called IAP.SucceedNextPurchaseForTest().
using System;
using System.Collections.Generic;

public class IAPProduct
{
    public string productId;
}

public class GooglePurchase
{
    public string productId;
}

public static class GoogleIABEventListener
{
    public static Action consumePurchaseSucceededEventCallBack;
}

public static class GoogleIAB
{
    public static void consumeProduct(string sku)
    {
        int i = IAP.ownedPurchases.FindIndex(p => p.productId == sku);
        if (i < 0)
        {
            Console.WriteLine("[device] consume refused: " + sku + " is not owned");
            return;
        }
        IAP.ownedPurchases.RemoveAt(i);
        Console.WriteLine("[device] consumed " + sku);
        GoogleIABEventListener.consumePurchaseSucceededEventCallBack?.Invoke();
    }
}

public static class IAP
{
    /// <summary>What the store says the user owns and has not consumed yet.</summary>
    public static List<GooglePurchase> ownedPurchases = new List<GooglePurchase>();
    /// <summary>The owned purchases as of the latest requestProductData.</summary>
    public static List<GooglePurchase> androidPurchasedItems = new List<GooglePurchase>();

    static string publicKey;
    static Action<bool, string> pendingCompletion;
    static bool succeedNext;

    public static void init(string androidPublicKey)
    {
        publicKey = androidPublicKey ?? "";
        Console.WriteLine("[device] billing initialised");
    }

    /// <summary>Unpaid unless initialised and SucceedNextPurchaseForTest() was called; that hook is used up by one purchase.</summary>
    public static void purchaseConsumableProduct(string productId, Action<bool, string> completionHandler)
    {
        pendingCompletion = completionHandler;
        bool succeed = succeedNext;
        succeedNext = false;
        if (publicKey == null || !succeed)
        {
            Console.WriteLine("[device] purchase of " + productId + " not paid" + (publicKey == null ? " (billing not initialised)" : ""));
            completionHandler?.Invoke(false, "unpaid");
            return;
        }
        ownedPurchases.Add(new GooglePurchase { productId = productId });
        Console.WriteLine("[device] purchased " + productId);
        GoogleIAB.consumeProduct(productId);
        completionHandler?.Invoke(true, null);
    }

    public static void requestProductData(string[] iosProductIdentifiers, string[] androidSkus, Action<List<IAPProduct>> completionHandler)
    {
        var products = new List<IAPProduct>();
        foreach (var sku in androidSkus ?? new string[0]) products.Add(new IAPProduct { productId = sku });
        androidPurchasedItems = new List<GooglePurchase>(ownedPurchases);
        Console.WriteLine("[device] product data for " + products.Count + " skus");
        completionHandler?.Invoke(products);
    }

    public static void ClearPurchaseCompletionAction()
    {
        if (pendingCompletion != null) Console.WriteLine("[device] pending purchase completion forgotten");
        pendingCompletion = null;
    }

    /// <summary>Test hook, the only way to make a purchase succeed: the next purchase is paid.</summary>
    public static void SucceedNextPurchaseForTest()
    {
        succeedNext = true;
    }

    public static void Reset()
    {
        ownedPurchases.Clear();
        androidPurchasedItems.Clear();
        publicKey = null;
        pendingCompletion = null;
        succeedNext = false;
        GoogleIABEventListener.consumePurchaseSucceededEventCallBack = null;
    }
}
