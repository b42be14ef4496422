using System;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The Unity host's part for tests: the scene objects, a fresh MainObj over a fresh save file,
/// the frame step, and touches and clicks sent to page objects the way the event system would.
/// </summary>
public static class BattleHost
{
    public const float FrameTime = 1f / 30f;

    static bool sPlanes;
    static string sSavePath;
    static bool sDeleteAtExit;

    /// <summary>
    /// Tears down the last battle and scene object and deletes its save file, points the save at a
    /// new file and loads the scene again. setup may edit the new player's save before the battle starts.
    /// </summary>
    public static PlayerArchiveInfo NewScene(Action<PlayerArchiveInfo> setup = null)
    {
        if (MainObj.instance != null)
        {
            // The last battle ends, what it left pending runs out, then every page left open is closed.
            if (LogicGame.instance.pCharacter != null)
            {
                LogicGame.instance.DoDestroy(false);
            }
            Run(15f, () => !UI.UIPageSystem.instance.pBlockOP.pIsBlocking);
            UnityEngine.Object.Destroy(MainObj.instance.gameObject);
            // The player reads every new-function notice; they queue behind the one shown.
            for (int i = 0; i < 10 && Visible<UIPGetNewFunction>(); i++)
            {
                Click<UIPGetNewFunction>("BtnOK");
            }
            foreach (UGUI.UIPageCore page in UGUI.UISystem.Get2DCameraPageRoot().GetComponentsInChildren<UGUI.UIPageCore>())
            {
                page.Hide();
            }
            File.Delete(sSavePath);
        }
        Time.timeScale = 1f;
        // Every test plays the same rolls.
        UnityEngine.Random.InitState(20261214);
        Screen.SetResolution(1080, 1920, false);
        if (!sPlanes)
        {
            new GameObject("P1x");
            new GameObject("P2x");
            new GameObject("P3x");
            sPlanes = true;
        }
        sSavePath = Path.Combine(Path.GetTempPath(), "battle-test-" + Guid.NewGuid().ToString("N") + ".save");
        Environment.SetEnvironmentVariable("BATTLE_SAVE", sSavePath);
        new GameObject("MainObj").AddComponent<MainObj>();
        if (!sDeleteAtExit)
        {
            // Runs after the save the program writes when it ends, which the first MainObj set up.
            sDeleteAtExit = true;
            AppDomain.CurrentDomain.ProcessExit += delegate { File.Delete(sSavePath); };
        }
        PlayerArchiveInfo save = PlayerArchiveMgr.instance.pPlayerArchiveInfo;
        // The first-game lesson and guides are their own job; other tests start past them.
        save.pIsFirstInGame = false;
        if (setup != null)
        {
            setup(save);
        }
        Time.Step(0f);
        return save;
    }

    public static void StartMission(uint missionId)
    {
        LogicGame.instance.pCurMissionInfo = ItemSystem.instance.GetItemInfo(missionId);
        LogicGame.instance.StartGame(EBattleMode.MissionMode);
    }

    public static void StartEndless(uint mapId)
    {
        LogicEndless.instance.pSelectedMapId = mapId;
        LogicGame.instance.StartGame(EBattleMode.EndlessMode);
    }

    /// <summary>
    /// Steps frames until until() is true or the seconds of frames have run; true when until() was met.
    /// </summary>
    public static bool Run(float seconds, Func<bool> until = null, Action eachFrame = null)
    {
        for (int i = 0; i < seconds / FrameTime; i++)
        {
            if (eachFrame != null)
            {
                eachFrame();
            }
            Time.Step(FrameTime);
            if (until != null && until())
            {
                return true;
            }
        }
        return until == null;
    }

    /// <summary>
    /// An enemy put in play the way LogicGame brings in a queued one.
    /// </summary>
    public static EnemyBase Spawn(EnemyBase e)
    {
        LogicGame.instance.mEnemyActiveList.Add(e);
        e.DoInit();
        return e;
    }

    public static T Page<T>() where T : UGUI.UIPageCore
    {
        return UI.UIPageSystem.instance.GetUIPage<T>();
    }

    public static bool Visible<T>() where T : UGUI.UIPageCore
    {
        T page = Page<T>();
        return page != null && page.pVisible;
    }

    public static void Click<T>(string path) where T : UGUI.UIPageCore
    {
        Page<T>().transform.Find(path).GetComponent<IPointerClickHandler>().OnPointerClick(new PointerEventData(null));
    }

    /// <summary>
    /// A finger on the battle page's drag area at a screen point (pixels): down, then dragged there.
    /// </summary>
    public static void Touch(Vector2 screenPos, bool down)
    {
        GameObject drag = Page<UIPBattleMenu>().transform.Find("ImgDrag").gameObject;
        PointerEventData data = new PointerEventData(null);
        data.position = screenPos;
        if (down)
        {
            drag.GetComponent<IPointerDownHandler>().OnPointerDown(data);
        }
        drag.GetComponent<IDragHandler>().OnDrag(data);
    }

    /// <summary>
    /// A finger that goes down once combat is on and sweeps left and right, so the craft fires.
    /// </summary>
    public static Action SweepingFinger()
    {
        bool down = false;
        return delegate
        {
            if (LogicGame.instance.pUpdateState != 3 || !Visible<UIPBattleMenu>())
            {
                return;
            }
            float x = Screen.width * (0.5f + 0.35f * Mathf.Sin(Time.time * 0.8f));
            Touch(new Vector2(x, Screen.height * 0.25f), !down);
            down = true;
        };
    }
}
