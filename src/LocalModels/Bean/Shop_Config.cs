/*
 * One offer of the diamond shop: a gift pack (type 1) or a diamond bundle (type 2). A row of the
 * Shop_Config table (see LocalModel).
 */
namespace LocalModels.Bean
{
    public class Shop_Config : BeanBuilder
    {
        public int ID; // Row key; the id BuyItem takes.
        public int type; // 1 = limited gift pack, 2 = diamond bundle.
        public string nameIndex; // Name shown on a gift pack.
        public string desc; // Line shown on a diamond bundle; empty hides it.
        public string icon; // Sprite of the offer.
        public int cost; // Price shown when the offer is not sold for cash.
        public int getWay; // How it is paid: 1 = cash through the store.
        public int pointID; // Shop_Point (store product) it is sold as.
        public int rewardID; // Reward group in Item_Award that a purchase gives.
        public int isSuper; // 1 marks a best-value offer.
        public int sortIndex; // Order: gifts by descending, bundles by ascending value.
    }
}
