/*
 * Serves the golden dragon egg gift table: GoldenDragonEggGiftConfig_ItemModel owns a single
 * GoldenDragonEggGiftConfig_ItemModelImpl, created as a field initializer, and passes every lookup
 * through it, while the impl supplies LocalModel with a bean builder and a key for each row.
 */
using System.Collections.Generic;
using LocalModels.Bean;
using LocalModels.ModelImpl;

namespace LocalModels.Model {

    public class GoldenDragonEggGiftConfig_ItemModel{

        /// <summary>
        /// Created once per model object, so the cached model from LocalModelManager always reuses
        /// the same impl.
        /// </summary>
        private  LocalModels.ModelImpl.GoldenDragonEggGiftConfig_ItemModelImpl modelImpl = new LocalModels.ModelImpl.GoldenDragonEggGiftConfig_ItemModelImpl();

        public GoldenDragonEggGiftConfig_ItemModel()
        {
        }

        public GoldenDragonEggGiftConfig_Item GetElementById(int id)
        {
            return modelImpl.GetElementById(id);
        }

        public IList<GoldenDragonEggGiftConfig_Item> GetAllElements()
        {
            return modelImpl.GetAllElement();
        }
    }
}


namespace LocalModels.ModelImpl {
    
    public class GoldenDragonEggGiftConfig_ItemModelImpl : LocalModel<GoldenDragonEggGiftConfig_Item, int> {

        public GoldenDragonEggGiftConfig_ItemModelImpl()
        {
        }

        protected override  BeanBuilder GetBuilder()
        {
            return new GoldenDragonEggGiftConfig_Item();
        }

        protected override int GetBeanKey(GoldenDragonEggGiftConfig_Item bean)
        {
            return bean.id;
        }
    }
}
