// Stand-in for the app store's in-app billing (Billing), written for this project from its callers.
// No payment is ever taken: a purchase fails with a message, unless a test's own call has set Paid.
using System;
using UnityEngine;

namespace Billing
{
    public static class Store
    {
        public static bool Paid;

        public static void Purchase(string productId, Action<string> onPurchased, Action<string, string> onFailed)
        {
            if (Paid)
            {
                Debug.Log("Store: " + productId + " purchased");
                onPurchased(productId);
            }
            else
            {
                Debug.Log("Store: " + productId + " not paid");
                onFailed(productId, "Ödeme alınamadı.");
            }
        }
    }
}
