/*
 * One daily quest. A row of the Quests_Item table (see LocalModel).
 */
namespace LocalModels.Bean
{
    public class Quests_Item : BeanBuilder
    {
        public int id; // Row key.
        public int type; // QuestsType counted: 1 = merges, 2 = videos watched.
        public int count; // Count that completes the quest.
        public int rewardType; // CurrencyType paid: 0 = gold, 1 = diamonds.
        public int reward; // Amount paid.
        public string des; // Text shown for the quest.
    }
}
