/*
 * Gives access to the item award table: Item_AwardModel forwards lookups to an Item_AwardModelImpl
 * it owns, which adapts Item_Award rows to LocalModel with an int key.
 */
using System.Collections.Generic;
using LocalModels.Bean;
using LocalModels.ModelImpl;

namespace LocalModels.Model {

    public class Item_AwardModel{

        private  LocalModels.ModelImpl.Item_AwardModelImpl modelImpl = new LocalModels.ModelImpl.Item_AwardModelImpl();

        public Item_AwardModel()
        {
        }

        public Item_Award GetElementById(int id)
        {
            return modelImpl.GetElementById(id);
        }

        public IList<Item_Award> GetAllElements()
        {
            return modelImpl.GetAllElement();
        }
    }
}


namespace LocalModels.ModelImpl {
    
    public class Item_AwardModelImpl : LocalModel<Item_Award, int> {

        public Item_AwardModelImpl()
        {
        }

        protected override  BeanBuilder GetBuilder()
        {
            return new Item_Award();
        }

        /// <summary>
        /// This table keys rows by the upper-case ID field, unlike the tables keyed by a lower-case
        /// id.
        /// </summary>
        protected override int GetBeanKey(Item_Award bean)
        {
            return bean.ID;
        }
    }
}
