/*
 * Weight of a golden egg's level; id 1 is the lowest level of the range, id 2 the next, ... A row
 * of the GoldenDragonEggGiftConfig_Item table (see LocalModel).
 */
namespace LocalModels.Bean
{
    public class GoldenDragonEggGiftConfig_Item : BeanBuilder
    {
        public int id; // Row key: position in the level range, from 1.
        public int weight; // Relative chance.
    }
}
