/*
 * Lucky upgrade of a shop buy, by how many levels the bought dragon lies below the highest one. A
 * row of the BuyUpLevelConfig_Item table (see LocalModel).
 */
namespace LocalModels.Bean
{
    public class BuyUpLevelConfig_Item : BeanBuilder
    {
        public int id; // Row key: highest dragon level minus bought level.
        public int AddProbability; // Percent added to the upgrade chance by a buy that did not upgrade.
        public int Diamond; // Diamonds the upgrade costs.
    }
}
