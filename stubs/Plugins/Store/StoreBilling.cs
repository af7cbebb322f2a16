// Stand-in for the app store's in-app billing service: it knows the products and their prices, and
// answers every purchase unpaid. Only a test's own call (PayNextPurchase) makes a purchase paid;
// the engine's reset clears it.
using System;
using UnityEngine;

public static class StoreBilling
{
    public class Product
    {
        public string productId;
        public string price;
    }

    /// <summary>The store's answer to a purchase: the product id, and whether it was paid.</summary>
    public static event Action<string, bool> onPurchaseFinished;

    static readonly Product[] s_products =
    {
        new Product { productId = "crystal_pack_1", price = "$0.99" },
        new Product { productId = "crystal_pack_2", price = "$4.99" },
        new Product { productId = "crystal_pack_3", price = "$9.99" },
    };

    static bool s_payNext;

    // A test that sets the flag and buys nothing leaves no paid purchase to the next.
    static StoreBilling()
    {
        Engine.onReset += () => s_payNext = false;
    }

    public static Product[] GetProducts()
    {
        return s_products;
    }

    public static void Purchase(string productId)
    {
        bool paid = s_payNext && Array.Exists(s_products, p => p.productId == productId);
        s_payNext = false;
        Debug.Log("StoreBilling.Purchase " + productId + (paid ? ": paid" : ": not paid"));
        if (onPurchaseFinished != null)
        {
            onPurchaseFinished(productId, paid);
        }
    }

    /// <summary>Tests only: the next purchase of a known product is answered paid.</summary>
    public static void PayNextPurchase()
    {
        s_payNext = true;
    }
}
