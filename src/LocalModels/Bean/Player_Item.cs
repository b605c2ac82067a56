/*
 * One player level, keyed by leveL. A row of the Player_Item table (see LocalModel).
 */
namespace LocalModels.Bean
{
    public class Player_Item : BeanBuilder
    {
        public int leveL; // Player level, 1 upwards.
        public string exp; // Total exp needed to finish this level, counted from level 1 (a number in text).
        public int runwayCount; // Runway slots open at this level.
        public int cellCount; // Board cells open at this level.
        public int rewardGold; // Gold given on reaching this level.
        public int rewardDiamond; // Diamonds given on reaching this level.
    }
}
