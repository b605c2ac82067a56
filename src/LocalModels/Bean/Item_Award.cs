/*
 * One line of a reward group: an amount of one item type. A row of the Item_Award table (see
 * LocalModel).
 */
namespace LocalModels.Bean
{
    public class Item_Award : BeanBuilder
    {
        public int ID; // Row key; the id a RewardItem carries.
        public int rewardID; // Reward group the line belongs to (Shop_Config.rewardID).
        public int type; // ItemType given.
        public int num; // Amount given.
    }
}
