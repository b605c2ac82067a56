/*
 * Reads the player level table: Player_ItemModel forwards id lookups and full listings to a
 * Player_ItemModelImpl it owns, a LocalModel over Player_Item rows.
 */
using System.Collections.Generic;
using LocalModels.Bean;
using LocalModels.ModelImpl;

namespace LocalModels.Model {

    public class Player_ItemModel{

        private  LocalModels.ModelImpl.Player_ItemModelImpl modelImpl = new LocalModels.ModelImpl.Player_ItemModelImpl();

        public Player_ItemModel()
        {
        }

        public Player_Item GetElementById(int id)
        {
            return modelImpl.GetElementById(id);
        }

        public IList<Player_Item> GetAllElements()
        {
            return modelImpl.GetAllElement();
        }
    }
}


namespace LocalModels.ModelImpl {
    
    public class Player_ItemModelImpl : LocalModel<Player_Item, int> {

        public Player_ItemModelImpl()
        {
        }

        protected override  BeanBuilder GetBuilder()
        {
            return new Player_Item();
        }

        /// <summary>
        /// Rows are keyed by their leveL field rather than an id, so the int key for this table is
        /// a level value.
        /// </summary>
        protected override int GetBeanKey(Player_Item bean)
        {
            return bean.leveL;
        }
    }
}
