/*
 * Serves the shop config table: Shop_ConfigModel passes GetElementById and GetAllElements to its
 * own Shop_ConfigModelImpl, which gives LocalModel an empty Shop_Config as builder.
 */
using System.Collections.Generic;
using LocalModels.Bean;
using LocalModels.ModelImpl;

namespace LocalModels.Model {

    public class Shop_ConfigModel{

        private  LocalModels.ModelImpl.Shop_ConfigModelImpl modelImpl = new LocalModels.ModelImpl.Shop_ConfigModelImpl();

        public Shop_ConfigModel()
        {
        }

        public Shop_Config GetElementById(int id)
        {
            return modelImpl.GetElementById(id);
        }

        public IList<Shop_Config> GetAllElements()
        {
            return modelImpl.GetAllElement();
        }
    }
}


namespace LocalModels.ModelImpl {
    
    public class Shop_ConfigModelImpl : LocalModel<Shop_Config, int> {

        public Shop_ConfigModelImpl()
        {
        }

        protected override  BeanBuilder GetBuilder()
        {
            return new Shop_Config();
        }

        /// <summary>
        /// Shop_Config rows are keyed by the upper-case ID field, not by an id field like
        /// Shop_Item.
        /// </summary>
        protected override int GetBeanKey(Shop_Config bean)
        {
            return bean.ID;
        }
    }
}
