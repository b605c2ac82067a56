/*
 * Gives read access to the buy-level-up config table: BuyUpLevelConfig_ItemModel delegates both
 * lookups to a BuyUpLevelConfig_ItemModelImpl it owns, and that impl tells LocalModel how to
 * create and key each BuyUpLevelConfig_Item row.
 */
using System.Collections.Generic;
using LocalModels.Bean;
using LocalModels.ModelImpl;

namespace LocalModels.Model {

    public class BuyUpLevelConfig_ItemModel{

        private  LocalModels.ModelImpl.BuyUpLevelConfig_ItemModelImpl modelImpl = new LocalModels.ModelImpl.BuyUpLevelConfig_ItemModelImpl();

        public BuyUpLevelConfig_ItemModel()
        {
        }

        public BuyUpLevelConfig_Item GetElementById(int id)
        {
            return modelImpl.GetElementById(id);
        }

        public IList<BuyUpLevelConfig_Item> GetAllElements()
        {
            return modelImpl.GetAllElement();
        }
    }
}


namespace LocalModels.ModelImpl {
    
    public class BuyUpLevelConfig_ItemModelImpl : LocalModel<BuyUpLevelConfig_Item, int> {

        public BuyUpLevelConfig_ItemModelImpl()
        {
        }

        protected override  BeanBuilder GetBuilder()
        {
            return new BuyUpLevelConfig_Item();
        }

        /// <summary>
        /// Rows are keyed by their id field, matching the int key type passed to LocalModel.
        /// </summary>
        protected override int GetBeanKey(BuyUpLevelConfig_Item bean)
        {
            return bean.id;
        }
    }
}
