/*
 * The player's saved data, which every screen reads and changes: diamonds, power, keys, stars,
 * levels and chapters, heroes, props, album pictures, achievements, the daily sign-in, the
 * newbie guide and a few counters. CheckData loads it from PlayerPrefs the first time (a new
 * player gets the first-run defaults: chapter 1 and level 1 open, hero 1001 owned and in every
 * slot, full power, one free key to take) and then brings the timed parts up to date: power
 * comes back one point every POWER_RECOVER_TIME while below PowerLimit, also for the time the
 * game was away, and the free key comes back FREE_KEY_TIME after it was taken. SaveData writes
 * everything back under the keys "UserInfoData" and "UserInfoLevelData" and flushes PlayerPrefs.
 * LevelData is the live per-level store ({"<level id>":{"canplay","passed","star","score",
 * "lines"}}) that the select-level screen edits in place. Setting Diamond or Power, or a level
 * result that changes the star total, sends UserInfoEventType.EN_DIAMOND_CHANGE, EN_POWER_CHANGE
 * or EN_STAR_CHANGE. Winning level 1 or 2 gives hero 1002 or 1003 (the hero screen opens them with
 * those levels). Owning 2..11 heroes makes achievements 13..22 claimable, breaking 2..7 things
 * with one attack 23..28. Enough fragments of a hero not owned (its nNeedFragmentNum) light the
 * shop's red dot until the hero is owned. The in-level guide triggers seen are kept only until
 * the next level loads (ClearNewbieGuideState). GetKeyState answers from the saved level keys,
 * which nothing in the game records yet.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// A single shared instance reached through ISingleton&lt;UserInfoMgr&gt;.Instance(). Saved state
/// lives in _data and _levelData, which the Data and Levels getters load on first use, so any
/// member can be called before CheckData. Run-time fields such as nReturnFromTrailLevel and
/// BrokenNatureObj are never written by SaveData.
/// </summary>
public class UserInfoMgr : ISingleton<UserInfoMgr>
{
    // PlayerPrefs存档键
    private const string SAVE_KEY = "UserInfoData";
    /// <summary>
    /// Level results are saved as their own JSON string, apart from the LitJson-mapped
    /// UserInfoData, because they are kept as a JsonData tree that callers edit in place.
    /// </summary>
    private const string SAVE_LEVEL_KEY = "UserInfoLevelData";

    // 体力上限（一次购买的10点体力正好补满）与每点体力的恢复时间
    public const int POWER_LIMIT = 10;
    /// <summary>
    /// 300,000 ms, five minutes per point: going from 0 to the full 10 takes 50 minutes.
    /// </summary>
    public const long POWER_RECOVER_TIME = 5 * 60 * 1000;
    // 免费钥匙的冷却时间
    public const long FREE_KEY_TIME = 24 * 60 * 60 * 1000;
    /// <summary>
    /// Today divides TimesMgr's millisecond clock by this 86,400,000, so the sign-in day number
    /// changes each time the clock passes a multiple of this value.
    /// </summary>
    private const long ONE_DAY = 24 * 60 * 60 * 1000;
    // 七日登录，第八天为累计奖励
    private const int SIGN_IN_DAYS = 8;
    /// <summary>
    /// A new player owns this hero and has it in all three using and trail slots. SetLevelData adds
    /// the level id to it to give heroes 1002 and 1003.
    /// </summary>
    private const int FIRST_HERO_ID = 1001;
    // 成就编号：拥有2..11个英雄为13..22，一次攻击打碎2..7个物件为23..28
    private const int HERO_ACHIEVEMENT_OFFSET = 11;
    private const int NATURE_ACHIEVEMENT_OFFSET = 21;
    /// <summary>
    /// Caps the nature achievements: i runs up to 7, so the highest id set is 21 + 7 = 28.
    /// </summary>
    private const int NATURE_ACHIEVEMENT_MAX = 7;

    /// <summary>
    /// 存档内容（LitJson读写）
    /// </summary>
    private class UserInfoData
    {
        /// <summary>
        /// LitJson reads and writes these public fields by name, so the field names are the keys
        /// inside the saved JSON; renaming one leaves old saves unable to fill it.
        /// </summary>
        public int nDiamond;
        /// <summary>
        /// A new player starts with full power; a loaded save replaces this with its stored value.
        /// </summary>
        public int nPower = POWER_LIMIT;
        /// <summary>
        /// Time in milliseconds from which the next power point is counted; CheckPower moves it
        /// forward in whole POWER_RECOVER_TIME steps.
        /// </summary>
        public long lPowerTime;
        public int nKey;
        public bool bCanGetFreeKey = true;
        /// <summary>
        /// Time the free key was taken; the key returns at lFreeKeyTime + FREE_KEY_TIME.
        /// </summary>
        public long lFreeKeyTime;
        public int nCurrLevelID;
        public int nCurrSelectChapterID;
        /// <summary>
        /// Keyed by the id as a string because JSON object keys are strings; every lookup here
        /// converts with ToString() or int.Parse.
        /// </summary>
        public Dictionary<string, bool> dictChapter = new Dictionary<string, bool>();
        public Dictionary<string, bool> dictHeroOwn = new Dictionary<string, bool>();
        public Dictionary<string, int> dictHeroFragment = new Dictionary<string, int>();
        public int[] arrUsingHero = new int[] { FIRST_HERO_ID, FIRST_HERO_ID, FIRST_HERO_ID };
        public int[] arrTrailHero = new int[] { FIRST_HERO_ID, FIRST_HERO_ID, FIRST_HERO_ID };
        public Dictionary<string, int> dictProp = new Dictionary<string, int>();
        public Dictionary<string, int> dictAchievement = new Dictionary<string, int>();
        public Dictionary<string, int> dictAlbum = new Dictionary<string, int>();
        public Dictionary<string, bool> dictKey = new Dictionary<string, bool>();
        public Dictionary<string, int> dictPackage = new Dictionary<string, int>();
        public Dictionary<string, bool> dictUpgradeAbility = new Dictionary<string, bool>();
        public Dictionary<string, bool> dictNewbieGuideUIStep = new Dictionary<string, bool>();
        public bool bNeedShowNewbieGuideUI = true;
        /// <summary>
        /// Number of sign-in days already claimed, 0 to SIGN_IN_DAYS; lSignInDay holds the Today
        /// value of the last claim.
        /// </summary>
        public int nSignInCount;
        public long lSignInDay;
        public int nLoginState;
        public int nFeederLevelCount;
        public int nLevelFailedTimes;
        public int nRechargeTotal;
        /// <summary>
        /// Stamped by every SaveData and exposed as ExitTime.
        /// </summary>
        public long lExitTime;
        public string strNickName = string.Empty;
    }

    // 相册状态位
    private const int ALBUM_UNLOCK = 1;
    /// <summary>
    /// The two bits combine: 3 means unlocked and read. A value of exactly 1 (unlocked, unread) is
    /// what lights the album red dot in SetAlbumState.
    /// </summary>
    private const int ALBUM_READ = 2;

    /// <summary>
    /// Null until LoadData or NewData runs. Both set _levelData at the same time, which is why
    /// Levels tests _data rather than _levelData.
    /// </summary>
    private UserInfoData _data;
    private JsonData _levelData;

    // 还没读档就先读档
    private UserInfoData Data
    {
        get
        {
            if (_data == null)
            {
                LoadData();
            }
            return _data;
        }
    }

    private JsonData Levels
    {
        get
        {
            if (_data == null)
            {
                LoadData();
            }
            return _levelData;
        }
    }

    /// <summary>
    /// Live prop counts. Data.dictProp mirrors them only when SaveData writes and LoadData reads,
    /// so between those moments the saved dictionary is out of date and this one must be used.
    /// </summary>
    private Dictionary<int, PropInfo> _dictProp = new Dictionary<int, PropInfo>();
    // 关卡内已触发的新手引导，进入关卡时清空
    private List<int> _listNewbieGuideID = new List<int>();
    /// <summary>
    /// The single pending power timer; OnPowerCountDown ignores a finished callback from any other
    /// item.
    /// </summary>
    private TimesMgrItemInfo _powerItem;

    // 本次运行的状态（不存档）
    public int nReturnFromTrailLevel;
    public bool bCurFeederLevel;
    public int nInstanceLevelOffset;

    public int AlbumToDiamond = 10;
    public int FragmentToDiamond = 1;

    /// <summary>
    /// Result of the most recent OpenChest, handed out by GetOpenChestThingsList.
    /// </summary>
    private List<GetInfo> _listOpenChest = new List<GetInfo>();

    public UserInfoMgr()
    {
    }

    #region 读写
    /// <summary>
    /// 检查玩家数据：第一次读档（没有存档则用新玩家的初始值），之后把体力恢复和免费钥匙算到当前时间
    /// </summary>
    public void CheckData()
    {
        // Loading happens only once. The power and free-key checks run on every call so they pick
        // up time that passed while the game was away.
        if (_data == null)
        {
            LoadData();
        }
        CheckPower();
        CheckFreeKey();
    }

    /// <summary>
    /// 玩家数据写入PlayerPrefs并存盘
    /// </summary>
    public void SaveData()
    {
        // Without this check the Data getter below would load the save only to write it straight
        // back.
        if (_data == null)
        {
            return;
        }
        Data.lExitTime = TimesMgr.GetCurrMillisecond();
        // The saved prop map is rebuilt from _dictProp; clearing it first makes it match _dictProp
        // exactly.
        Data.dictProp.Clear();
        foreach (KeyValuePair<int, PropInfo> kvp in _dictProp)
        {
            Data.dictProp[kvp.Key.ToString()] = kvp.Value.nNum;
        }
        PlayerPrefs.SetString(SAVE_KEY, JsonMapper.ToJson(_data));
        PlayerPrefs.SetString(SAVE_LEVEL_KEY, _levelData.ToJson());
        // Flushes PlayerPrefs so the two strings are written to disk now rather than at a later
        // flush.
        PlayerPrefs.Save();
    }

    /// <summary>
    /// 重置数据：回到新玩家的初始值并存档
    /// </summary>
    public void Reset()
    {
        NewData();
        // Power is full and the key is ready, so CheckPower only stamps lPowerTime and
        // CheckFreeKey returns at once.
        CheckPower();
        CheckFreeKey();
        SaveData();
        // NewData bypasses the Diamond, Power and star setters, so the three change events are
        // broadcast by hand to refresh listeners.
        Messenger.Broadcast(UserInfoEventType.EN_DIAMOND_CHANGE);
        Messenger.Broadcast(UserInfoEventType.EN_POWER_CHANGE);
        Messenger.Broadcast(UserInfoEventType.EN_STAR_CHANGE);
    }

    private void LoadData()
    {
        string strData = PlayerPrefs.GetString(SAVE_KEY, string.Empty);
        // No saved string means a first run, so NewData builds the new-player state and level
        // store instead.
        if (string.IsNullOrEmpty(strData))
        {
            NewData();
            return;
        }
        _data = JsonMapper.ToObject<UserInfoData>(strData);
        // A missing level string falls back to an empty object. SetJsonType makes sure the root is
        // an object before Keys and ContainsKey are used on it.
        _levelData = JsonMapper.ToObject(PlayerPrefs.GetString(SAVE_LEVEL_KEY, "{}"));
        _levelData.SetJsonType(JsonType.Object);
        _dictProp.Clear();
        // Each saved prop is recreated through GetPropInfo and given its count; int.Parse expects
        // every key to be a numeric prop id.
        foreach (KeyValuePair<string, int> kvp in Data.dictProp)
        {
            PropInfo info = GetPropInfo(int.Parse(kvp.Key));
            info.nNum = kvp.Value;
        }
    }

    private void NewData()
    {
        // _data is assigned first so the Data and Levels getters below see it set and do not call
        // LoadData again.
        _data = new UserInfoData();
        Data.lPowerTime = TimesMgr.GetCurrMillisecond();
        Data.dictChapter["1"] = true;
        Data.dictHeroOwn[FIRST_HERO_ID.ToString()] = true;
        _levelData = JsonMapper.ToObject("{}");
        // Level 1 is the only level a new player can play; GetLevelJson creates its entry with
        // every other field at its default.
        GetLevelJson(1, true)["canplay"] = true;
        _dictProp.Clear();
        // The run-time lists are cleared too, so Reset also forgets prop counts, guide triggers
        // already seen and the last chest result.
        _listNewbieGuideID.Clear();
        _listOpenChest.Clear();
    }
    #endregion

    #region 钻石 体力 钥匙 星星
    public int Diamond
    {
        get { return Data.nDiamond; }
        // Every set broadcasts EN_DIAMOND_CHANGE, even when the value is unchanged. There is no
        // range check, so callers such as UnlockPanel compare before subtracting.
        set
        {
            Data.nDiamond = value;
            Messenger.Broadcast(UserInfoEventType.EN_DIAMOND_CHANGE);
        }
    }

    public int Power
    {
        get { return Data.nPower; }
        set
        {
            int nOld = Data.nPower;
            Data.nPower = value;
            // The recovery clock restarts only when power drops from full or above to below full:
            // spending from 10 to 9 at time t gives the next point at t + 5 min. When power is
            // already below full, a timer is already running and is left alone. There is no cap,
            // so a value above PowerLimit stays until it is spent.
            if (nOld >= PowerLimit && value < PowerLimit)
            {
                //从满体力开始恢复
                Data.lPowerTime = TimesMgr.GetCurrMillisecond();
                StartPowerCountDown(POWER_RECOVER_TIME);
            }
            Messenger.Broadcast(UserInfoEventType.EN_POWER_CHANGE);
        }
    }

    public int PowerLimit
    {
        get { return POWER_LIMIT; }
    }

    public int Key
    {
        get { return Data.nKey; }
        set { Data.nKey = value; }
    }

    /// <summary>
    /// 免费钥匙：领取后（设为false）开始倒计时，到时重新可领
    /// </summary>
    public bool CanGetFreeKey
    {
        get { return Data.bCanGetFreeKey; }
        set
        {
            Data.bCanGetFreeKey = value;
            // Taking the key stamps the time and starts the 24-hour countdown under
            // CountDownType.kKey; setting true only marks the key available.
            if (!value)
            {
                Data.lFreeKeyTime = TimesMgr.GetCurrMillisecond();
                TimesMgr.Instance().AddEvent(CountDownType.kKey, new TimesMgrItemInfo(FREE_KEY_TIME, OnFreeKeyCountDown));
            }
        }
    }

    /// <summary>
    /// 所有关卡获得的星星总数
    /// </summary>
    public int Star
    {
        get
        {
            // Summed over every level entry, whatever its type, each time it is read; the total is
            // never cached.
            int nStar = 0;
            foreach (string strID in Levels.Keys)
            {
                nStar += (int)Levels[strID]["star"];
            }
            return nStar;
        }
    }

    private void CheckPower()
    {
        long lNow = TimesMgr.GetCurrMillisecond();
        // At or above full nothing recovers. The timestamp moves to now so the time spent at full
        // power is not counted later.
        if (Data.nPower >= PowerLimit)
        {
            Data.lPowerTime = lNow;
            return;
        }
        long lPassTime = lNow - Data.lPowerTime;
        // A clock that went backwards gives no power and restarts counting from now.
        if (lPassTime < 0)
        {
            lPassTime = 0;
            Data.lPowerTime = lNow;
        }
        // Only whole steps count, and the part-step stays in lPowerTime. Example: power 4 with 17
        // minutes since lPowerTime gives lAdd = 3. lPowerTime moves forward 15 minutes and Power
        // becomes 7 through the setter, which broadcasts but does not restart the clock because 4
        // was below full. The timer below is then set to 5 - 2 = 3 minutes.
        long lAdd = lPassTime / POWER_RECOVER_TIME;
        if (lAdd > 0)
        {
            Data.lPowerTime += lAdd * POWER_RECOVER_TIME;
            Power = (int)Mathf.Min(PowerLimit, Data.nPower + lAdd);
        }
        if (Data.nPower < PowerLimit)
        {
            StartPowerCountDown(POWER_RECOVER_TIME - (lNow - Data.lPowerTime));
        }
    }

    private void StartPowerCountDown(long lTime)
    {
        // One TimesMgrItemInfo is reused. A new one is made only after OnPowerCountDown has
        // cleared it; otherwise its left time is reset and it is added again.
        if (_powerItem == null)
        {
            _powerItem = new TimesMgrItemInfo(lTime, OnPowerCountDown);
        }
        _powerItem.lLeftTime = lTime;
        TimesMgr.Instance().AddEvent(_powerItem);
    }

    private void OnPowerCountDown(TimesMgrItemInfo info, bool bFinish)
    {
        // Only the completion of the current power timer counts; ticks and stale items are
        // skipped.
        if (!bFinish || info != _powerItem)
        {
            return;
        }
        // Cleared first so that StartPowerCountDown below creates a new item.
        _powerItem = null;
        if (Data.nPower < PowerLimit)
        {
            Data.lPowerTime = TimesMgr.GetCurrMillisecond();
            // The setter does not restart the clock when power was already below full, so the next
            // point is scheduled here until full is reached.
            Power = Data.nPower + 1;
            if (Data.nPower < PowerLimit)
            {
                StartPowerCountDown(POWER_RECOVER_TIME);
            }
        }
    }

    private void CheckFreeKey()
    {
        if (Data.bCanGetFreeKey)
        {
            return;
        }
        // Remaining time of the 24-hour wait: a key taken 20 hours ago leaves 4 hours on the
        // timer. If the wait has already passed, the key is available at once.
        long lLeftTime = Data.lFreeKeyTime + FREE_KEY_TIME - TimesMgr.GetCurrMillisecond();
        if (lLeftTime <= 0)
        {
            Data.bCanGetFreeKey = true;
            return;
        }
        TimesMgr.Instance().AddEvent(CountDownType.kKey, new TimesMgrItemInfo(lLeftTime, OnFreeKeyCountDown));
    }

    private void OnFreeKeyCountDown(TimesMgrItemInfo info, bool bFinish)
    {
        if (bFinish)
        {
            // Only the flag changes; no event is broadcast.
            Data.bCanGetFreeKey = true;
        }
    }
    #endregion

    #region 关卡 章节
    public int CurrLevelID
    {
        get { return Data.nCurrLevelID; }
        set { Data.nCurrLevelID = value; }
    }

    public int CurrSelectChapterID
    {
        get { return Data.nCurrSelectChapterID; }
        set { Data.nCurrSelectChapterID = value; }
    }

    public int NextLevelID
    {
        // This is the current id + 1, with no check that such a level exists or lies in the same
        // chapter.
        get { return Data.nCurrLevelID + 1; }
    }

    /// <summary>
    /// 已解锁的最新章节
    /// </summary>
    public int NewChapterID
    {
        get
        {
            // Starts at 1, so the answer is 1 even when no chapter is unlocked. Locked entries are
            // ignored, and so are ids above MaxChapterID when a maximum is set. Example: chapters
            // 1, 2 and 5 unlocked with MaxChapterID 4 gives 2.
            int nNewID = 1;
            foreach (KeyValuePair<string, bool> kvp in Data.dictChapter)
            {
                int nCID = int.Parse(kvp.Key);
                if (kvp.Value && nCID > nNewID && (MaxChapterID == 0 || nCID <= MaxChapterID))
                {
                    nNewID = nCID;
                }
            }
            return nNewID;
        }
    }

    /// <summary>
    /// 主线章节数
    /// </summary>
    public int MaxChapterID
    {
        // NewChapterID and IsMainLineLevel take a result of 0 to mean there is no chapter limit.
        get { return ISingleton<ChapterConfigMgr>.Instance().GetMaxMainChapterID(); }
    }

    public int MaxLevelIDByCurrCID
    {
        get { return GetMaxLevelIDByCID(Data.nCurrSelectChapterID); }
    }

    public JsonData LevelData
    {
        get { return Levels; }
    }

    public int[] TrailHeroIDArray
    {
        // Set-only; the array is cloned so later edits by the caller do not reach the save.
        set { Data.arrTrailHero = (int[])value.Clone(); }
    }

    /// <summary>
    /// 章节主线上最后一关（不算进料管关卡）
    /// </summary>
    public int GetMaxLevelIDByCID(int nCID)
    {
        // Returns 0 when the chapter has no config or only feeder levels.
        int nMaxID = 0;
        foreach (SelectLevelConfig config in GetMainLevelConfigs(nCID))
        {
            if (config.nID > nMaxID)
            {
                nMaxID = config.nID;
            }
        }
        return nMaxID;
    }

    public bool IsPassedAllLevelByCID(int nCID)
    {
        // A chapter with no main-line levels counts as passed.
        foreach (SelectLevelConfig config in GetMainLevelConfigs(nCID))
        {
            if (!GetLevelPassed(config.nID))
            {
                return false;
            }
        }
        return true;
    }

    private List<SelectLevelConfig> GetMainLevelConfigs(int nCID)
    {
        List<SelectLevelConfig> list = new List<SelectLevelConfig>();
        List<SelectLevelConfig> listConfig = ISingleton<SelectLevelConfigMgr>.Instance().GetSelectLevelConfigByCID(nCID);
        if (listConfig == null)
        {
            return list;
        }
        foreach (SelectLevelConfig config in listConfig)
        {
            // Feeder and feeder-docking levels are left out, so the maximum-id and all-passed
            // checks look only at the main line.
            if (config.eType != LevelType.kFeeder && config.eType != LevelType.kFeederDocking)
            {
                list.Add(config);
            }
        }
        return list;
    }

    /// <summary>
    /// 主线关卡通关才打开下一关：进料管关卡由选关界面打开，Boss关由SetBossLevelState打开（没有配置时都算主线）
    /// </summary>
    private bool IsMainLineLevel(int nLevelID)
    {
        int nMaxCID = MaxChapterID;
        // With no chapter config, every level counts as main line, so any win opens the next id.
        // Otherwise each chapter from 1 to MaxChapterID is scanned, and a level found in none of
        // them does not open its successor.
        if (nMaxCID == 0)
        {
            return true;
        }
        for (int nCID = 1; nCID <= nMaxCID; nCID++)
        {
            foreach (SelectLevelConfig config in GetMainLevelConfigs(nCID))
            {
                if (config.nID == nLevelID)
                {
                    return true;
                }
            }
        }
        return false;
    }

    public bool GetChapterState(int nCID)
    {
        bool bUnlock;
        // Absent ids read as locked.
        return Data.dictChapter.TryGetValue(nCID.ToString(), out bUnlock) && bUnlock;
    }

    public void SetChapterState(int nCID, bool bUnlock)
    {
        Data.dictChapter[nCID.ToString()] = bUnlock;
    }

    /// <summary>
    /// 关卡的存档，bAdd时没有就加一条（未解锁）
    /// </summary>
    private JsonData GetLevelJson(int nLevelID, bool bAdd)
    {
        string strID = nLevelID.ToString();
        // Example: GetLevelJson(7, true) with no entry adds
        // "7":{"canplay":false,"passed":false,"star":0,"score":0,"lines":false} to the store. With
        // bAdd false the store is never changed, so the read-only getters do not grow the save.
        if (!Levels.ContainsKey(strID))
        {
            if (!bAdd)
            {
                return null;
            }
            JsonData json = new JsonData();
            json["canplay"] = false;
            json["passed"] = false;
            json["star"] = 0;
            json["score"] = 0;
            json["lines"] = false;
            Levels[strID] = json;
        }
        return Levels[strID];
    }

    /// <summary>
    /// 选关界面列出的关卡都会在LevelData里有一条，以便它打开进料管关卡
    /// </summary>
    public bool GetLevelCanPlay(int nLevelID)
    {
        // Unlike the other getters, this one adds a locked entry for an unknown level.
        return (bool)GetLevelJson(nLevelID, true)["canplay"];
    }

    public bool GetLevelPassed(int nLevelID)
    {
        JsonData json = GetLevelJson(nLevelID, false);
        return json != null && (bool)json["passed"];
    }

    public int GetLevelStar(int nLevelID)
    {
        JsonData json = GetLevelJson(nLevelID, false);
        return json == null ? 0 : (int)json["star"];
    }

    public int GetBestScore(int nLevelID)
    {
        JsonData json = GetLevelJson(nLevelID, false);
        return json == null ? 0 : (int)json["score"];
    }

    public void SetBestScore(int nLevelID, int nScore)
    {
        // Writes the given score even if it is lower than the stored one.
        GetLevelJson(nLevelID, true)["score"] = nScore;
    }

    public bool GetLevelLines(int nLevelID)
    {
        JsonData json = GetLevelJson(nLevelID, false);
        return json != null && (bool)json["lines"];
    }

    public void SetLevelLines(int nLevelID)
    {
        // The flag can only be turned on.
        GetLevelJson(nLevelID, true)["lines"] = true;
    }

    /// <summary>
    /// 通关：记下通过和最好星数，主线关打开下一关；第1、2关分别送英雄1002、1003
    /// </summary>
    public void SetLevelData(int nLevelID, int nStar)
    {
        // The total is taken before the change so the star event fires only when the total really
        // moves.
        int nOldStar = Star;
        JsonData json = GetLevelJson(nLevelID, true);
        json["canplay"] = true;
        json["passed"] = true;
        // The best star count is kept. With 2 stored, a 1-star replay keeps 2 and broadcasts
        // nothing, while a 3-star replay stores 3.
        if (nStar > (int)json["star"])
        {
            json["star"] = nStar;
        }
        if (IsMainLineLevel(nLevelID))
        {
            // An entry for nLevelID + 1 is created if absent and made playable.
            GetLevelJson(nLevelID + 1, true)["canplay"] = true;
        }

        if (nLevelID == 1 || nLevelID == 2)
        {
            // 1001 + 1 = 1002 and 1001 + 2 = 1003. Replays set the same flag again, and the
            // hero-count achievements are refreshed.
            Data.dictHeroOwn[(FIRST_HERO_ID + nLevelID).ToString()] = true;
            reflashHeroAchievement();
        }

        if (Star != nOldStar)
        {
            Messenger.Broadcast(UserInfoEventType.EN_STAR_CHANGE);
        }
    }

    /// <summary>
    /// 可以玩但还没通过的关卡
    /// </summary>
    public bool IsNewestLevel(int nLevelID)
    {
        JsonData json = GetLevelJson(nLevelID, false);
        // A level with no entry is never the newest.
        return json != null && (bool)json["canplay"] && !(bool)json["passed"];
    }

    public bool IsNewestBossLevel(int nLevelID)
    {
        return IsNewestLevel(nLevelID);
    }

    /// <summary>
    /// 打开（或关上）Boss关
    /// </summary>
    public void SetBossLevelState(int nLevelID, bool bUnlock)
    {
        // Passing false locks the level again; the entry is created if absent.
        GetLevelJson(nLevelID, true)["canplay"] = bUnlock;
    }

    public bool GetKeyState(int nKeyID)
    {
        bool bGet;
        return Data.dictKey.TryGetValue(nKeyID.ToString(), out bGet) && bGet;
    }
    #endregion

    #region 英雄
    public HeroOwnInfo GetHeroOwnInfo(int nHeroID)
    {
        // Returns a new HeroOwnInfo on each call, and changing it affects nothing until
        // SetHeroOwnInfo. TryGetValue leaves nFragmentNum at 0 for a hero with no fragments.
        HeroOwnInfo info = new HeroOwnInfo();
        info.nHeroID = nHeroID;
        bool bGet;
        info.bGet = Data.dictHeroOwn.TryGetValue(nHeroID.ToString(), out bGet) && bGet;
        Data.dictHeroFragment.TryGetValue(nHeroID.ToString(), out info.nFragmentNum);
        return info;
    }

    public void SetHeroOwnInfo(int nHeroID, HeroOwnInfo info)
    {
        Data.dictHeroOwn[nHeroID.ToString()] = info.bGet;
        Data.dictHeroFragment[nHeroID.ToString()] = info.nFragmentNum;

        // 未拥有的英雄碎片够兑换时，商城亮红点
        bool bCanBuy = false;
        // Recomputed over every configured hero on each call; a hero whose nNeedFragmentNum is 0
        // never counts.
        foreach (SelectHeroConfig config in ISingleton<SelectHeroConfigMgr>.Instance().GetSelectHeroConfigDict().Values)
        {
            HeroOwnInfo hoi = GetHeroOwnInfo(config.nHeroID);
            bCanBuy |= !hoi.bGet && config.nNeedFragmentNum > 0 && hoi.nFragmentNum >= config.nNeedFragmentNum;
        }
        ISingleton<NewTipsMgr>.Instance().UpdateNewTips(NewTipsMgr.NewTipsType.newShopCanBuyHero, bCanBuy);
    }

    public int getHeroOwnCount()
    {
        int nCount = 0;
        foreach (KeyValuePair<string, bool> kvp in Data.dictHeroOwn)
        {
            if (kvp.Value)
            {
                nCount++;
            }
        }
        return nCount;
    }

    /// <summary>
    /// 拥有英雄数量的成就
    /// </summary>
    public void reflashHeroAchievement()
    {
        int nCount = getHeroOwnCount();
        // Owning 3 heroes sets 13 and 14, while owning one or none sets nothing. Entries already
        // claimed stay claimed through SetAchievementState.
        for (int i = 2; i <= nCount; i++)
        {
            SetAchievementState(HERO_ACHIEVEMENT_OFFSET + i, AchievementGetType.kCanGet);
        }
    }

    /// <summary>
    /// 一次攻击打碎物件数量的成就
    /// </summary>
    public void refreshNatureBrokenNumer()
    {
        // A BrokenNatureObj of 5 sets 23, 24 and 25; a value of 9 sets 23 through 28.
        for (int i = 2; i <= BrokenNatureObj && i <= NATURE_ACHIEVEMENT_MAX; i++)
        {
            SetAchievementState(NATURE_ACHIEVEMENT_OFFSET + i, AchievementGetType.kCanGet);
        }
    }

    /// <summary>
    /// Not part of the save; it holds only for the current run.
    /// </summary>
    public int BrokenNatureObj { get; set; }

    /// <summary>
    /// 使用中的英雄（按SelectHeroType排列），返回副本，改了要SetUsingHeroArray
    /// </summary>
    public int[] GetUsingHeroArray()
    {
        return (int[])Data.arrUsingHero.Clone();
    }

    /// <summary>
    /// The given array is copied, so the caller can keep using it.
    /// </summary>
    public void SetUsingHeroArray(int[] arrHeroID)
    {
        Data.arrUsingHero = (int[])arrHeroID.Clone();
    }

    public int[] GetTrailHeroArray()
    {
        return (int[])Data.arrTrailHero.Clone();
    }

    public bool GetUpgradeAbility(int nAbilityID)
    {
        bool bCan;
        return Data.dictUpgradeAbility.TryGetValue(nAbilityID.ToString(), out bCan) && bCan;
    }
    #endregion

    #region 道具 宝箱 礼包
    /// <summary>
    /// 返回存着的道具对象，改nNum即改存档
    /// </summary>
    public PropInfo GetPropInfo(int nPropID)
    {
        PropInfo info;
        // An unseen id gets a new PropInfo added to the store, so even a lookup makes the prop
        // appear in the next save.
        if (!_dictProp.TryGetValue(nPropID, out info))
        {
            info = new PropInfo();
            info.nPropID = nPropID;
            _dictProp.Add(nPropID, info);
        }
        return info;
    }

    public void SetPropInfo(int nPropID, PropInfo info)
    {
        info.nPropID = nPropID;
        // Replaces the stored object, so references returned earlier by GetPropInfo no longer
        // reach the save.
        _dictProp[nPropID] = info;
    }

    /// <summary>
    /// 开宝箱：宝箱的钻石，按钥匙表的概率得钥匙
    /// </summary>
    public void OpenChest(ChestType type)
    {
        // A fresh list is made each time, so a list returned earlier stays as it was. Only the
        // list is built; diamonds and keys are not added to Diamond or Key here.
        _listOpenChest = new List<GetInfo>();
        Dictionary<ChestType, ChestDetailConfig> dictDetail = ISingleton<ChestDetailConfigMgr>.Instance().GetChestDetailConfigDict();
        if (dictDetail != null && dictDetail.ContainsKey(type) && dictDetail[type].nDiamond > 0)
        {
            GetInfo info = new GetInfo();
            info.eType = GetPropType.kDiamond;
            info.nNum = dictDetail[type].nDiamond;
            _listOpenChest.Add(info);
        }
        Dictionary<int, KeyConfig> dictKey = ISingleton<KeyConfigMgr>.Instance().GetKeyConfigDict();
        if (dictKey != null)
        {
            foreach (KeyConfig config in dictKey.Values)
            {
                // Each key config draws its own Random.value in the dictionary's enumeration
                // order, and the first success ends the loop. Example: two configs at 0.5 give the
                // first 50%, the second 25% and no key 25%.
                if (Random.value < config.fProbability)
                {
                    GetInfo info = new GetInfo();
                    info.eType = GetPropType.kKey;
                    info.nNum = config.nNum;
                    _listOpenChest.Add(info);
                    break;
                }
            }
        }
    }

    public List<GetInfo> GetOpenChestThingsList(ChestType type)
    {
        return _listOpenChest;
    }

    public int GetPackageIDState(int nPackageID)
    {
        int nState;
        // Returns 0 for a package never recorded.
        return Data.dictPackage.TryGetValue(nPackageID.ToString(), out nState) ? nState : 0;
    }
    #endregion

    #region 相册 成就
    public AlbumStateInfo GetAlbumState(int nChapter, int nIndex)
    {
        int nState;
        // The key is "chapter,index", for example "3,2". A missing key leaves nState at 0, which
        // reads as locked and unread.
        Data.dictAlbum.TryGetValue(nChapter + "," + nIndex, out nState);
        AlbumStateInfo info = new AlbumStateInfo();
        info.bUnlock = (nState & ALBUM_UNLOCK) != 0;
        info.bRead = (nState & ALBUM_READ) != 0;
        return info;
    }

    public void SetAlbumState(int nChapter, int nIndex, bool bUnlock, bool bRead = false)
    {
        // The stored value is rebuilt from both flags, so each call replaces both; unlocking
        // without reading stores 1, which lights the album dot.
        Data.dictAlbum[nChapter + "," + nIndex] = (bUnlock ? ALBUM_UNLOCK : 0) | (bRead ? ALBUM_READ : 0);

        bool bNew = false;
        foreach (int nState in Data.dictAlbum.Values)
        {
            bNew |= nState == ALBUM_UNLOCK;
        }
        ISingleton<NewTipsMgr>.Instance().UpdateNewTips(NewTipsMgr.NewTipsType.newAlbum, bNew);
    }

    public AchievementGetType GetAchievementState(int nID)
    {
        int nState;
        return Data.dictAchievement.TryGetValue(nID.ToString(), out nState) ? (AchievementGetType)nState : AchievementGetType.kNoGet;
    }

    /// <summary>
    /// 已领取的成就不会再变回可领取
    /// </summary>
    public void SetAchievementState(int nID, AchievementGetType state)
    {
        // Once claimed, an achievement keeps kAlreadyGet whatever state is passed.
        if (GetAchievementState(nID) == AchievementGetType.kAlreadyGet)
        {
            return;
        }
        Data.dictAchievement[nID.ToString()] = (int)state;

        // The achievement dot stays lit while any achievement is kCanGet.
        bool bCanGet = false;
        foreach (int nState in Data.dictAchievement.Values)
        {
            bCanGet |= nState == (int)AchievementGetType.kCanGet;
        }
        ISingleton<NewTipsMgr>.Instance().UpdateNewTips(NewTipsMgr.NewTipsType.newAchievement, bCanGet);
    }
    #endregion

    #region 签到
    private long Today
    {
        get { return TimesMgr.GetCurrMillisecond() / ONE_DAY; }
    }

    /// <summary>
    /// 每天可以领下一天的登录奖励，共八天
    /// </summary>
    public bool CanSignIn()
    {
        // The first claim is open at any time; each later one needs a day number later than the
        // last claim. Example: day 3 claimed on day N makes day 4 claimable from day N + 1. After
        // 8 claims nothing more is offered.
        return Data.nSignInCount < SIGN_IN_DAYS && (Data.nSignInCount == 0 || Today > Data.lSignInDay);
    }

    public LoginRewardGetType GetSignIn(int nDay)
    {
        // Days count from 1. Only the next day can be claimed, and only when CanSignIn allows it;
        // any day beyond that cannot be taken.
        if (nDay <= Data.nSignInCount)
        {
            return LoginRewardGetType.kGot;
        }
        if (nDay == Data.nSignInCount + 1 && CanSignIn())
        {
            return LoginRewardGetType.kCanGet;
        }
        return LoginRewardGetType.kCanNotGet;
    }

    public void SetSignIn(int nDay)
    {
        // Only the next claimable day is recorded, so claims go strictly in order.
        if (GetSignIn(nDay) != LoginRewardGetType.kCanGet)
        {
            return;
        }
        Data.nSignInCount = nDay;
        Data.lSignInDay = Today;
    }
    #endregion

    #region 新手引导
    public bool GetNewbieGuideIDState(int nID)
    {
        // Held only in memory and never saved.
        return _listNewbieGuideID.Contains(nID);
    }

    public void SetNewbieGuideIDState(int nID)
    {
        if (!_listNewbieGuideID.Contains(nID))
        {
            _listNewbieGuideID.Add(nID);
        }
    }

    public void ClearNewbieGuideState()
    {
        _listNewbieGuideID.Clear();
    }

    public bool GetNewbieGuideUIStepNeedShow(int nStep)
    {
        bool bNeedShow;
        // A step with no stored value is shown; only a stored false hides it.
        return !Data.dictNewbieGuideUIStep.TryGetValue(nStep.ToString(), out bNeedShow) || bNeedShow;
    }

    public void SetNewbieGuideUIStepNeedShow(int nStep, bool bNeedShow)
    {
        Data.dictNewbieGuideUIStep[nStep.ToString()] = bNeedShow;
    }

    public bool NeedShowNewbieGuideUI
    {
        get { return Data.bNeedShowNewbieGuideUI; }
        set { Data.bNeedShowNewbieGuideUI = value; }
    }
    #endregion

    #region 其他
    public int LoginState
    {
        get { return Data.nLoginState; }
        set { Data.nLoginState = value; }
    }

    public int nFeederLevelCount
    {
        get { return Data.nFeederLevelCount; }
        set { Data.nFeederLevelCount = value; }
    }

    public int nLevelFailedTimes
    {
        get { return Data.nLevelFailedTimes; }
        set { Data.nLevelFailedTimes = value; }
    }

    public int nRechargeTotal
    {
        get { return Data.nRechargeTotal; }
        set { Data.nRechargeTotal = value; }
    }

    /// <summary>
    /// 上次存档（退出）的时间，毫秒，0为从未
    /// </summary>
    public long ExitTime
    {
        // Stays 0 until the first SaveData.
        get { return Data.lExitTime; }
    }

    public string strNickName
    {
        get { return Data.strNickName; }
        set { Data.strNickName = value; }
    }
    #endregion
}
