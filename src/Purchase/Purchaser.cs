/*
 * Buys cash offers from the platform store: Purchaser.Instance.BuyProduct(productId, done). One
 * purchase runs at a time; asking again before the store has answered, or for an empty product
 * id, fails at once. done hears whether the store took the payment; the caller (ShopItemModule)
 * shows the store-loading view around the call, the result tip, and grants the reward.
 */
using System;
using Billing;

namespace Purchase
{
    public class Purchaser
    {
        public static Purchaser Instance
        {
            get { return Singleton<Purchaser>.GetSingleton(); }
        }

        private bool isBuying;

        public void BuyProduct(string productId, Action<bool> done)
        {
            if (isBuying || string.IsNullOrEmpty(productId))
            {
                done(false);
                return;
            }
            isBuying = true;
            Store.Purchase(productId, isPaid =>
            {
                isBuying = false;
                done(isPaid);
            });
        }
    }
}
