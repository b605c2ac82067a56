/*
 * One dragon level (merge item); id and level are equal, since callers pass a level where an id is
 * asked. A row of the MergeItem_Item table (see LocalModel). The last five fields are read from
 * the row of the player's highest dragon.
 */
namespace LocalModels.Bean
{
    public class MergeItem_Item : BeanBuilder
    {
        public int id; // Row key; equal to level.
        public int level; // Dragon level, 1 upwards.
        public string name; // Name shown in the shop and unlock views.
        public string cellIconName; // Sprite of the dragon (dragon atlas).
        public string grayIconName; // Sprite of the locked, greyed dragon (grey atlas).
        public float speed; // Seconds one lap of the runway takes.
        public int speedValue; // Speed bar fill, 0..1000.
        public double earning; // Gold earned by one lap.
        public int earningValue; // Earning bar fill, 0..1000.
        public int mergeExp; // Player exp a merge gives (read from the merged dragon).
        public double sellGold; // Gold paid when the dragon is dropped on the bin.
        public int unlockLevelByGold; // Highest level the shop sells for gold.
        public int unlockLevelByDiamond; // Highest level the shop sells for diamonds.
        public int videoGetLevel; // Level a shop video gives free.
        public string giftLevels; // Levels a falling egg may hold, "min,max".
        public string goldenLevels; // Levels a golden egg may hold, "min,max".
    }
}
