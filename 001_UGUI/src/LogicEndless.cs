using System.Collections.Generic;
using UI;
using Services;

/// <summary>
/// Endless mode: waves one after the other on the selected map until the craft dies. LogicGame
/// asks for the next wave when the field is empty; after the next-wave tip this raises the wave,
/// draws the random enemy codes and fills the rules from the map's rule set. Each wave has a time
/// limit (mTotalTime, on LogicGame.pGameTimeElapse, which restarts with the wave); kills past it
/// score a fifth. The run's score goes to the leaderboard at the end.
/// </summary>
public class LogicEndless
{
    #region 单例

    private static volatile LogicEndless mInstance = null;
    private static readonly object mSyncRoot = new System.Object();

    public static LogicEndless instance
    {
        get
        {
            if (mInstance == null)
            {
                lock (mSyncRoot)
                {
                    if (mInstance == null)
                    {
                        mInstance = new LogicEndless();
                    }
                }
            }
            return mInstance;
        }
    }

    #endregion

    #region Data

    private class EndlessMapCfg
    {
        public uint mMapId;
        public float mNormalTime;
        public float mWave5Time;
        public float mWave10Time;
        public float mMaxDps;
        public string mBoard;
    }

    private Dictionary<uint, EndlessMapCfg> mMapCfgDict = new Dictionary<uint, EndlessMapCfg>();

    private uint mSelectedMapId = 1;
    private int mCurMonsterWave = 0;
    private uint mRandomEnemy_1_Code = 1;
    private uint mRandomEnemy_2_Code = 1;
    private uint mRandomEnemy_2_1_Code = 1;
    private uint mCurScore = 0;
    private bool mIfNewScore = false;
    // Nothing runs until a run starts.
    private bool mStopUpdate = true;
    private bool mIsShowingNextTipPage = false;
    private float mNextTipTime = 0f;

    // The current wave's time limit in seconds.
    public float mTotalTime = 0f;

    public uint pSelectedMapId { get { return mSelectedMapId; } set { mSelectedMapId = value; } }
    public int pCurMonsterWave { get { return mCurMonsterWave; } set { mCurMonsterWave = value; } }
    public uint pRandomEnemy_1_Code { get { return mRandomEnemy_1_Code; } set { mRandomEnemy_1_Code = value; } }
    public uint pRandomEnemy_2_Code { get { return mRandomEnemy_2_Code; } set { mRandomEnemy_2_Code = value; } }
    public uint pRandomEnemy_2_1_Code { get { return mRandomEnemy_2_1_Code; } set { mRandomEnemy_2_1_Code = value; } }
    public uint pCurScore { get { return mCurScore; } set { mCurScore = value; } }
    public bool pIfNewScore { get { return mIfNewScore; } set { mIfNewScore = value; } }
    public bool pStopUpdate { get { return mStopUpdate; } set { mStopUpdate = value; } }
    public bool pIsShowingNextTipPage { get { return mIsShowingNextTipPage; } }

    /// <summary>
    /// True once the current wave has run past its time limit.
    /// </summary>
    public bool pIfOverTime
    {
        get { return mCurMonsterWave > 0 && LogicGame.instance.pGameTimeElapse > mTotalTime; }
    }

    #endregion

    #region Life

    public void DoInit()
    {
        mMapCfgDict.Clear();
        foreach (Dictionary<string, string> row in ItemSystem.ReadTable("Endless.txt"))
        {
            EndlessMapCfg cfg = new EndlessMapCfg();
            cfg.mMapId = uint.Parse(row["MapId"]);
            cfg.mNormalTime = ItemSystem.ToFloat(row["NormalTime"]);
            cfg.mWave5Time = ItemSystem.ToFloat(row["Wave5Time"]);
            cfg.mWave10Time = ItemSystem.ToFloat(row["Wave10Time"]);
            cfg.mMaxDps = ItemSystem.ToFloat(row["MaxDps"]);
            cfg.mBoard = row["Board"];
            mMapCfgDict[cfg.mMapId] = cfg;
        }

        mIsShowingNextTipPage = false;
        mNextTipTime = 0f;
        mStopUpdate = true;
    }

