/*
 * Loads the item config from plain text tables in Resources/Data, under the app's base directory.
 * DoInit first fills the id dictionary from Item.txt. The character, gun, mission, skill and pet
 * loaders then each look their rows' items up by id and attach the config of their kind. Every
 * loader depends on those items already being there, because an id missing from Item.txt gives
 * GetItemInfo a null and the load throws. Missions and skills also go into their own managers, and
 * the single shared instance is created on first access.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

/// <summary>
/// The item config: every item by id, and the configs of characters, guns, missions, skills and
/// pets, read from the plain tables in Resources/Data.
/// </summary>
public class ItemSystem
{
    #region 单例

    /// <summary>
    /// Volatile so that a thread reading mInstance outside the lock sees a fully built object once
    /// another thread has set it.
    /// </summary>
    private static volatile ItemSystem mInstance = null;
    private static readonly object mSyncRoot = new System.Object();

    public static ItemSystem instance
    {
        get
        {
            // The outer check skips the lock once the instance exists; the inner check stops two
            // threads that both passed it from each creating one.
            if (mInstance == null)
            {
                lock (mSyncRoot)
                {
                    if (mInstance == null)
                    {
                        mInstance = new ItemSystem();
                    }
                }
            }
            return mInstance;
        }
    }

    #endregion

    #region 私有数据

    /// <summary>
    /// Filled only by DoInit from Item.txt. An id repeated in the file keeps its last row.
    /// </summary>
    private Dictionary<uint, ItemInfo> mItemDict = new Dictionary<uint, ItemInfo>();

    private SkillCfgMgr mSkillCfgMgr = new SkillCfgMgr();

    private MissionCfgMgr mMissionCfgMgr = new MissionCfgMgr();

    #endregion

    #region 属性

    public SkillCfgMgr pSkillCfgMgr { get { return mSkillCfgMgr; } }

    public MissionCfgMgr pMissionCfgMgr { get { return mMissionCfgMgr; } }

    #endregion

    #region 生命周期

    /// <summary>
    /// Reads every table. Item.txt lists every item; the other tables add the config of their
    /// kind to items listed there.
    /// </summary>
    public void DoInit()
    {
        mItemDict.Clear();
        // Fresh managers rather than cleared ones, so a repeated DoInit starts empty. Code still
        // holding a manager from pSkillCfgMgr or pMissionCfgMgr keeps the old one.
        mSkillCfgMgr = new SkillCfgMgr();
        mMissionCfgMgr = new MissionCfgMgr();

        foreach (Dictionary<string, string> row in ReadTable("Item.txt"))
        {
            ItemInfo info = new ItemInfo();
            info.pItemId = ToUInt(row["ItemId"]);
            info.pIconPath = row["Icon"];
            info.pRealName = row["Name"];
            mItemDict[info.pItemId] = info;
        }

        // Order matters only in that every loader runs after Item.txt. Each loader reads its own
        // tables.
        LoadCharacter();
        LoadGun();
        LoadMission();
        LoadSkill();
        LoadPet();
    }

    #endregion

    #region 对外接口

    /// <summary>
    /// Null for an unknown id.
    /// </summary>
    public ItemInfo GetItemInfo(uint id)
    {
        ItemInfo info;
        mItemDict.TryGetValue(id, out info);
        return info;
    }

    /// <summary>
    /// Reads a table of Resources/Data: the first line that is not blank or a '#' comment names
    /// the columns, each further line is a row. Cells are split by spaces or tabs; the last column
    /// takes the rest of the line, so it may hold spaces.
    /// </summary>
    public static List<Dictionary<string, string>> ReadTable(string fileName)
    {
        List<Dictionary<string, string>> rows = new List<Dictionary<string, string>>();
        // Read straight from disk with File.ReadAllLines, which throws if the file is absent.
        string path = Path.Combine(AppContext.BaseDirectory, "Resources", "Data", fileName);
        char[] separators = new char[] { ' ', '\t' };
        string[] header = null;

        foreach (string line in File.ReadAllLines(path))
        {
            string text = line.Trim();
            if (text.Length == 0 || text.StartsWith("#"))
            {
                continue;
            }

            // RemoveEmptyEntries makes any run of spaces or tabs one separator, so a cell can
            // never be empty. "1  \t 2" gives two cells.
            string[] cells = text.Split(separators, StringSplitOptions.RemoveEmptyEntries);
            if (header == null)
            {
                header = cells;
                continue;
            }

            Dictionary<string, string> row = new Dictionary<string, string>();
            // A row shorter than the header simply lacks its last columns. The loaders index
            // columns with row["Name"], which then throws KeyNotFoundException.
            for (int i = 0; i < header.Length && i < cells.Length; ++i)
            {
                row[header[i]] = cells[i];
            }
            if (cells.Length > header.Length)
            {
                // The surplus cells are rejoined into the last column with single spaces, so tabs
                // or repeated spaces inside it collapse. With header A B C and cells x y z w, it
                // joins 2 cells from index 2: C is "z w".
                row[header[header.Length - 1]] = string.Join(" ", cells, header.Length - 1, cells.Length - header.Length + 1);
            }
            rows.Add(row);
        }

        return rows;
    }

    #endregion

    #region 私有方法

    private void LoadCharacter()
    {
        foreach (Dictionary<string, string> row in ReadTable("Character.txt"))
        {
            CharacterCfg cfg = new CharacterCfg();
            cfg.pSkillThreeName = row["SkillThreeName"];
            // The item must be in Item.txt, or this dereferences null.
            GetItemInfo(ToUInt(row["ItemId"])).pCharacterCfg = cfg;
        }

        // Rows go in level order.
        foreach (Dictionary<string, string> row in ReadTable("CharacterLevel.txt"))
        {
            CharacterLevelCfg lvl = new CharacterLevelCfg();
            lvl.pSkillTwoValue = ToFloat(row["SkillTwoValue"]);
            lvl.pSkillThreeValue = ToFloat(row["SkillThreeValue"]);
            // Needs a Character.txt row for the same item, since pCharacterCfg is otherwise null.
            // The list index follows row order, so level 1 comes first only if written first.
            GetItemInfo(ToUInt(row["ItemId"])).pCharacterCfg.pLevelList.Add(lvl);
        }
    }

    private void LoadGun()
    {
        foreach (Dictionary<string, string> row in ReadTable("Gun.txt"))
        {
            GunCfg cfg = new GunCfg();
            cfg.pMaxLv = ToUInt(row["MaxLv"]);
            cfg.pDamageParam_Init = ToFloat(row["Damage_Init"]);
            cfg.pDamageParam_Inc = ToFloat(row["Damage_Inc"]);
            cfg.pBetweenTiParam_Init = ToFloat(row["BetweenTi_Init"]);
            cfg.pBetweenTiParam_Inc = ToFloat(row["BetweenTi_Inc"]);
            cfg.pSpeed = ToFloat(row["Speed"]);
            GetItemInfo(ToUInt(row["ItemId"])).pGunCfg = cfg;
        }

        // One row per bullet of a gun, in emitter order; four stages per table.
        Dictionary<uint, List<Dictionary<string, string>>> bulletRows = new Dictionary<uint, List<Dictionary<string, string>>>();
        foreach (Dictionary<string, string> row in ReadTable("GunBullet.txt"))
        {
            uint id = ToUInt(row["ItemId"]);
            if (!bulletRows.ContainsKey(id))
            {
                bulletRows[id] = new List<Dictionary<string, string>>();
            }
            bulletRows[id].Add(row);
        }

        foreach (KeyValuePair<uint, List<Dictionary<string, string>>> pair in bulletRows)
        {
            // A gun with bullet rows needs a Gun.txt row, or pGunCfg is null here. A gun with no
            // bullet rows keeps null bullet tables.
            GunCfg cfg = GetItemInfo(pair.Key).pGunCfg;
            int cnt = pair.Value.Count;
            cfg.pBulletTypeArr = new int[cnt];
            cfg.pBulletPrefabId = new int[cnt, BulletParam.FIRE_LV_CNT];
            cfg.pBindCnt = new int[cnt, BulletParam.FIRE_LV_CNT];
            cfg.pFireDamage = new float[cnt, BulletParam.FIRE_LV_CNT];
            cfg.pBulletScale = new float[cnt, BulletParam.FIRE_LV_CNT];

            for (int i = 0; i < cnt; ++i)
            {
                Dictionary<string, string> row = pair.Value[i];
                cfg.pBulletTypeArr[i] = ToInt(row["BulletType"]);
                for (int j = 0; j < BulletParam.FIRE_LV_CNT; ++j)
                {
                    // Stage j + 1 of the file goes to column j. Prefab2 of the second bullet row
                    // lands in pBulletPrefabId[1, 1].
                    string stage = (j + 1).ToString();
                    cfg.pBulletPrefabId[i, j] = ToInt(row["Prefab" + stage]);
                    cfg.pBindCnt[i, j] = ToInt(row["Bind" + stage]);
                    cfg.pFireDamage[i, j] = ToFloat(row["Damage" + stage]);
                    cfg.pBulletScale[i, j] = ToFloat(row["Scale" + stage]);
                }
            }
        }
    }

    private void LoadMission()
    {
        foreach (Dictionary<string, string> row in ReadTable("Mission.txt"))
        {
            ItemInfo info = GetItemInfo(ToUInt(row["ItemId"]));
            MissionCfg cfg = new MissionCfg();
            cfg.pMissionShowId = ToInt(row["ShowId"]);
            cfg.pIsBoss = ToBool(row["IsBoss"]);
            cfg.pHurtParam = ToFloat(row["HurtParam"]);
            cfg.pFirstPassAwardCoin = ToUInt(row["FirstCoin"]);
            cfg.pFirstPassAwardCrystal = ToUInt(row["FirstCrystal"]);
            cfg.pFirstPassAwardFragment = ToUInt(row["FirstFragment"]);
            cfg.pCommonAwardCoin = ToUInt(row["CommonCoin"]);
            cfg.pCommonAwardCrystal = ToUInt(row["CommonCrystal"]);
            info.pMissionCfg = cfg;
            // The item goes into the mission manager in Mission.txt order, after its config is
            // set.
            mMissionCfgMgr.Add(info);
        }

        foreach (Dictionary<string, string> row in ReadTable("MissionEnemy.txt"))
        {
            MissionEnemyCfg cfg = new MissionEnemyCfg();
            cfg.mRuleId = ToInt(row["Rule"]);
            cfg.mEnemyCode = row["Enemy"];
            cfg.mLv = ToInt(row["Lv"]);
            cfg.mBehavior = ToInt(row["Behavior"]);
            cfg.mBeginPosX = ToInt(row["PosX"]);
            cfg.mBeginPosY = ToInt(row["PosY"]);
            cfg.mTurnToward = ToFloat(row["Turn"]);
            cfg.mHP = ToFloat(row["HP"]);
            cfg.mModelScale = ToFloat(row["Scale"]);
            cfg.mMoveSpeedMul = ToFloat(row["SpeedMul"]);
            cfg.mBltTiMul = ToFloat(row["BltTiMul"]);
            cfg.mIfBoss = ToBool(row["IfBoss"]);
            cfg.mIsBossRule = ToBool(row["BossRule"]);
            cfg.mMaxCnt = ToInt(row["Count"]);
            cfg.mIntervalTime = ToFloat(row["Interval"]);
            cfg.mWaitTime = ToFloat(row["Wait"]);
            cfg.mStartTime = ToFloat(row["Start"]);
            // Pre and Stop hold comma lists or "-", parsed by ToIntList.
            cfg.mPreRuleIds = ToIntList(row["Pre"]);
            cfg.mStopRuleIds = ToIntList(row["Stop"]);
            // Enemy rows are appended in file order and need the mission's Mission.txt row to
            // exist first.
            GetItemInfo(ToUInt(row["ItemId"])).pMissionCfg.pEnemyList.Add(cfg);
        }
    }

    private void LoadSkill()
    {
        foreach (Dictionary<string, string> row in ReadTable("Skill.txt"))
        {
            ItemInfo info = GetItemInfo(ToUInt(row["ItemId"]));
            SkillCfg cfg = new SkillCfg();
            cfg.pParam_init = ToDouble(row["Param_init"]);
            cfg.pParam_inc = ToDouble(row["Param_inc"]);
            info.pSkillCfg = cfg;
            mSkillCfgMgr.Add(info);
        }
    }

    private void LoadPet()
    {
        foreach (Dictionary<string, string> row in ReadTable("Pet.txt"))
        {
            PetCfg cfg = new PetCfg();
            cfg.pPrefabPath = row["PrefabPath"];
            cfg.pR_DamageParam_Init = ToDouble(row["Damage_Init"]);
            cfg.pR_DamageParam_Inc = ToDouble(row["Damage_Inc"]);
            cfg.pR_SpeedParam_Init = ToDouble(row["Speed_Init"]);
            cfg.pR_SpeedParam_Inc = ToDouble(row["Speed_Inc"]);
            cfg.pCpId = ToUInt(row["CpId"]);
            // The cell must spell an EPetBuffType member name or its number, matched
            // case-sensitively. Any other text makes Enum.Parse throw.
            cfg.pCpBuffType = (EPetBuffType)Enum.Parse(typeof(EPetBuffType), row["CpBuffType"]);
            cfg.pCpBuffParam = ToFloat(row["CpBuffParam"]);
            GetItemInfo(ToUInt(row["ItemId"])).pPetCfg = cfg;
        }
    }

    private static uint ToUInt(string s)
    {
        // The invariant culture makes numbers parse the same on every device. Under a locale with
        // a comma decimal mark, "1.5" would otherwise fail or misread.
        return uint.Parse(s, CultureInfo.InvariantCulture);
    }

    private static int ToInt(string s)
    {
        return int.Parse(s, CultureInfo.InvariantCulture);
    }

    public static float ToFloat(string s)
    {
        return float.Parse(s, CultureInfo.InvariantCulture);
    }

    private static double ToDouble(string s)
    {
        return double.Parse(s, CultureInfo.InvariantCulture);
    }

    private static bool ToBool(string s)
    {
        // Anything but the exact text "0" is true, so "false" or "-" also read as true.
        return s != "0";
    }

    /// <summary>
    /// "1,2" gives both numbers; "-" gives none.
    /// </summary>
    private static int[] ToIntList(string s)
    {
        // A "-" marks an empty list, because an empty cell cannot survive ReadTable's splitting.
        if (s == "-")
        {
            return new int[0];
        }

        // No spaces are allowed after the commas. "3, 5" would split into two cells and shift
        // every later column.
        string[] parts = s.Split(',');
        int[] list = new int[parts.Length];
        for (int i = 0; i < parts.Length; ++i)
        {
            list[i] = ToInt(parts[i]);
        }
        return list;
    }

    #endregion
}
