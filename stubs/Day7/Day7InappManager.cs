// Stand-in for the publisher's Day7InappManager (in-app billing): every purchase ends unpaid.
using System;
using System.Collections.Generic;
using UnityEngine;

public class Day7InappManager : Singleton<Day7InappManager>
{
    public class Product
    {
        public string product_id;
        public int product_give_cash;

        public Product(string id, int cash)
        {
            product_id = id;
            product_give_cash = cash;
        }
    }

    // The store's catalogue: SKU and the gold it gives.
    static readonly List<Product> products = new List<Product>
    {
        new Product("ilzzinglobal_gold_3300", 300),
        new Product("ilzzinglobal_5500", 550),
        new Product("ilzzinglobal_11000", 1200),
        new Product("ilzzinglobal_16500", 1900),
        new Product("ilzzin_goldpackage", 500),
        new Product("ilzzinglobal_package_9999", 1000),
        new Product("package_9999", 1000),
    };

    // Raised only by SimulatePurchaseSucceed.
    public static event Action<Product> PurchaseSucceedEvent;

    public void Init()
    {
        Debug.Log("Day7InappManager.Init");
    }

    public Product getProduct(string productId)
    {
        return products.Find(p => p.product_id == productId);
    }

    public void InappPurchase(string productId)
    {
        Debug.Log("Day7InappManager.InappPurchase " + productId + ": not paid, purchase failed");
    }

    // Test hook: the store reports a paid purchase of that SKU.
    public static void SimulatePurchaseSucceed(string productId)
    {
        Product product = products.Find(p => p.product_id == productId);
        if (PurchaseSucceedEvent != null)
        {
            PurchaseSucceedEvent(product);
        }
    }
}
