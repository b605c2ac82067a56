/*
 * One item type (ItemType). A row of the Item_Type table (see LocalModel).
 */
namespace LocalModels.Bean
{
    public class Item_Type : BeanBuilder
    {
        public int ID; // Row key; the ItemType value.
    }
}
