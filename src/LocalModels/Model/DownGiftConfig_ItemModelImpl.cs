/*
 * Reads the down-gift config table: DownGiftConfig_ItemModel hands GetElementById and
 * GetAllElements straight to its own DownGiftConfig_ItemModelImpl, which extends LocalModel with
 * DownGiftConfig_Item as the row type and an int key.
 */
using System.Collections.Generic;
using LocalModels.Bean;
using LocalModels.ModelImpl;

namespace LocalModels.Model {

    public class DownGiftConfig_ItemModel{

        private  LocalModels.ModelImpl.DownGiftConfig_ItemModelImpl modelImpl = new LocalModels.ModelImpl.DownGiftConfig_ItemModelImpl();

        public DownGiftConfig_ItemModel()
        {
        }

        public DownGiftConfig_Item GetElementById(int id)
        {
            return modelImpl.GetElementById(id);
        }

        /// <summary>
        /// The list is whatever GetAllElement on the impl returns; this wrapper does not copy,
        /// filter or sort it.
        /// </summary>
        public IList<DownGiftConfig_Item> GetAllElements()
        {
            return modelImpl.GetAllElement();
        }
    }
}


namespace LocalModels.ModelImpl {
    
    public class DownGiftConfig_ItemModelImpl : LocalModel<DownGiftConfig_Item, int> {

        public DownGiftConfig_ItemModelImpl()
        {
        }

        protected override  BeanBuilder GetBuilder()
        {
            return new DownGiftConfig_Item();
        }

        protected override int GetBeanKey(DownGiftConfig_Item bean)
        {
            return bean.id;
        }
    }
}
