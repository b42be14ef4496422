using UnityEngine;

/// <summary>
/// The battle scene's main object. Unity calls it when the scene loads: Awake loads the game's
/// systems (data, text, save, pool, audio, pages, camera), and each Update drives one frame of the
/// game. The switches below are set on the scene object, as in the editor.
/// </summary>
public class MainObj : MonoBehaviour
{
    #region Instance

    public static MainObj instance;

    #endregion

    #region Inspector

    // Enemy HP is multiplied by this on every enemy's DoInit.
    public float mEnemyHPRatio = 1f;
    // While true the pause button does nothing.
    public bool mDoNotEscape = false;
    // Debug: a mission starts with no enemy rules at all.
    public bool mEmptyMissionTest = false;
    // Debug: a mission starts with the test enemy rules instead of the mission's own.
    public bool mEnemyTest = false;

    public float pEnemyHPRatio { get { return mEnemyHPRatio; } set { mEnemyHPRatio = value; } }
    public bool pDoNotEscape { get { return mDoNotEscape; } set { mDoNotEscape = value; } }
    public bool pEmptyMissionTest { get { return mEmptyMissionTest; } set { mEmptyMissionTest = value; } }
    public bool pEnemyTest { get { return mEnemyTest; } set { mEnemyTest = value; } }

    #endregion

    #region Life

    void Awake()
    {
        instance = this;

        ItemSystem.instance.DoInit();
        TextSystem.instance.DoInit();
        PlayerArchiveMgr.instance.DoInit();
        LogicGOCache.instance.DoInit();
        AudioSystem.instance.DoInit();
        UI.UIPageSystem.instance.DoInit();
        UI.UIPageSystem.instance.CreateAndGetUIPage<UIPBattleMenu>().Show();
        UI.UIPageSystem.instance.CreateAndGetUIPage<UIPContinueReady>();
        LogicTask.instance.DoInit();
        LogicAchievement.instance.DoInit();
        LogicBuySystem.instance.DoInit();
        LogicAds.instance.DoInit();
        LogicPet.instance.DoInit();
        LogicSkill.instance.DoInit();
        LogicEndless.instance.DoInit();
        CameraMgr.instance.LoadCamera();
    }

    void Update()
    {
        float deltaTime = Time.deltaTime;

        LogicGame.instance.DoUpdate(deltaTime);
        LogicEndless.instance.DoUpdate(deltaTime);
        LogicAds.instance.DoUpdate(deltaTime);
        AudioSystem.instance.DoUpdate(deltaTime);
        // Pages run on real time: the pause page and the resume countdown work while timeScale is 0.
        UI.UIPageSystem.instance.DoUpdate(Time.unscaledDeltaTime);
    }

    #endregion
}
