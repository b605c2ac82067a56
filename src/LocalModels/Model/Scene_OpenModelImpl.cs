/*
 * Reads the scene open table: Scene_OpenModel hands both lookups to a Scene_OpenModelImpl created
 * alongside it, a LocalModel whose rows are Scene_Open beans.
 */
using System.Collections.Generic;
using LocalModels.Bean;
using LocalModels.ModelImpl;

namespace LocalModels.Model {

    public class Scene_OpenModel{

        private  LocalModels.ModelImpl.Scene_OpenModelImpl modelImpl = new LocalModels.ModelImpl.Scene_OpenModelImpl();

        public Scene_OpenModel()
        {
        }

        public Scene_Open GetElementById(int id)
        {
            return modelImpl.GetElementById(id);
        }

        public IList<Scene_Open> GetAllElements()
        {
            return modelImpl.GetAllElement();
        }
    }
}


namespace LocalModels.ModelImpl {
    
    public class Scene_OpenModelImpl : LocalModel<Scene_Open, int> {

        public Scene_OpenModelImpl()
        {
        }

        protected override  BeanBuilder GetBuilder()
        {
            return new Scene_Open();
        }

        /// <summary>
        /// Keys come from the upper-case ID field of each Scene_Open row, not a lower-case id.
        /// </summary>
        protected override int GetBeanKey(Scene_Open bean)
        {
            return bean.ID;
        }
    }
}
