// Stand-in for the Bazaar store's in-app billing service: no payment can be made here, so every
// purchase is answered unpaid. Only a test's own call may mark a product paid.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class BazaarBilling
{
    static readonly HashSet<string> paid = new HashSet<string>();

    public static void purchase(string productId, Action<string> onPurchased, Action<string> onFailed)
    {
        Debug.Log("Bazaar billing: purchase of " + productId);
        if (paid.Contains(productId)) onPurchased(productId);
        else onFailed("not paid");
    }

    internal static void markPaid(string productId) => paid.Add(productId);
}
