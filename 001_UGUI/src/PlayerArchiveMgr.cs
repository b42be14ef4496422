using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

/// <summary>
/// The player's save: holds PlayerArchiveInfo and keeps it in a plain text file, at the path in
/// the environment variable BATTLE_SAVE, else player.save in the working folder. DoInit reads the
/// file (a new player when there is none); every Update* or Save* call with save = true writes
/// the whole archive back, and so does the end of the program, so the next start reads what this
/// one wrote.
/// </summary>
public class PlayerArchiveMgr
{
    #region 单例

    private static volatile PlayerArchiveMgr mInstance = null;
    private static readonly object mSyncRoot = new System.Object();

    public static PlayerArchiveMgr instance
    {
        get
        {
            if (mInstance == null)
            {
                lock (mSyncRoot)
                {
                    if (mInstance == null)
                    {
                        mInstance = new PlayerArchiveMgr();
                    }
                }
            }
            return mInstance;
        }
    }

    #endregion

    #region 常量

    public const uint COIN_ITEM_ID = 10001;
    public const uint CRYSTAL_ITEM_ID = 10003;
    public const uint CHEST_ITEM_ID = 10004;
    public const uint GUN_FRAGMENT_ITEM_ID = 10005;
    public const uint HUDUN_ITEM_ID = 10007;
    public const uint DAZHAO_ITEM_ID = 10008;
    public const uint ENDLESSTICKET_ITEM_ID = 10009;

    /// <summary>
    /// What a new player starts with.
    /// </summary>
    public const uint START_CHARACTER_ID = 20001;
    public const uint START_GUN_ID = 30001;
    public const uint START_PET_ID = 40001;
    public const uint FIRST_MISSION_ID = 1;
    public const uint START_DIAMOND = 50;
    public const uint START_HUDUN = 3;
    public const uint START_DAZHAO = 3;
    public const uint START_ENDLESS_TICKET = 5;

    private const string SAVE_FILE = "player.save";
    private const string SAVE_ENV = "BATTLE_SAVE";
    private const string DATE_FORMAT = "yyyy-MM-ddTHH:mm:ss";

    #endregion

    #region 私有数据

    private PlayerArchiveInfo mPlayerArchiveInfo = new PlayerArchiveInfo();

    private string mSavePath;

    private bool mIsSaveOnQuit = false;

    #endregion

    #region 属性

    public PlayerArchiveInfo pPlayerArchiveInfo { get { return mPlayerArchiveInfo; } }

    public string pSavePath { get { return mSavePath; } }

    #endregion

    #region 生命周期

    /// <summary>
    /// Reads the save, or starts a new player. Needs ItemSystem loaded: every mission and skill
    /// of the config gets an archive, the first mission unlocked and the others locked.
    /// </summary>
    public void DoInit()
    {
        mSavePath = Environment.GetEnvironmentVariable(SAVE_ENV);
        if (string.IsNullOrEmpty(mSavePath))
        {
            mSavePath = Path.Combine(Directory.GetCurrentDirectory(), SAVE_FILE);
        }

        if (File.Exists(mSavePath))
        {
            mPlayerArchiveInfo = Load(mSavePath);
        }
        else
        {
            mPlayerArchiveInfo = NewPlayer();
        }

        // Values changed with save = false are written when the program ends, the way Unity
        // writes the player prefs when the application quits.
        if (!mIsSaveOnQuit)
        {
            mIsSaveOnQuit = true;
            AppDomain.CurrentDomain.ProcessExit += OnProcessExit;
        }

        foreach (ItemInfo mission in ItemSystem.instance.pMissionCfgMgr.pDataList)
        {
            if (!mPlayerArchiveInfo.pMissionDict.ContainsKey(mission.pItemId))
            {
                MissionArchiveInfo ma = new MissionArchiveInfo();
                ma.pId = mission.pItemId;
                ma.pIsLock = (byte)(mission.pItemId == FIRST_MISSION_ID ? 0 : 1);
                mPlayerArchiveInfo.pMissionDict[ma.pId] = ma;
            }
        }

        foreach (ItemInfo skill in ItemSystem.instance.pSkillCfgMgr.pDataList)
        {
            if (!mPlayerArchiveInfo.pSkillDict.ContainsKey(skill.pItemId))
            {
                SkillArchiveInfo sa = new SkillArchiveInfo();
                sa.pId = skill.pItemId;
                mPlayerArchiveInfo.pSkillDict[sa.pId] = sa;
            }
        }
    }

