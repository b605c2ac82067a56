/*
 * Serves the treasure gift config table: TreasureGiftConfig_ItemModel owns a
 * TreasureGiftConfig_ItemModelImpl built as a field initializer and forwards both lookups to it,
 * while the impl gives LocalModel a builder and an int key per row.
 */
using System.Collections.Generic;
using LocalModels.Bean;
using LocalModels.ModelImpl;

namespace LocalModels.Model {

    public class TreasureGiftConfig_ItemModel{

        private  LocalModels.ModelImpl.TreasureGiftConfig_ItemModelImpl modelImpl = new LocalModels.ModelImpl.TreasureGiftConfig_ItemModelImpl();

        public TreasureGiftConfig_ItemModel()
        {
        }

        public TreasureGiftConfig_Item GetElementById(int id)
        {
            return modelImpl.GetElementById(id);
        }

        /// <summary>
        /// Returns the impl's list as is, so callers see the same IList that GetAllElement
        /// produces.
        /// </summary>
        public IList<TreasureGiftConfig_Item> GetAllElements()
        {
            return modelImpl.GetAllElement();
        }
    }
}


namespace LocalModels.ModelImpl {
    
    public class TreasureGiftConfig_ItemModelImpl : LocalModel<TreasureGiftConfig_Item, int> {

        public TreasureGiftConfig_ItemModelImpl()
        {
        }

        protected override  BeanBuilder GetBuilder()
        {
            return new TreasureGiftConfig_Item();
        }

        protected override int GetBeanKey(TreasureGiftConfig_Item bean)
        {
            return bean.id;
        }
    }
}
