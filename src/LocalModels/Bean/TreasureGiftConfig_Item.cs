/*
 * Chances of the treasure chest's two rewards; a row applies from id empty cells upwards. A row of
 * the TreasureGiftConfig_Item table (see LocalModel).
 */
namespace LocalModels.Bean
{
    public class TreasureGiftConfig_Item : BeanBuilder
    {
        public int id; // Row key: fewest empty cells the row applies to.
        public int dragonWeight; // Relative chance of golden eggs.
        public int earningWeight; // Relative chance of five-fold earnings.
    }
}
