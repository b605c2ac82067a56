/*
 * Exposes the boosts shop table through BoostsShop_ItemModel, which forwards id lookups and full
 * listings to one BoostsShop_ItemModelImpl created with it; the impl adapts BoostsShop_Item to
 * LocalModel.
 */
using System.Collections.Generic;
using LocalModels.Bean;
using LocalModels.ModelImpl;

namespace LocalModels.Model {

    public class BoostsShop_ItemModel{

        private  LocalModels.ModelImpl.BoostsShop_ItemModelImpl modelImpl = new LocalModels.ModelImpl.BoostsShop_ItemModelImpl();

        public BoostsShop_ItemModel()
        {
        }

        public BoostsShop_Item GetElementById(int id)
        {
            return modelImpl.GetElementById(id);
        }

        public IList<BoostsShop_Item> GetAllElements()
        {
            return modelImpl.GetAllElement();
        }
    }
}


namespace LocalModels.ModelImpl {
    
    public class BoostsShop_ItemModelImpl : LocalModel<BoostsShop_Item, int> {

        public BoostsShop_ItemModelImpl()
        {
        }

        /// <summary>
        /// A new, empty BoostsShop_Item is returned because the bean type itself serves as the
        /// BeanBuilder the base class asks for.
        /// </summary>
        protected override  BeanBuilder GetBuilder()
        {
            return new BoostsShop_Item();
        }

        protected override int GetBeanKey(BoostsShop_Item bean)
        {
            return bean.id;
        }
    }
}
