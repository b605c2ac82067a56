/*
 * Reads the shop item table: Shop_ItemModel delegates lookups to one Shop_ItemModelImpl it owns, a
 * LocalModel over Shop_Item rows keyed by int.
 */
using System.Collections.Generic;
using LocalModels.Bean;
using LocalModels.ModelImpl;

namespace LocalModels.Model {

    public class Shop_ItemModel{

        private  LocalModels.ModelImpl.Shop_ItemModelImpl modelImpl = new LocalModels.ModelImpl.Shop_ItemModelImpl();

        public Shop_ItemModel()
        {
        }

        public Shop_Item GetElementById(int id)
        {
            return modelImpl.GetElementById(id);
        }

        public IList<Shop_Item> GetAllElements()
        {
            return modelImpl.GetAllElement();
        }
    }
}


namespace LocalModels.ModelImpl {
    
    public class Shop_ItemModelImpl : LocalModel<Shop_Item, int> {

        public Shop_ItemModelImpl()
        {
        }

        protected override  BeanBuilder GetBuilder()
        {
            return new Shop_Item();
        }

        /// <summary>
        /// Uses the lower-case id field as the key, unlike Shop_Config and Shop_Point.
        /// </summary>
        protected override int GetBeanKey(Shop_Item bean)
        {
            return bean.id;
        }
    }
}
