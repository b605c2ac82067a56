/*
 * Reads the spin wheel config table: TurntableConfig_ItemModel forwards id lookups and full
 * listings to its own TurntableConfig_ItemModelImpl, a LocalModel whose rows are
 * TurntableConfig_Item beans.
 */
using System.Collections.Generic;
using LocalModels.Bean;
using LocalModels.ModelImpl;

namespace LocalModels.Model {

    public class TurntableConfig_ItemModel{

        private  LocalModels.ModelImpl.TurntableConfig_ItemModelImpl modelImpl = new LocalModels.ModelImpl.TurntableConfig_ItemModelImpl();

        public TurntableConfig_ItemModel()
        {
        }

        public TurntableConfig_Item GetElementById(int id)
        {
            return modelImpl.GetElementById(id);
        }

        public IList<TurntableConfig_Item> GetAllElements()
        {
            return modelImpl.GetAllElement();
        }
    }
}


namespace LocalModels.ModelImpl {
    
    public class TurntableConfig_ItemModelImpl : LocalModel<TurntableConfig_Item, int> {

        public TurntableConfig_ItemModelImpl()
        {
        }

        protected override  BeanBuilder GetBuilder()
        {
            return new TurntableConfig_Item();
        }

        /// <summary>
        /// Each wheel row is keyed by its lower-case id field, matching LocalModel's int key type.
        /// </summary>
        protected override int GetBeanKey(TurntableConfig_Item bean)
        {
            return bean.id;
        }
    }
}
