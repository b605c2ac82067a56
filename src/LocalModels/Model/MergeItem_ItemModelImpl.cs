/*
 * Serves the merge item table: MergeItem_ItemModel delegates to one MergeItem_ItemModelImpl
 * created with it, and that impl gives LocalModel an empty MergeItem_Item as builder and each
 * row's id as key.
 */
using System.Collections.Generic;
using LocalModels.Bean;
using LocalModels.ModelImpl;

namespace LocalModels.Model {

    public class MergeItem_ItemModel{

        private  LocalModels.ModelImpl.MergeItem_ItemModelImpl modelImpl = new LocalModels.ModelImpl.MergeItem_ItemModelImpl();

        public MergeItem_ItemModel()
        {
        }

        public MergeItem_Item GetElementById(int id)
        {
            return modelImpl.GetElementById(id);
        }

        public IList<MergeItem_Item> GetAllElements()
        {
            return modelImpl.GetAllElement();
        }
    }
}


namespace LocalModels.ModelImpl {
    
    public class MergeItem_ItemModelImpl : LocalModel<MergeItem_Item, int> {

        public MergeItem_ItemModelImpl()
        {
        }

        /// <summary>
        /// Because a fresh bean is returned on each call, the base class receives a new, empty
        /// MergeItem_Item whenever it asks for a builder.
        /// </summary>
        protected override  BeanBuilder GetBuilder()
        {
            return new MergeItem_Item();
        }

        protected override int GetBeanKey(MergeItem_Item bean)
        {
            return bean.id;
        }
    }
}
