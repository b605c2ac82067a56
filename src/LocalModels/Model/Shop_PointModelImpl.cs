/*
 * Gives access to the shop point table: Shop_PointModel forwards lookups to its own
 * Shop_PointModelImpl, which adapts Shop_Point beans to LocalModel with an int key.
 */
using System.Collections.Generic;
using LocalModels.Bean;
using LocalModels.ModelImpl;

namespace LocalModels.Model {

    public class Shop_PointModel{

        private  LocalModels.ModelImpl.Shop_PointModelImpl modelImpl = new LocalModels.ModelImpl.Shop_PointModelImpl();

        public Shop_PointModel()
        {
        }

        public Shop_Point GetElementById(int id)
        {
            return modelImpl.GetElementById(id);
        }

        public IList<Shop_Point> GetAllElements()
        {
            return modelImpl.GetAllElement();
        }
    }
}


namespace LocalModels.ModelImpl {
    
    public class Shop_PointModelImpl : LocalModel<Shop_Point, int> {

        public Shop_PointModelImpl()
        {
        }

        protected override  BeanBuilder GetBuilder()
        {
            return new Shop_Point();
        }

        /// <summary>
        /// Shop_Point rows are keyed by their upper-case ID field, like Shop_Config.
        /// </summary>
        protected override int GetBeanKey(Shop_Point bean)
        {
            return bean.ID;
        }
    }
}
