/*
 * One store product (billing point). A row of the Shop_Point table (see LocalModel).
 */
namespace LocalModels.Bean
{
    public class Shop_Point : BeanBuilder
    {
        public int ID; // Row key.
        public string productId; // Product id in the store.
        public string pricename; // Price text shown on the offer.
    }
}
