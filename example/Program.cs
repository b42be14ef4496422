/*
 * Runs one battle without a player, from the command line. It sets the screen, creates three blank
 * objects and a MainObj, and starts either a mission or an endless map. It then steps game time by
 * 1/30 s per frame for up to 900 s. Each frame a simulated finger drags on the battle page and
 * AnswerPages answers pages that stop play, and the state is printed every 30 frames, one second
 * of game time. The result and the save are printed once the finish page shows, and the exit code
 * is 0; if no finish page shows in time, the exit code is 1.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Does the Unity host's part of a battle and nothing more: the screen, the blank scene objects,
/// MainObj, the battle the menu would pick, the frame loop, and a player's finger on the drag area.
/// Usage: mission ID | endless MAP
/// </summary>
public static class Program
{
    /// <summary>
    /// 30 steps make one second of game time, so the 900 s limit is 900 / (1/30) = 27000 frames.
    /// </summary>
    const float FrameTime = 1f / 30f;
    const float MaxSeconds = 900f;

    public static int Main(string[] args)
    {
        // With no arguments this runs mission 1; "endless 2" runs map 2. A non-numeric id makes
        // uint.Parse throw before anything starts.
        string mode = args.Length > 0 ? args[0] : "mission";
        uint id = args.Length > 1 ? uint.Parse(args[1]) : 1;

        Screen.SetResolution(1080, 1920, false);
        new GameObject("P1x");
        new GameObject("P2x");
        new GameObject("P3x");
        new GameObject("MainObj").AddComponent<MainObj>();
        Time.Step(0f);

        if (mode == "endless")
        {
            LogicEndless.instance.pSelectedMapId = id;
            LogicGame.instance.StartGame(EBattleMode.EndlessMode);
        }
        else
        {
            LogicGame.instance.pCurMissionInfo = ItemSystem.instance.GetItemInfo(id);
            LogicGame.instance.StartGame(EBattleMode.MissionMode);
        }
        Console.WriteLine("start " + mode + " " + id);

        Finger finger = new Finger();
        for (int frame = 0; frame < MaxSeconds / FrameTime; frame++)
        {
            // The finger acts before time advances, so each drag takes effect in the step that
            // follows it.
            finger.Touch();
            Time.Step(FrameTime);
            AnswerPages();

            if (frame % 30 == 0)
            {
                PrintState();
            }
            // Checked after every step; the finish page ends the run whether the battle was won or
            // lost.
            UIPFinishMission finish = UI.UIPageSystem.instance.GetUIPage<UIPFinishMission>();
            if (finish != null && finish.pVisible)
            {
                // Lets the finish page's delayed score and the pages after it come up.
                for (int i = 0; i < 240; i++)
                {
                    // 240 steps of 1/30 s are 8 s of game time. AnswerPages is not called in them,
                    // so any page that opens here stays open.
                    Time.Step(FrameTime);
                }
                PrintResult(finish);
                UIPGetNewFunction notice = UI.UIPageSystem.instance.GetUIPage<UIPGetNewFunction>();
                if (notice != null && notice.pVisible)
                {
                    Console.WriteLine("new function: " + Text(notice.transform, "TxtTitle") + " - " + Text(notice.transform, "TxtContent"));
                }
                return 0;
            }
        }
        Console.WriteLine("no finish after " + MaxSeconds + " s");
        return 1;
    }

    static void PrintState()
    {
        LogicGame game = LogicGame.instance;
        // The format's {6} is Time.time, printed first; hp shows 0 while there is no character.
        string line = string.Format("{6,5:0.0}s battle={0,5:0.0} state={1} hp={2} score={3} coin={4} enemies={5}",
            game.pGameTimeElapse, game.pUpdateState, game.pCharacter == null ? 0 : game.pCharacter.pHP,
            game.pScore, game.pCoin, game.mEnemyActiveList.Count, Time.time);
        if (game.pBattleMode == EBattleMode.EndlessMode)
        {
            line += string.Format(" wave={0} endlessScore={1}", LogicEndless.instance.pCurMonsterWave, LogicEndless.instance.pCurScore);
        }
        Console.WriteLine(line);
    }

    /// <summary>
    /// What the player does with a page that stops the battle: reads the first-game lesson and
    /// resumes, follows a skill guide, says no to gifts, and says no to a revive (closes the revive gift page, then gives
    /// up on the revive prompt).
    /// </summary>
    static void AnswerPages()
    {
        UI.GuideState guide = UI.UIGuideSystem.instance.pGuideState;
        if (guide == UI.GuideState.BattleSkillDefenseGuide || guide == UI.GuideState.BattleSkillAngryGuide)
        {
            // The skill guide waits for its skill to be used.
            Click<UIPBattleMenu>(guide == UI.GuideState.BattleSkillDefenseGuide ? "Skill1Blank" : "Skill2Blank");
        }
        else if (!Click<UIPGift>("BtnClose") && !Click<UIPFirstGameTeach>("BtnOK") && !Click<UIPMissionPause>("BtnResume"))
        {
            // Reached only when no gift, lesson or pause page was clicked, because the && chain
            // stops at the first Click that returns true. So at most one of these pages is
            // answered per frame, and a system message is answered only when its ID is 1.
            UI.UIPSysMsg msg = UI.UIPageSystem.instance.GetUIPage<UI.UIPSysMsg>();
            if (msg != null && msg.pVisible && msg.pMsgID == 1)
            {
                Click<UI.UIPSysMsg>("BtnCancel");
            }
        }
    }

    /// <summary>
    /// Returns false without clicking when the page does not exist or is hidden. Otherwise it calls
    /// the child's click handler directly, with a PointerEventData that has no event system, and
    /// returns true.
    /// </summary>
    static bool Click<T>(string button) where T : UGUI.UIPageCore
    {
        T page = UI.UIPageSystem.instance.GetUIPage<T>();
        if (page == null || !page.pVisible)
        {
            return false;
        }
        page.transform.Find(button).GetComponent<IPointerClickHandler>().OnPointerClick(new PointerEventData(null));
        return true;
    }

    static void PrintResult(UIPFinishMission finish)
    {
        PlayerArchiveInfo save = PlayerArchiveMgr.instance.pPlayerArchiveInfo;
        Transform page = finish.transform;
        int stars = 0;
        // Counts the active star images ImgStar1 to ImgStar3, giving 0 to 3.
        for (int i = 1; i <= 3; i++)
        {
            stars += page.Find("Stars/ImgStar" + i).gameObject.activeSelf ? 1 : 0;
        }
        // WIN or LOSE comes from whether ImgWin is active; the other values are the texts as the
        // page shows them.
        Console.WriteLine(string.Format("finish: {0} stars={1} unlockNext={2} score={3} coin {4} crystal {5} chest {6} fragment {7}",
            page.Find("ImgWin").gameObject.activeSelf ? "WIN" : "LOSE", stars, page.Find("ImgUnlockNext").gameObject.activeSelf,
            Text(page, "TxtScore"), Text(page, "Items/TxtCoin"), Text(page, "Items/TxtCrystal"), Text(page, "Items/TxtChest"), Text(page, "Items/TxtFragment")));
        Console.WriteLine(string.Format("save: coin={0} diamond={1} crystal={2} fragment={3} chest={4} gun={5} missionWins={6}",
            save.pCoin, save.pDiamond, save.pCrystal, save.pGunFragment, save.pChest, save.pCurGunId, save.pMissionWinAccCnt));
        if (LogicGame.instance.pBattleMode == EBattleMode.EndlessMode)
        {
            Console.WriteLine(string.Format("save: endless best score map1={0} map2={1} map3={2}, best round map1={3} map2={4} map3={5}",
                save.pMap1BestScore, save.pMap2BestScore, save.pMap3BestScore, save.pMap1BestRound, save.pMap2BestRound, save.pMap3BestRound));
        }
        // Only missions 1 to 3 are printed, and those without an archive are skipped.
        foreach (uint missionId in new uint[] { 1, 2, 3 })
        {
            MissionArchiveInfo mission = PlayerArchiveMgr.instance.GetMissionArchive(missionId);
            if (mission != null)
            {
                Console.WriteLine(string.Format("save: mission {0} lock={1} stars={2}", missionId, mission.pIsLock, mission.pStarCnt));
            }
        }
        Console.WriteLine("save file: " + PlayerArchiveMgr.instance.pSavePath);
    }

    static string Text(Transform page, string path)
    {
        return page.Find(path).GetComponent<UGUI.UIText>().pText;
    }

    /// <summary>
    /// A finger held on the drag area once the battle is on, sweeping left and right.
    /// </summary>
    class Finger
    {
        /// <summary>
        /// The press is sent once and is never released; after it, only drags are sent.
        /// </summary>
        bool mDown;

        public void Touch()
        {
            UIPBattleMenu page = UI.UIPageSystem.instance.GetUIPage<UIPBattleMenu>();
            // Acts only while the battle page is visible and pUpdateState is 3; in other frames
            // nothing is sent.
            if (page == null || !page.pVisible || LogicGame.instance.pUpdateState != 3)
            {
                return;
            }
            GameObject drag = page.transform.Find("ImgDrag").gameObject;
            // The x position sweeps from 15% to 85% of the screen width, about 162 to 918 px at
            // 1080 wide. One sweep cycle takes 2π/0.8 ≈ 7.9 s of game time, and y stays at a
            // quarter of the height.
            float x = Screen.width * (0.5f + 0.35f * Mathf.Sin(Time.time * 0.8f));
            PointerEventData data = new PointerEventData(null);
            data.position = new Vector2(x, Screen.height * 0.25f);
            if (!mDown)
            {
                drag.GetComponent<IPointerDownHandler>().OnPointerDown(data);
                mDown = true;
            }
            drag.GetComponent<IDragHandler>().OnDrag(data);
        }
    }
}