    #endregion

    #region 对外接口 -- 查询

    /// <summary>
    /// Null when the player does not own the item.
    /// </summary>
    public ItemArchiveInfo GetItemArchiveInfo(uint itemId)
    {
        ItemArchiveInfo info;
        mPlayerArchiveInfo.pItemDict.TryGetValue(itemId, out info);
        return info;
    }

    /// <summary>
    /// Null for a mission the config lacks.
    /// </summary>
    public MissionArchiveInfo GetMissionArchive(uint missionId)
    {
        MissionArchiveInfo info;
        mPlayerArchiveInfo.pMissionDict.TryGetValue(missionId, out info);
        return info;
    }

    public SkillArchiveInfo GetSkillArchive(uint skillId)
    {
        SkillArchiveInfo info;
        mPlayerArchiveInfo.pSkillDict.TryGetValue(skillId, out info);
        return info;
    }

    /// <summary>
    /// Today's progress of a daily task; a task not yet counted today starts at 0.
    /// </summary>
    public TaskArchiveInfo GetTaskArchive(uint taskId)
    {
        return GetOrAddProgress(mPlayerArchiveInfo.pTaskDict, taskId);
    }

    /// <summary>
    /// Progress of an achievement; one not yet counted starts at 0.
    /// </summary>
    public TaskArchiveInfo GetAchievementArchive(uint achievementId)
    {
        return GetOrAddProgress(mPlayerArchiveInfo.pAchievementDict, achievementId);
    }

    /// <summary>
    /// Stars won over all missions.
    /// </summary>
    public uint GetGotAllStarCnt()
    {
        uint cnt = 0;
        foreach (MissionArchiveInfo ma in mPlayerArchiveInfo.pMissionDict.Values)
        {
            cnt += ma.pStarCnt;
        }
        return cnt;
    }

    /// <summary>
    /// The furthest mission won, 0 when none was.
    /// </summary>
    public uint GetNearestMissionId()
    {
        uint id = 0;
        foreach (MissionArchiveInfo ma in mPlayerArchiveInfo.pMissionDict.Values)
        {
            if (ma.pStarCnt > 0 && ma.pId > id)
            {
                id = ma.pId;
            }
        }
        return id;
    }

    /// <summary>
    /// Count of a stacked item, 0 when none is owned.
    /// </summary>
    private uint GetItemCount(uint itemId)
    {
        ItemArchiveInfo info = GetItemArchiveInfo(itemId);
        return info == null ? 0 : info.pCount;
    }

    public uint GetHudun()
    {
        return GetItemCount(HUDUN_ITEM_ID);
    }

    public uint GetDazhao()
    {
        return GetItemCount(DAZHAO_ITEM_ID);
    }

    public uint GetDiamond()
    {
        return mPlayerArchiveInfo.pDiamond;
    }

    #endregion

    #region 对外接口 -- 修改

    /// <summary>
    /// Resets the daily tasks when pTiDateSnap, set by the caller to now, falls on another day
    /// than the tasks counted so far.
    /// </summary>
    public void InitTaskArchiveDict()
    {
        if (mPlayerArchiveInfo.pTaskDateSnap.Date != mPlayerArchiveInfo.pTiDateSnap.Date)
        {
            mPlayerArchiveInfo.pTaskDict.Clear();
            mPlayerArchiveInfo.pTaskDateSnap = mPlayerArchiveInfo.pTiDateSnap.Date;
        }
    }

