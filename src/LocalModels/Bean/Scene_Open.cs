/*
 * One world the player can enter. A row of the Scene_Open table (see LocalModel).
 */
namespace LocalModels.Bean
{
    public class Scene_Open : BeanBuilder
    {
        public int ID; // Row key.
        public int scene; // World (scene id of PlayerPrefsTool.Scenes).
    }
}
