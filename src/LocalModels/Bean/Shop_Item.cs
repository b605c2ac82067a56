/*
 * One dragon row of the shop; id equals the dragon's level. A row of the Shop_Item table (see
 * LocalModel).
 */
namespace LocalModels.Bean
{
    public class Shop_Item : BeanBuilder
    {
        public int id; // Row key; equal to the dragon level it sells.
        public int itemID; // Id of the MergeItem_Item sold.
        public double gold; // Gold price before any purchase.
        public double goldRise; // Factor the gold price is multiplied by per purchase.
        public int diamond; // Diamond price before any purchase.
        public int diamondRise; // Diamonds added to the price per purchase.
    }
}