    /// <summary>
    /// Adds delta to a stacked item's count, never below 0.
    /// </summary>
    private void UpdateItemCount(uint itemId, int delta, bool save)
    {
        ItemArchiveInfo info = GetItemArchiveInfo(itemId);
        if (info == null)
        {
            info = NewItem(mPlayerArchiveInfo, itemId);
        }
        info.pCount = Add(info.pCount, delta);
        Save(save);
    }

    public void UpdateHudun(int delta, bool save)
    {
        UpdateItemCount(HUDUN_ITEM_ID, delta, save);
    }

    public void UpdateDazhao(int delta, bool save)
    {
        UpdateItemCount(DAZHAO_ITEM_ID, delta, save);
    }

    public void UpdateEndlessTicket(int delta, bool save)
    {
        UpdateItemCount(ENDLESSTICKET_ITEM_ID, delta, save);
    }

    public void UpdateCoin(int delta, bool save)
    {
        mPlayerArchiveInfo.pCoin = Add(mPlayerArchiveInfo.pCoin, delta);
        Save(save);
    }

    public void UpdateDiamond(int delta, bool save)
    {
        mPlayerArchiveInfo.pDiamond = Add(mPlayerArchiveInfo.pDiamond, delta);
        Save(save);
    }

    public void UpdateCrystal(int delta, bool save)
    {
        mPlayerArchiveInfo.pCrystal = Add(mPlayerArchiveInfo.pCrystal, delta);
        Save(save);
    }

    public void UpdateMonsterSoul(int delta, bool save)
    {
        mPlayerArchiveInfo.pMonsterSoul = Add(mPlayerArchiveInfo.pMonsterSoul, delta);
        Save(save);
    }

    public void UpdateChest(int delta, bool save)
    {
        mPlayerArchiveInfo.pChest = Add(mPlayerArchiveInfo.pChest, delta);
        Save(save);
    }

    public void UpdateGunFragment(int delta, bool save)
    {
        mPlayerArchiveInfo.pGunFragment = Add(mPlayerArchiveInfo.pGunFragment, delta);
        Save(save);
    }

    #endregion

    #region 对外接口 -- 存档

    // Callers set the value in pPlayerArchiveInfo first; each of these writes the file when save
    // is true, else leaves it for the next save.

    public void SaveIsFirstInGame(bool save)
    {
        Save(save);
    }

    public void SaveIsFirstGunProbation(bool save)
    {
        Save(save);
    }

    public void SaveIsInPetPageEver(bool save)
    {
        Save(save);
    }

    public void SaveIsInSkillPageEver(bool save)
    {
        Save(save);
    }

    public void SaveIsInEndlessPageEver(bool save)
    {
        Save(save);
    }

    public void SaveMissionData(bool save)
    {
        Save(save);
    }

