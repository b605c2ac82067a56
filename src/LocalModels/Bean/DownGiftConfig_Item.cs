/*
 * Weight of a falling egg's level; id 1 is the lowest level of the range, id 2 the next, ... A row
 * of the DownGiftConfig_Item table (see LocalModel).
 */
namespace LocalModels.Bean
{
    public class DownGiftConfig_Item : BeanBuilder
    {
        public int id; // Row key: position in the level range, from 1.
        public int weight; // Relative chance.
    }
}
