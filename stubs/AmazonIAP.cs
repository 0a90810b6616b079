// Stand-in for the Amazon in-app purchasing plug-in (a billing service): every asked item is
// available, and every purchase answers unpaid. Only a test's own call (paidByTest, seen by the
// tests alone) makes it answer paid.
using System;
using System.Collections.Generic;
using System.Linq;

public class AmazonItem
{
    public string sku;
}

public class AmazonReceipt
{
    public string sku;
}

public static class AmazonIAPManager
{
    public static event Action itemDataRequestFailedEvent;
    public static event Action<List<string>, List<AmazonItem>> itemDataRequestFinishedEvent;
    public static event Action<string> purchaseFailedEvent;
    public static event Action<AmazonReceipt> purchaseSuccessfulEvent;
    public static event Action<bool> onSdkAvailableEvent;

    internal static void Reset()
    {
        itemDataRequestFailedEvent = null;
        itemDataRequestFinishedEvent = null;
        purchaseFailedEvent = null;
        purchaseSuccessfulEvent = null;
        onSdkAvailableEvent = null;
    }

    internal static void ItemsFound(string[] skus)
    {
        itemDataRequestFinishedEvent?.Invoke(new List<string>(), skus.Select(s => new AmazonItem { sku = s }).ToList());
    }

    internal static void Purchased(string sku, bool paid)
    {
        if (paid)
        {
            purchaseSuccessfulEvent?.Invoke(new AmazonReceipt { sku = sku });
        }
        else
        {
            purchaseFailedEvent?.Invoke("not paid");
        }
    }
}

public static class AmazonIAP
{
    internal static bool paidByTest;

    internal static void Reset()
    {
        paidByTest = false;
        AmazonIAPManager.Reset();
    }

    public static void initiateItemDataRequest(string[] items)
    {
        AmazonIAPManager.ItemsFound(items);
    }

    public static void initiatePurchaseRequest(string sku)
    {
        // Both answer events fire inside this call, before it returns. The real plug-in answers
        // later, after the store's own purchase screen.
        Console.WriteLine("Amazon: purchase of " + sku + (paidByTest ? " paid" : " not paid"));
        AmazonIAPManager.Purchased(sku, paidByTest);
    }
}
