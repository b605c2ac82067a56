/*
 * One sector of the turntable; the id is the reward TurntableView gives. A row of the
 * TurntableConfig_Item table (see LocalModel).
 */
namespace LocalModels.Bean
{
    public class TurntableConfig_Item : BeanBuilder
    {
        public int id; // Row key: 1 speed, 2 five-fold earnings, 3 golden eggs, 4 diamonds, 5/6 gold.
        public string icon; // Sprite of the sector and its reward.
        public string name; // Text of the sector and its reward.
        public int VideoProbability; // Relative chance on a video spin.
        public int DiamondProbability; // Relative chance on a diamond spin.
    }
}