    /// <summary>
    /// Counts the next-wave tip down while the run is not paused and the craft lives; the wave
    /// starts at its end.
    /// </summary>
    public void DoUpdate(float deltaTime)
    {
        if (mStopUpdate || LogicGame.instance.pCharacter.pIsDead)
        {
            return;
        }

        if (mIsShowingNextTipPage)
        {
            mNextTipTime -= deltaTime;
            if (mNextTipTime <= 0f)
            {
                StartNextWave();
            }
        }
    }

    #endregion

    #region Waves

    public void BeginShowEndlessNextTipPage(float delay)
    {
        mIsShowingNextTipPage = true;
        mNextTipTime = delay;

        UIPageSystem.instance.pFloatTips.Show_GT("Endless.NextWave");
    }

    private void StartNextWave()
    {
        mIsShowingNextTipPage = false;

        ++mCurMonsterWave;

        // Random.Range(int, int) leaves out its upper bound: codes 1-4, 1-9 and 1-2.
        mRandomEnemy_1_Code = (uint)UnityEngine.Random.Range(1, 5);
        mRandomEnemy_2_Code = (uint)UnityEngine.Random.Range(1, 10);
        mRandomEnemy_2_1_Code = (uint)UnityEngine.Random.Range(1, 3);

        // The wave clock restarts, so the rules' times and the time limit count from the wave's
        // start; the whole run's time is kept in LogicGame.pEndlessTimeElapse.
        LogicGame.instance.pGameTimeElapse = 0f;
        mTotalTime = GetWaveTotalTime(mSelectedMapId, mCurMonsterWave);

        if (mSelectedMapId == 1)
        {
            LogicGame.instance.AddEnemyReadyForEndless_1();
        }
        else if (mSelectedMapId == 2)
        {
            LogicGame.instance.AddEnemyReadyForEndless_2();
        }
        else if (mSelectedMapId == 3)
        {
            LogicGame.instance.AddEnemyReadyForEndless_3();
        }

        UIPBattleMenu battlePage = LogicGame.instance.pBattlePage;
        if (battlePage != null)
        {
            battlePage.RefreshUIWave();
            battlePage.RefreshMonsterWaveFlag(0f, mTotalTime);
        }

        // The music faded out when the last wave was cleared.
        AudioSystem.instance.pBGMusic.Play(LogicGame.instance.pBgMusic);
    }

    private float GetWaveTotalTime(uint mapId, int wave)
    {
        EndlessMapCfg cfg = mMapCfgDict[mapId];
        if (wave % 10 == 5)
        {
            return cfg.mWave5Time;
        }
        if (wave % 10 == 0)
        {
            return cfg.mWave10Time;
        }
        return cfg.mNormalTime;
    }

    #endregion

    #region Score

    public void AddScore(uint add)
    {
        mCurScore += add;

        UIPBattleMenu battlePage = LogicGame.instance.pBattlePage;
        if (battlePage != null)
        {
            battlePage.RefreshUIScore();
        }
    }

    /// <summary>
    /// True when the run scored faster than the map's believable ceiling: score per second of
    /// play, per (1 + 0.1 * wave) since each kill pays that much more at higher waves.
    /// </summary>
    public bool IfCurDpsBetterThan()
    {
        float seconds = LogicGame.instance.pEndlessTimeElapse;
        if (seconds <= 0f)
        {
            return mCurScore > 0;
        }

        float dps = mCurScore / seconds / (1f + 0.1f * mCurMonsterWave);
        return dps > mMapCfgDict[mSelectedMapId].mMaxDps;
    }

    /// <summary>
    /// Sends the run's score to the map's leaderboard.
    /// </summary>
    public void BeginUploadScore()
    {
        LeaderboardServer.instance.SubmitScore(mMapCfgDict[mSelectedMapId].mBoard, mCurScore, null);
    }

    #endregion
}
