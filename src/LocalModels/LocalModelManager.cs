/*
 * Hands out one shared instance of each data-table model, creating it on first request and caching
 * it for every later call. Each getter checks its private field for null, builds the model only
 * then, and returns the field. Callers that hold the same LocalModelManager therefore always get
 * the same object for a given table. Building a model also builds its ModelImpl through a field
 * initializer, so the first getter call is where that table's setup cost is paid. Nothing is built
 * ahead of time, and no instance is ever released or replaced, so a table that is never requested
 * is never created.
 */
using LocalModels.Model;
namespace LocalModels
{
    /// <summary>
    /// The cache lives in instance fields, so two LocalModelManager objects would each build their
    /// own set of models. Share one manager to share the cached tables.
    /// </summary>
    public class LocalModelManager
    {

        


        /// <summary>
        /// Stays null until GetItem_TypeModelInstance first runs. Every other field below follows
        /// the same pattern for its own table.
        /// </summary>
        private Item_TypeModel Item_TypeModelInstance;

        /// <summary>
        /// On the first call the field is null, so a new Item_TypeModel is stored. Later calls skip
        /// the branch and return the stored one. The same check-then-create shape is repeated for
        /// each table below, so adding a table means adding a field plus a getter written the same
        /// way.
        /// </summary>
        public Item_TypeModel GetItem_TypeModelInstance()
        {
            if(Item_TypeModelInstance == null)
            {
                Item_TypeModelInstance =  new Item_TypeModel();
            }
            return Item_TypeModelInstance;
        }


        private BuyUpLevelConfig_ItemModel BuyUpLevelConfig_ItemModelInstance;

        public BuyUpLevelConfig_ItemModel GetBuyUpLevelConfig_ItemModelInstance()
        {
            if(BuyUpLevelConfig_ItemModelInstance == null)
            {
                BuyUpLevelConfig_ItemModelInstance =  new BuyUpLevelConfig_ItemModel();
            }
            return BuyUpLevelConfig_ItemModelInstance;
        }


        private Quests_ItemModel Quests_ItemModelInstance;

        public Quests_ItemModel GetQuests_ItemModelInstance()
        {
            if(Quests_ItemModelInstance == null)
            {
                Quests_ItemModelInstance =  new Quests_ItemModel();
            }
            return Quests_ItemModelInstance;
        }


        private Shop_ItemModel Shop_ItemModelInstance;

        public Shop_ItemModel GetShop_ItemModelInstance()
        {
            if(Shop_ItemModelInstance == null)
            {
                Shop_ItemModelInstance =  new Shop_ItemModel();
            }
            return Shop_ItemModelInstance;
        }


        private Item_AwardModel Item_AwardModelInstance;

        public Item_AwardModel GetItem_AwardModelInstance()
        {
            if(Item_AwardModelInstance == null)
            {
                Item_AwardModelInstance =  new Item_AwardModel();
            }
            return Item_AwardModelInstance;
        }


        private Shop_ConfigModel Shop_ConfigModelInstance;

        public Shop_ConfigModel GetShop_ConfigModelInstance()
        {
            if(Shop_ConfigModelInstance == null)
            {
                Shop_ConfigModelInstance =  new Shop_ConfigModel();
            }
            return Shop_ConfigModelInstance;
        }


        private GoldenDragonEggGiftConfig_ItemModel GoldenDragonEggGiftConfig_ItemModelInstance;

        public GoldenDragonEggGiftConfig_ItemModel GetGoldenDragonEggGiftConfig_ItemModelInstance()
        {
            if(GoldenDragonEggGiftConfig_ItemModelInstance == null)
            {
                GoldenDragonEggGiftConfig_ItemModelInstance =  new GoldenDragonEggGiftConfig_ItemModel();
            }
            return GoldenDragonEggGiftConfig_ItemModelInstance;
        }


        private TurntableConfig_ItemModel TurntableConfig_ItemModelInstance;

        public TurntableConfig_ItemModel GetTurntableConfig_ItemModelInstance()
        {
            if(TurntableConfig_ItemModelInstance == null)
            {
                TurntableConfig_ItemModelInstance =  new TurntableConfig_ItemModel();
            }
            return TurntableConfig_ItemModelInstance;
        }


        private DownGiftConfig_ItemModel DownGiftConfig_ItemModelInstance;

        public DownGiftConfig_ItemModel GetDownGiftConfig_ItemModelInstance()
        {
            if(DownGiftConfig_ItemModelInstance == null)
            {
                DownGiftConfig_ItemModelInstance =  new DownGiftConfig_ItemModel();
            }
            return DownGiftConfig_ItemModelInstance;
        }


        private Shop_PointModel Shop_PointModelInstance;

        public Shop_PointModel GetShop_PointModelInstance()
        {
            if(Shop_PointModelInstance == null)
            {
                Shop_PointModelInstance =  new Shop_PointModel();
            }
            return Shop_PointModelInstance;
        }


        private MergeItem_ItemModel MergeItem_ItemModelInstance;

        public MergeItem_ItemModel GetMergeItem_ItemModelInstance()
        {
            if(MergeItem_ItemModelInstance == null)
            {
                MergeItem_ItemModelInstance =  new MergeItem_ItemModel();
            }
            return MergeItem_ItemModelInstance;
        }


        private Scene_OpenModel Scene_OpenModelInstance;

        public Scene_OpenModel GetScene_OpenModelInstance()
        {
            if(Scene_OpenModelInstance == null)
            {
                Scene_OpenModelInstance =  new Scene_OpenModel();
            }
            return Scene_OpenModelInstance;
        }


        /// <summary>
        /// The Player_Item table behind this model is keyed by its leveL field rather than an id,
        /// so lookups through the returned model take a level number.
        /// </summary>
        private Player_ItemModel Player_ItemModelInstance;

        public Player_ItemModel GetPlayer_ItemModelInstance()
        {
            if(Player_ItemModelInstance == null)
            {
                Player_ItemModelInstance =  new Player_ItemModel();
            }
            return Player_ItemModelInstance;
        }


        private TreasureGiftConfig_ItemModel TreasureGiftConfig_ItemModelInstance;

        public TreasureGiftConfig_ItemModel GetTreasureGiftConfig_ItemModelInstance()
        {
            if(TreasureGiftConfig_ItemModelInstance == null)
            {
                TreasureGiftConfig_ItemModelInstance =  new TreasureGiftConfig_ItemModel();
            }
            return TreasureGiftConfig_ItemModelInstance;
        }


        /// <summary>
        /// This is the last cached table. A new table needs its own field, null by default, and its
        /// own getter, because nothing iterates over these fields.
        /// </summary>
        private BoostsShop_ItemModel BoostsShop_ItemModelInstance;

        public BoostsShop_ItemModel GetBoostsShop_ItemModelInstance()
        {
            if(BoostsShop_ItemModelInstance == null)
            {
                BoostsShop_ItemModelInstance =  new BoostsShop_ItemModel();
            }
            return BoostsShop_ItemModelInstance;
        }

    }    
}
