// Stand-in for the app store's in-app purchases: no payment can be made here, so a
// purchase answers unpaid, always. Only a test's own call to PayNextPurchase makes the
// next purchase answer paid; nothing in the game or the host calls it.
using System;

namespace UnityEngine.Purchasing
{
    public static class Store
    {
        static bool payNext;

        public static void Purchase(string productID, Action<bool> onPurchased)
        {
            bool paid = payNext;
            payNext = false;
            Debug.Log("purchase " + productID + (paid ? ": paid" : ": unpaid"));
            onPurchased(paid);
        }

        public static void PayNextPurchase() { payNext = true; }
    }
}
