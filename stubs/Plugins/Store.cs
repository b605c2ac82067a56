// Stands in for the platform store's billing (Google Play / App Store in-app purchases). Like the
// store's own dialog it answers in a later frame, and unpaid: every purchase fails. It prints one
// line per answer. Only tests set Paid, to see a purchase go through.
using System;
using UnityEngine;

namespace Billing
{
    public static class Store
    {
        public static bool Paid;

        public static void Purchase(string productId, Action<bool> onResult)
        {
            new GameObject("Store").AddComponent<StoreAnswer>().Ask(productId, onResult);
        }
    }

    // The store's answer to one purchase, given in the frame after it was asked.
    class StoreAnswer : MonoBehaviour
    {
        private string productId;
        private Action<bool> onResult;

        internal void Ask(string productId, Action<bool> onResult)
        {
            this.productId = productId;
            this.onResult = onResult;
        }

        void Update()
        {
            Destroy(gameObject);
            Console.WriteLine("[store] " + productId + (Store.Paid ? ": paid" : ": not paid"));
            onResult(Store.Paid);
        }
    }
}
