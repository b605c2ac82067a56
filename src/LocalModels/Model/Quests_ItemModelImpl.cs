/*
 * Gives access to the quest table: Quests_ItemModel forwards id lookups and the full listing to
 * its own Quests_ItemModelImpl, which adapts Quests_Item to LocalModel with an int key.
 */
using System.Collections.Generic;
using LocalModels.Bean;
using LocalModels.ModelImpl;

namespace LocalModels.Model {

    public class Quests_ItemModel{

        private  LocalModels.ModelImpl.Quests_ItemModelImpl modelImpl = new LocalModels.ModelImpl.Quests_ItemModelImpl();

        public Quests_ItemModel()
        {
        }

        public Quests_Item GetElementById(int id)
        {
            return modelImpl.GetElementById(id);
        }

        public IList<Quests_Item> GetAllElements()
        {
            return modelImpl.GetAllElement();
        }
    }
}


namespace LocalModels.ModelImpl {
    
    public class Quests_ItemModelImpl : LocalModel<Quests_Item, int> {

        public Quests_ItemModelImpl()
        {
        }

        protected override  BeanBuilder GetBuilder()
        {
            return new Quests_Item();
        }

        /// <summary>
        /// Each quest row is keyed by its lower-case id field, matching LocalModel's int key type.
        /// </summary>
        protected override int GetBeanKey(Quests_Item bean)
        {
            return bean.id;
        }
    }
}