    /// <summary>
    /// Writes the whole archive: a "Name=value" line per simple property of PlayerArchiveInfo,
    /// then one line per item, mission, skill, daily task and achievement.
    /// </summary>
    public void Save()
    {
        List<string> lines = new List<string>();
        lines.Add("# Player save, read at start. Edit a value and start again.");
        lines.Add("# item=<id> count= level= gun1= gun2= gun3=  (level: character or pet; gun1 damage, gun2 interval, gun3 fire level)");
        lines.Add("# mission=<id> lock= stars=   skill=<id> lvl=   task=<id> progress= done=   achievement=<id> progress= done=");
        lines.Add("# Item ids: 10007 shields, 10008 ultimates, 10009 endless tickets; 2000x characters, 300xx guns, 4000x pets (Resources/Data/Item.txt).");

        foreach (PropertyInfo prop in typeof(PlayerArchiveInfo).GetProperties())
        {
            if (IsSimple(prop.PropertyType))
            {
                object value = prop.GetValue(mPlayerArchiveInfo);
                // The trial gun is lent for its battle only; the save keeps the player's own gun.
                if (prop.Name == "pCurGunId" && LogicGame.instance.pIfProbationGun)
                {
                    value = LogicGame.instance.pTrueGunId;
                }
                lines.Add(prop.Name.Substring(1) + "=" + ToText(value));
            }
        }

        foreach (ItemArchiveInfo ia in mPlayerArchiveInfo.pItemDict.Values)
        {
            lines.Add("item=" + ia.pItemId + " count=" + ia.pCount + " level=" + ia.pCharacterLevel
                + " gun1=" + ia.pLv_GunParam_1 + " gun2=" + ia.pLv_GunParam_2 + " gun3=" + ia.pLv_GunParam_3);
        }
        foreach (MissionArchiveInfo ma in mPlayerArchiveInfo.pMissionDict.Values)
        {
            lines.Add("mission=" + ma.pId + " lock=" + ma.pIsLock + " stars=" + ma.pStarCnt);
        }
        foreach (SkillArchiveInfo sa in mPlayerArchiveInfo.pSkillDict.Values)
        {
            lines.Add("skill=" + sa.pId + " lvl=" + sa.pLvl);
        }
        foreach (TaskArchiveInfo ta in mPlayerArchiveInfo.pTaskDict.Values)
        {
            lines.Add("task=" + ta.pId + " progress=" + ta.pProgress + " done=" + (ta.pIsDone ? 1 : 0));
        }
        foreach (TaskArchiveInfo ta in mPlayerArchiveInfo.pAchievementDict.Values)
        {
            lines.Add("achievement=" + ta.pId + " progress=" + ta.pProgress + " done=" + (ta.pIsDone ? 1 : 0));
        }

        File.WriteAllLines(mSavePath, lines);
    }

    #endregion

    #region 私有方法

    private void Save(bool save)
    {
        if (save)
        {
            Save();
        }
    }

    private void OnProcessExit(object sender, EventArgs e)
    {
        Save();
    }

    private static PlayerArchiveInfo NewPlayer()
    {
        PlayerArchiveInfo info = new PlayerArchiveInfo();
        info.pDiamond = START_DIAMOND;
        info.pCurCharacterId = START_CHARACTER_ID;
        info.pCurGunId = START_GUN_ID;
        info.pCurPetId = START_PET_ID;
        info.pIsFirstInGame = true;
        info.pIsOpenMusic = true;
        info.pMaxEndlessCnt = START_ENDLESS_TICKET;
        info.pTiDateSnap = DateTime.Now;
        info.pTaskDateSnap = DateTime.Now.Date;

        NewItem(info, START_CHARACTER_ID).pCharacterLevel = 1;
        NewItem(info, START_PET_ID).pCharacterLevel = 1;

        ItemArchiveInfo gun = NewItem(info, START_GUN_ID);
        gun.pLv_GunParam_1 = 1;
        gun.pLv_GunParam_2 = 1;
        gun.pLv_GunParam_3 = 1;

        NewItem(info, HUDUN_ITEM_ID).pCount = START_HUDUN;
        NewItem(info, DAZHAO_ITEM_ID).pCount = START_DAZHAO;
        NewItem(info, ENDLESSTICKET_ITEM_ID).pCount = START_ENDLESS_TICKET;
        return info;
    }

