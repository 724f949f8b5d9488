/*
 * Loads the game's JSON configuration tables into static fields and lists, and offers lookups over
 * those lists. LoadingConfigs runs every loader in a fixed order and then sets Loaded; each list
 * stays null until its loader has run, so LoadingConfigs must be called before any getter. Each
 * loader builds a fresh list, so calling LoadingConfigs again replaces the earlier data instead of
 * appending to it. Single-object getters use First(), which returns the earliest matching row in
 * file order and throws InvalidOperationException when no row matches. List getters return a new
 * list that is empty when nothing matches. GetSystemTime keeps a seconds clock anchored once to
 * the wall time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// System config.
/// </summary>
public static class SystemConfig
{
    //游戏开始的系统时间
    public static int GameStartTime;
    //item表
    public static IList<ItemModel> ItemList;
    //子弹列表
    public static IList<BulletModel> BulletList;
    //收集品列表
    public static IList<CollectionModel> CollectionList;
    //收集品等级列表
    public static IList<CollectionLevelModel> CollectionLevelList;
    //级别表
    public static IList<LevelModel> LevelList;
    //怪兽表
    public static IList<MonsterModel> MonsterList;
    //转盘表
    public static IList<SlotModel> SlotList;
    //装备表
    public static IList<CheckModel> CheckList;
    //奖池表
    public static IList<JackpotModel> JackpotList;
    //特殊币
    public static IList<SpecialCoinModel> specialCoinList;
    //帮助信息
    public static IList<HelpModel> helpList;
    //bonus道具表
    public static IList<BonusModel> bonusList;

    /// <summary>
    /// Set only at the end of LoadingConfigs, after every loader has returned; if any loader
    /// throws, it stays false.
    /// </summary>
    public static bool Loaded = false;

    /// <summary>
    /// 获取系统时间，秒为单位
    /// </summary>
    /// <returns>The system time.</returns>
    public static int GetSystemTime()
    {
        // Zero marks the anchor as not yet computed, so the wall clock is read only on the first
        // call and later calls just add Time.time.
        if (GameStartTime == 0)
        {
            // The anchor is the converted current time minus the seconds already elapsed since
            // startup. Convert.ToInt32 rounds Time.time, while the return line truncates it with a
            // cast. Example: converted value 1000 at Time.time 30.7 gives 1000 - 31 = 969; a later
            // call at Time.time 40.2 returns 969 + 40 = 1009.
            GameStartTime = int.Parse(Utili.ConvertDateTime2Long(DateTime.Now).ToString()) - Convert.ToInt32(Time.time);
        }
        // Advances with Unity's Time.time rather than rereading DateTime.Now, so the result
        // follows game time from the anchor.
        return GameStartTime + (int)Time.time;
    }

    /// <summary>
    /// Loadings the configs.
    /// </summary>
    public static void LoadingConfigs()
    {
        // Scalar settings load first; the table loaders after it are independent of each other and
        // each fills one static list.
        LoadingConfig();
        LoadingVersion();
        LoadingItemList();
        LoadingBullet();
        LoadingCollection();
        LoadingCollectionLevel();
        LoadingLevel();
        LoadingMonster();
        LoadingSlot();
        LoadingCheckList();
        LoadingJackpotList();
        LoadingSpecialCoinList();
        LoadHelpList();
        LoadBonusList();
        // Reached only if every loader above completed without throwing.
        Loaded = true;
    }

    /// <summary>
    /// 加载配置表
    /// </summary>
    static void LoadingConfig()
    {
        // An empty or null result skips the whole table, and every Config field keeps its current
        // value.
        string _config = Utili.ReadConfigFile("config", "Config");
        if (!string.IsNullOrEmpty(_config))
        {
            LitJson.JsonData _data = LitJson.JsonMapper.ToObject(_config);
            // Each row is read by position: column 1 holds the setting name and column 2 its value
            // as text.
            for (int i = 0; i < _data.Count; i++)
            {
                LitJson.JsonData _r = _data[i];
                // Names with no matching case are ignored, so extra rows in the table do no harm.
                switch (_r[1].ToString())
                {
                    case "WALL_MOVE_TIME":
                        Config.WALL_MOVE_TIME = float.Parse(_r[2].ToString());
                        break;
                    case "PUSHER_VELOCITY":
                        Config.PUSHER_VELOCITY = float.Parse(_r[2].ToString());
                        break;
                    case "PUSHER_MOVE_TIME":
                        Config.PUSHER_MOVE_TIME = float.Parse(_r[2].ToString());
                        break;
                    case "WALL_TIME":
                        Config.WALL_TIME = float.Parse(_r[2].ToString());
                        break;
                    case "PUSHER_SKOCK_TIME":
                        Config.PUSHER_SKOCK_TIME = float.Parse(_r[2].ToString());
                        break;
                    case "PUSHER_SHOCK_ANGLE":
                        Config.PUSHER_SHOCK_ANGLE = float.Parse(_r[2].ToString());
                        break;
                    case "BELT_VELOCITY":
                        Config.BELT_VELOCITY = float.Parse(_r[2].ToString());
                        break;
                    //各种怪兽设置
                    case "ARENA_MONSTER_NUMBER":
                        // Parsed as an integer, unlike most neighbouring settings; a decimal value
                        // here makes int.Parse throw.
                        Config.ARENA_MONSTER_NUMBER = int.Parse(_r[2].ToString());
                        break;
                    case "ARENA_MONSTER_CREATE_VELOCITY":
                        Config.ARENA_MONSTER_CREATE_VELOCITY = float.Parse(_r[2].ToString());
                        break;
                    case "BULLET_VELOCITY":
                        Config.BULLET_VELOCITY = float.Parse(_r[2].ToString());
                        break;
                    case "RULLET_TIME":
                        Config.RULLET_TIME = float.Parse(_r[2].ToString());
                        break;
                    case "SLOT_777_BASE_RATE":
                        Config.SLOT_777_BASE_RATE = float.Parse(_r[2].ToString());
                        break;
                    case "SLOT_FULL_777_BASE_RATE":
                        Config.SLOT_FULL_777_BASE_RATE = float.Parse(_r[2].ToString());
                        break;
                    case "SLOT_777_ADD_STEP":
                        Config.SLOT_777_ADD_STEP = float.Parse(_r[2].ToString());
                        break;
                    case "SLOT_FULL_777_ADD_STEP":
                        Config.SLOT_FULL_777_ADD_STEP = float.Parse(_r[2].ToString());
                        break;

                    case "COIN_ONLINE_INTERVAL":
                        Config.COIN_ONLINE_INTERVAL = Int32.Parse(_r[2].ToString());
                        break;

                    case "COIN_OFFLINE_INTERVAL":
                        Config.COIN_OFFLINE_INTERVAL = Int32.Parse(_r[2].ToString());
                        break;

                    // This name and COIN_OFFLINE_MAX_PROVIDE are matched but store nothing, so
                    // their values in the table have no effect.
                    case "COIN_MAX_PROVIDE":
                        break;

                    case "COIN_OFFLINE_MAX_PROVIDE":
                        break;

                    case "MAX_FULL":
                        Config.MAX_FULL = Int32.Parse(_r[2].ToString());
                        break;

                    case "MAX_NEWER_HELP_TIMES":
                        Config.MAX_NEWER_HELP_TIMES = Int32.Parse(_r[2].ToString());
                        break;

                    case "MAX_NEWER_HELP_LEVEL":
                        Config.MAX_NEWER_HELP_LEVEL = Int32.Parse(_r[2].ToString());
                        break;

                    case "FULL_BAR_ANIM_SHOW":
                        Config.FULL_BAR_ANIM_SHOW = float.Parse(_r[2].ToString());
                        break;

                    case "COIN_MASS":
                        Config.COIN_MASS = float.Parse(_r[2].ToString());
                        break;

                    case "COIN_DRAG":
                        Config.COIN_DRAG = float.Parse(_r[2].ToString());
                        break;

                    case "COIN_ANGULARDRAG":
                        Config.COIN_ANGULARDRAG = float.Parse(_r[2].ToString());
                        break;

                    case "COLLECTION_MASS":
                        Config.COLLECTION_MASS = float.Parse(_r[2].ToString());
                        break;

                    case "COLLECTION_DRAG":
                        Config.COLLECTION_DRAG = float.Parse(_r[2].ToString());
                        break;

                    case "COLLECTION_ANGULARDRAG":
                        Config.COLLECTION_ANGULARDRAG = float.Parse(_r[2].ToString());
                        break;
                }
            }
        }
    }
    
    static void LoadingVersion()
    {
        // When this text is empty or null the version step is skipped and Global.gameVersion keeps
        // its current value.
        string _gameVersion = Utili.ReadConfigFile("game_version", "Config");
        if (!string.IsNullOrEmpty(_gameVersion))
        {
            LitJson.JsonData  _data = LitJson.JsonMapper.ToObject(_gameVersion);
            // Only the last row counts: its Id column becomes the game version and earlier rows
            // are ignored.
            Global.gameVersion = _data[_data.Count - 1]["Id"].ToString();
        }
    }

    /// <summary>
    /// 加载Item表
    /// </summary>
    static void LoadingItemList()
    {
        ItemList = new List<ItemModel>();

        // Unlike LoadingConfig, this and the later table loaders do not check for empty text
        // before parsing.
        string _item = Utili.ReadConfigFile("item", "Config");
        LitJson.JsonData _data = LitJson.JsonMapper.ToObject(_item);
		// Rows are added in file order, which decides which row First() returns when ids repeat.
		for (int count = _data.Count, i = 0; i < count; i++) {
            ItemModel _model = new ItemModel();
            LitJson.JsonData _r = _data[i];
            _model.Id = Convert.ToInt32(_r["Id"].ToString());
            _model.ItemId = Convert.ToInt32(_r["ItemId"].ToString());
            _model.Name = _r["Name"].ToString();
            _model.Description = _r["Description"].ToString();
            _model.Type = _r["Type"].ToString();
            // The JSON column names "2d" and "3d" are not valid C# identifiers, so they are stored
            // as Bool2d and Bool3d, kept as raw strings.
            _model.Bool2d = _r["2d"].ToString();
            _model.Bool3d = _r["3d"].ToString();
            _model.Cost = float.Parse(_r["Cost"].ToString());
            _model.CostType = _r["CostType"].ToString();
            // Kept as a string; GetItemsInStore treats only the exact text "1" as shown in the
            // store.
            _model.Instore = _r["InStore"].ToString();
            _model.ProductId = _r["ProductId"].ToString();

            ItemList.Add(_model);
        }
    }

    /// <summary>
    /// 根据ItemId获取Item对象
    /// </summary>
    /// <returns>The item by item identifier.</returns>
    /// <param name="itemId">Item identifier.</param>
    public static ItemModel GetItemById(int itemId)
    {
        // Matches ItemId, not the row's Id column.
        return ItemList.Where(item => item.ItemId == itemId).First();
    }

    /// <summary>
    /// 根据type获取Item对象列表
    /// </summary>
    /// <returns>The items by type.</returns>
    /// <param name="type">Type.</param>
    public static IList<ItemModel> GetItemsByType(string type)
    {
        // Exact, case-sensitive string comparison against the raw Type text.
        return ItemList.Where(item => item.Type == type).ToList();
    }

    /// <summary>
    /// 获取商店展示列表
    /// </summary>
    /// <returns>The items in store.</returns>
    /// <param name="costType">Cost type.</param>
    public static IList<ItemModel> GetItemsInStore(string costType)
    {
        // Both conditions must hold: InStore equal to "1" and an exactly matching CostType.
        // Example: costType "coin" returns only in-store rows whose CostType is "coin", in file
        // order.
        return ItemList.Where(item => item.Instore == "1" && item.CostType == costType).ToList();
    }

    /// <summary>
    /// Gets the item by product identifier.
    /// </summary>
    /// <returns>The item by product identifier.</returns>
    /// <param name="productId">Product identifier.</param>
    public static ItemModel GetItemByProductId(string productId)
    {
        // Rows with an empty ProductId all match an empty argument, in which case the earliest
        // such row is returned.
        return ItemList.Where(item => item.ProductId == productId).First();
    }

    /// <summary>
    /// 加载Bullet表
    /// </summary>
    static void LoadingBullet()
    {
        BulletList = new List<BulletModel>();

        string _bullet = Utili.ReadConfigFile("bullet", "Config");
        LitJson.JsonData _data = LitJson.JsonMapper.ToObject(_bullet);
		for (int count = _data.Count, i = 0; i < count; i++) {
            BulletModel _model = new BulletModel();
            LitJson.JsonData _r = _data[i];
            _model.Id = Convert.ToInt32(_r["Id"].ToString());
            _model.ItemId = Convert.ToInt32(_r["ItemId"].ToString());
            // Damage must be integer text; a decimal value makes Convert.ToInt32 throw.
            _model.Damage = Convert.ToInt32(_r["Damage"].ToString());

            BulletList.Add(_model);
        }
    }

    /// <summary>
    /// 根据Id获取子弹
    /// </summary>
    /// <returns>The bullet by identifier.</returns>
    /// <param name="id">Identifier.</param>
    public static BulletModel GetBulletById(int id)
    {
        // Looks up by the bullet row's own Id; GetBulletByItemId below matches the linked ItemId
        // instead.
        return BulletList.Where(bullet => bullet.Id == id).First();
    }

    /// <summary>
    /// 根据Item id 获取 子弹
    /// </summary>
    /// <returns>The bullet by item identifier.</returns>
    /// <param name="itemId">Item identifier.</param>
    public static BulletModel GetBulletByItemId(int itemId)
    {
        return BulletList.Where(bullet => bullet.ItemId == itemId).First();
    }

    /// <summary>
    /// 加载收集品列表
    /// </summary>
    static void LoadingCollection()
    {
        CollectionList = new List<CollectionModel>();

        string _col = Utili.ReadConfigFile("collection", "Config");
        LitJson.JsonData _data = LitJson.JsonMapper.ToObject(_col);
		for (int count = _data.Count, i = 0; i < count; i++) {
            CollectionModel _model = new CollectionModel();
            LitJson.JsonData _r = _data[i];
            _model.Id = Convert.ToInt32(_r["Id"].ToString());
            // The four Item columns are fixed slots, each stored as an integer, so every
            // collection row needs all four present and numeric.
            _model.Item1 = Convert.ToInt32(_r["Item1"].ToString());
            _model.Item2 = Convert.ToInt32(_r["Item2"].ToString());
            _model.Item3 = Convert.ToInt32(_r["Item3"].ToString());
            _model.Item4 = Convert.ToInt32(_r["Item4"].ToString());

            CollectionList.Add(_model);
        }
    }

    /// <summary>
    /// 根据id获取collection
    /// </summary>
    /// <returns>The collection by identifier.</returns>
    /// <param name="id">Identifier.</param>
    public static CollectionModel GetCollectionById(int id)
    {
        return CollectionList.Where(col => col.Id == id).First();
    }

    /// <summary>
    /// 加载collection Level
    /// </summary>
    static void LoadingCollectionLevel()
    {
        CollectionLevelList = new List<CollectionLevelModel>();

        string _collectionLevel = Utili.ReadConfigFile("collection_level", "Config");
        LitJson.JsonData _data = LitJson.JsonMapper.ToObject(_collectionLevel);
		for (int count = _data.Count, i = 0; i < count; i++) {
            CollectionLevelModel _model = new CollectionLevelModel();
            LitJson.JsonData _r = _data[i];
            _model.Id = Convert.ToInt32(_r["Id"].ToString());
            _model.CollectionId = Convert.ToInt32(_r["CollectionId"].ToString());
            _model.Set = Convert.ToInt32(_r["Set"].ToString());
            // An empty RewardCoins cell is allowed: the assignment is skipped and the model keeps
            // its own default for that field.
            if (!string.IsNullOrEmpty(_r["RewardCoins"].ToString()))
			    _model.RewardCoins = Convert.ToInt32(_r["RewardCoins"].ToString());
            // Kept as unparsed text; whatever reads RewardList must split it itself.
            _model.RewardList = _r["RewardList"].ToString();

            CollectionLevelList.Add(_model);
        }
    }

    /// <summary>
    /// 根据Id获取 collection level对象
    /// </summary>
    /// <returns>The collection level by identifier.</returns>
    /// <param name="id">Identifier.</param>
    public static CollectionLevelModel GetCollectionLevelById(int id)
    {
        return CollectionLevelList.Where(level => level.Id == id).First();
    }

    /// <summary>
    /// 根据 collection ID 和 set 值获取对象
    /// </summary>
    /// <returns>The collection level by collection identifier and set.</returns>
    /// <param name="collectionId">Collection identifier.</param>
    /// <param name="set">Set.</param>
    public static CollectionLevelModel GetCollectionLevelByCollectionIdAndSet(int collectionId, int set)
    {
        // Both keys must match; with several rows for the same collection and set, the earliest in
        // the file wins.
        return CollectionLevelList.Where(level => level.CollectionId == collectionId && level.Set == set).First();
    }

    /// <summary>
    /// 根据collection Id 获取 collection 级别列表
    /// </summary>
    /// <returns>The collection lists by collection identifier.</returns>
    /// <param name="collectionId">Collection identifier.</param>
    public static IList<CollectionLevelModel> GetCollectionListsByCollectionId(int collectionId)
    {
        // Keeps file order, so the levels come back in the order the table lists them.
        return CollectionLevelList.Where(level => level.CollectionId == collectionId).ToList();
    }
    /// <summary>
    /// 加载升级表
    /// </summary>
    static void LoadingLevel()
    {
        LevelList = new List<LevelModel>();

        string _level = Utili.ReadConfigFile("leveling", "Config");
        LitJson.JsonData _data = LitJson.JsonMapper.ToObject(_level);
		for (int count = _data.Count, i = 0; i < count; i++) {
            LevelModel _model = new LevelModel();
            LitJson.JsonData _r = _data[i];
            _model.Id = Convert.ToInt32(_r["Id"].ToString());
            _model.Count = Convert.ToInt32(_r["Count"].ToString());

            LevelList.Add(_model);
        }
    }

    /// <summary>
    /// 根据Id获取level
    /// </summary>
    /// <returns>The level by identifier.</returns>
    /// <param name="id">Identifier.</param>
    public static LevelModel GetLevelById(int id)
    {
        // Ids above 99 are clamped to 99, so a level table needs a row with Id 99 for them.
        // Example: 150 becomes 99, while 42 and negative ids pass through unchanged.
        id = id > 99 ? 99 : id;
        return LevelList.Where(level => level.Id == id).First();
    }
    /// <summary>
    /// 加载怪兽列表
    /// </summary>
    static void LoadingMonster()
    {
        MonsterList = new List<MonsterModel>();

        string _monster = Utili.ReadConfigFile("monster", "Config");
        LitJson.JsonData _data = LitJson.JsonMapper.ToObject(_monster);
		for (int count = _data.Count, i = 0; i < count; i++) {
            MonsterModel _model = new MonsterModel();
            LitJson.JsonData _r = _data[i];
            _model.Id = Convert.ToInt32(_r["Id"].ToString());
            _model.Name = _r["Name"].ToString();
            _model.Description = _r["Description"].ToString();
            _model.Hp = Convert.ToInt32(_r["Hp"].ToString());
            // Only the exact text "1" gives true; "0", "true" or an empty cell all give false.
            if (_r["IsSlot"].ToString() == "1")
            {
                _model.IsSlot = true;
            }
            else
            {
                _model.IsSlot = false;
            }
            _model.UnlockLevel = Convert.ToInt32(_r["UnlockLevel"].ToString());
            _model.UnlockCoins = Convert.ToInt32(_r["UnlockCoins"].ToString());
            // ShowRate and the coin and point columns must be integer text, since Convert.ToInt32
            // throws on decimal text.
            _model.ShowRate = Convert.ToInt32(_r["ShowRate"].ToString());
            _model.HitCoin = Convert.ToInt32(_r["HitCoin"].ToString());
            _model.KillCoin = Convert.ToInt32(_r["KillCoin"].ToString());
            _model.FullPoints = Convert.ToInt32(_r["FullPoints"].ToString());

            MonsterList.Add(_model);
        }
    }

    /// <summary>
    /// 根据Id获取monster
    /// </summary>
    /// <returns>The monster by identifier.</returns>
    /// <param name="id">Identifier.</param>
    public static MonsterModel GetMonsterById(int id)
    {
        return MonsterList.Where(monster => monster.Id == id).First();
    }

    /// <summary>
    /// 根据解锁级别获取怪兽列表
    /// </summary>
    /// <returns>The monsters by unlock level.</returns>
    /// <param name="level">Level.</param>
    public static List<MonsterModel> GetMonstersByUnlockLevel(int level)
    {
        // Exact match on UnlockLevel only; monsters unlocked at earlier levels are not included.
        return MonsterList.Where(monster => monster.UnlockLevel == level).ToList();
    }

    /// <summary>
    /// 加载转盘列表
    /// </summary>
    static void LoadingSlot()
    {
        SlotList = new List<SlotModel>();

        string _slot = Utili.ReadConfigFile("slot", "Config");
        LitJson.JsonData _data = LitJson.JsonMapper.ToObject(_slot);
		for (int count = _data.Count, i = 0; i < count; i++) {
            SlotModel _model = new SlotModel();
            LitJson.JsonData _r = _data[i];
            _model.Id = Convert.ToInt32(_r["Id"].ToString());
            _model.ItemId = Convert.ToInt32(_r["ItemId"].ToString());
            // Percentage is parsed as a double and DropList kept as raw text; neither is checked
            // or normalised here.
            _model.Percentage = Convert.ToDouble(_r["Percentage"].ToString());
            _model.DropList = _r["DropList"].ToString();

            SlotList.Add(_model);
        }
    }

    /// <summary>
    /// 根据ID获取转盘
    /// </summary>
    /// <returns>The slot by identifier.</returns>
    /// <param name="id">Identifier.</param>
    public static SlotModel GetSlotById(int id)
    {
        return SlotList.Where(slot => slot.Id == id).First();
    }

    /// <summary>
    /// 加载装备表
    /// </summary>
    static void LoadingCheckList()
    {
        CheckList = new List<CheckModel>();

        string _check = Utili.ReadConfigFile("checklist", "Config");
        LitJson.JsonData _data = LitJson.JsonMapper.ToObject(_check);
		for (int count = _data.Count, i = 0; i < count; i++) {
            CheckModel _model = new CheckModel();
            LitJson.JsonData _r = _data[i];
            // Only Id and Description are read; any other columns in the row are ignored.
            _model.Id = Convert.ToInt32(_r["Id"].ToString());
            _model.Description = _r["Description"].ToString();

            CheckList.Add(_model);
        }
    }

    /// <summary>
    /// 根据Id获取装备
    /// </summary>
    /// <returns>The check by identifier.</returns>
    /// <param name="id">Identifier.</param>
    public static CheckModel GetCheckById(int id)
    {
        return CheckList.Where(check => check.Id == id).First();
    }
    /// <summary>
    /// 加载奖池数据
    /// </summary>
    static void LoadingJackpotList()
    {
        JackpotList = new List<JackpotModel>();

        string _jackpot = Utili.ReadConfigFile("jackpot", "Config");
        LitJson.JsonData _data = LitJson.JsonMapper.ToObject(_jackpot);
        for (int count = _data.Count, i = 0; i < count; i++)
        {
            JackpotModel _model = new JackpotModel();
            LitJson.JsonData _r = _data[i];
            // Unlike the other table loaders, these columns are read by position (0 Id, 1 Name, 2
            // Rate), so the column order of this table matters and its names do not.
            _model.Id = Convert.ToInt32(_r[0].ToString());
            _model.Name = _r[1].ToString();
            _model.Rate = Convert.ToDouble(_r[2].ToString());

            JackpotList.Add(_model);
        }
    }


    static void LoadingSpecialCoinList()
    {
        specialCoinList = new List<SpecialCoinModel>();

        string _specialCoin = Utili.ReadConfigFile("special_coin", "Config");
        LitJson.JsonData _data = LitJson.JsonMapper.ToObject(_specialCoin);
		for (int count = _data.Count, i = 0; i < count; i++) {
            SpecialCoinModel _model = new SpecialCoinModel();
            LitJson.JsonData _r = _data[i];
            _model.Id = Convert.ToInt32(_r["Id"].ToString());
            _model.ItemId = Convert.ToInt32(_r["ItemId"].ToString());
            // Each of the three rates is parsed separately; GetSpecialCoinListByType uses them to
            // decide which of its three groups a coin belongs to.
            _model.Rate1 = float.Parse(_r["Rate1"].ToString());
            _model.Rate2 = float.Parse(_r["Rate2"].ToString());
            _model.Rate3 = float.Parse(_r["Rate3"].ToString());

            specialCoinList.Add(_model);
        }
    }

    public static SpecialCoinModel GetSpecialCoinByItemId(int itemId)
    {
        // Matches ItemId; a coin row's own Id is not used by any lookup here.
        return specialCoinList.Where(coin => coin.ItemId == itemId).First();
    }

    public static IList<SpecialCoinModel> GetSpecialCoinListByType(int type)
    {
        IList<SpecialCoinModel> _list = null;
        // Type 1, 2 or 3 selects coins whose Rate1, Rate2 or Rate3 is above zero, so one coin can
        // appear under several types. Any other type returns null rather than an empty list.
        // Example: a coin with rates 0.5, 0, 0.2 appears for types 1 and 3.
        switch (type)
        {
            case 1:
                _list = specialCoinList.Where(coin => coin.Rate1 > 0).ToList();
                break;
            case 2:
                _list = specialCoinList.Where(coin => coin.Rate2 > 0).ToList();
                break;
            case 3:
                _list = specialCoinList.Where(coin => coin.Rate3 > 0).ToList();
                break;
        }

        return _list;
    }

    static void LoadHelpList()
    {
        helpList = new List<HelpModel>();

        string _help = Utili.ReadConfigFile("help", "Config");
        LitJson.JsonData _data = LitJson.JsonMapper.ToObject(_help);
		for (int count = _data.Count, i = 0; i < count; i++) {
            HelpModel _model = new HelpModel();
            LitJson.JsonData _r = _data[i];
            // Uses int.Parse like LoadBonusList, where other loaders use Convert.ToInt32.
            _model.Id = int.Parse(_r["Id"].ToString());
            _model.Info = _r["Info"].ToString();

            helpList.Add(_model);
        }
    }

    static void LoadBonusList()
    {
        bonusList = new List<BonusModel>();

        // Reads the table named daily_bonus; the JSON column Day is stored in the model's day
        // field and Reward in reward.
        string _bonus = Utili.ReadConfigFile("daily_bonus", "Config");
        LitJson.JsonData _data = LitJson.JsonMapper.ToObject(_bonus);
		for (int count = _data.Count, i = 0; i < count; i++) {
            BonusModel _model = new BonusModel();
            LitJson.JsonData _r = _data[i];
            _model.Id = int.Parse(_r["Id"].ToString());
            _model.ItemId = int.Parse(_r["ItemId"].ToString());
            _model.day = int.Parse(_r["Day"].ToString());
            // Reward stays as raw text, not parsed here.
            _model.reward = _r["Reward"].ToString();
            bonusList.Add(_model);
        }
    }

    public static BonusModel GetBonusByItemId(int itemId)
    {
        // Matches ItemId; with several bonus rows for one item, the earliest row in the file is
        // returned.
        return bonusList.Where(bonus => bonus.ItemId == itemId).First();
    }
}
