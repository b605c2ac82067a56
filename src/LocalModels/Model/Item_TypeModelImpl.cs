/*
 * Reads the item type table: Item_TypeModel passes id lookups and full listings to its own
 * Item_TypeModelImpl, a LocalModel over Item_Type rows with int keys.
 */
using System.Collections.Generic;
using LocalModels.Bean;
using LocalModels.ModelImpl;

namespace LocalModels.Model {

    public class Item_TypeModel{

        private  LocalModels.ModelImpl.Item_TypeModelImpl modelImpl = new LocalModels.ModelImpl.Item_TypeModelImpl();

        public Item_TypeModel()
        {
        }

        public Item_Type GetElementById(int id)
        {
            return modelImpl.GetElementById(id);
        }

        public IList<Item_Type> GetAllElements()
        {
            return modelImpl.GetAllElement();
        }
    }
}


namespace LocalModels.ModelImpl {
    
    public class Item_TypeModelImpl : LocalModel<Item_Type, int> {

        public Item_TypeModelImpl()
        {
        }

        protected override  BeanBuilder GetBuilder()
        {
            return new Item_Type();
        }

        /// <summary>
        /// The key reported for each row is its upper-case ID field, so that is the value that
        /// identifies an Item_Type.
        /// </summary>
        protected override int GetBeanKey(Item_Type bean)
        {
            return bean.ID;
        }
    }
}
