/*
 * One boost: gold worth a span of the best dragon's earnings, sold for diamonds. A row of the
 * BoostsShop_Item table (see LocalModel).
 */
namespace LocalModels.Bean
{
    public class BoostsShop_Item : BeanBuilder
    {
        public int id; // Row key (BoostID).
        public string name; // Name shown.
        public string des; // Text shown.
        public int diamond; // Diamond price.
        public int hours; // Hours of earnings the gold is worth.
    }
}