    private static PlayerArchiveInfo Load(string path)
    {
        PlayerArchiveInfo info = new PlayerArchiveInfo();

        foreach (string line in File.ReadAllLines(path))
        {
            string text = line.Trim();
            if (text.Length == 0 || text.StartsWith("#"))
            {
                continue;
            }

            // "key=value" pairs split by spaces; the first key tells what the line holds.
            Dictionary<string, string> pairs = new Dictionary<string, string>();
            string firstKey = null;
            foreach (string part in text.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = part.IndexOf('=');
                string key = eq < 0 ? part : part.Substring(0, eq).Trim();
                pairs[key] = eq < 0 ? "" : part.Substring(eq + 1).Trim();
                if (firstKey == null)
                {
                    firstKey = key;
                }
            }

            bool isRecord = firstKey == "item" || firstKey == "mission" || firstKey == "skill" || firstKey == "task" || firstKey == "achievement";
            uint id = isRecord ? GetUInt(pairs, firstKey) : 0;
            if (firstKey == "item")
            {
                ItemArchiveInfo ia = NewItem(info, id);
                ia.pCount = GetUInt(pairs, "count");
                ia.pCharacterLevel = GetUInt(pairs, "level");
                ia.pLv_GunParam_1 = GetUInt(pairs, "gun1");
                ia.pLv_GunParam_2 = GetUInt(pairs, "gun2");
                ia.pLv_GunParam_3 = GetUInt(pairs, "gun3");
            }
            else if (firstKey == "mission")
            {
                MissionArchiveInfo ma = new MissionArchiveInfo();
                ma.pId = id;
                ma.pIsLock = (byte)GetUInt(pairs, "lock");
                ma.pStarCnt = (byte)GetUInt(pairs, "stars");
                info.pMissionDict[id] = ma;
            }
            else if (firstKey == "skill")
            {
                SkillArchiveInfo sa = new SkillArchiveInfo();
                sa.pId = id;
                sa.pLvl = GetUInt(pairs, "lvl");
                info.pSkillDict[id] = sa;
            }
            else if (firstKey == "task" || firstKey == "achievement")
            {
                TaskArchiveInfo ta = GetOrAddProgress(firstKey == "task" ? info.pTaskDict : info.pAchievementDict, id);
                ta.pProgress = GetUInt(pairs, "progress");
                ta.pIsDone = GetUInt(pairs, "done") != 0;
            }
            else
            {
                // A simple property: the whole rest of the line is its value.
                PropertyInfo prop = typeof(PlayerArchiveInfo).GetProperty("p" + firstKey);
                if (prop != null && IsSimple(prop.PropertyType))
                {
                    prop.SetValue(info, FromText(text.Substring(text.IndexOf('=') + 1).Trim(), prop.PropertyType));
                }
            }
        }

        return info;
    }

    private static ItemArchiveInfo NewItem(PlayerArchiveInfo info, uint itemId)
    {
        ItemArchiveInfo ia = new ItemArchiveInfo();
        ia.pItemId = itemId;
        info.pItemDict[itemId] = ia;
        return ia;
    }

    private static TaskArchiveInfo GetOrAddProgress(Dictionary<uint, TaskArchiveInfo> dict, uint id)
    {
        TaskArchiveInfo info;
        if (!dict.TryGetValue(id, out info))
        {
            info = new TaskArchiveInfo();
            info.pId = id;
            dict[id] = info;
        }
        return info;
    }

    private static uint GetUInt(Dictionary<string, string> pairs, string key)
    {
        string value;
        if (pairs.TryGetValue(key, out value))
        {
            return uint.Parse(value, CultureInfo.InvariantCulture);
        }
        return 0;
    }

    private static uint Add(uint value, int delta)
    {
        long result = (long)value + delta;
        return result < 0 ? 0 : (uint)result;
    }

    private static bool IsSimple(Type type)
    {
        return type.IsPrimitive || type == typeof(DateTime);
    }

    private static string ToText(object value)
    {
        if (value is DateTime)
        {
            return ((DateTime)value).ToString(DATE_FORMAT, CultureInfo.InvariantCulture);
        }
        if (value is bool)
        {
            return (bool)value ? "true" : "false";
        }
        return Convert.ToString(value, CultureInfo.InvariantCulture);
    }

    private static object FromText(string text, Type type)
    {
        if (type == typeof(DateTime))
        {
            return DateTime.ParseExact(text, DATE_FORMAT, CultureInfo.InvariantCulture);
        }
        return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
    }

    #endregion
}
