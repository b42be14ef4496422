/*
 * Drives endless-mode runs through BattleHost and checks scoring, wave order, the HUD, the
 * archive's best score and round per map, the leaderboard, and which waves bring a boss rule.
 * Helpers kill enemies with an oversized OnHurt hit, turn down revive offers frame by frame, and
 * read HUD texts and the wave marker; EndRun plays a run out to the finish page. BoardEntries
 * submits a probe score of 0, so each call adds one entry to the board that later counts must
 * allow for. Every test opens with BattleHost.NewScene before starting a run.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

public class EndlessTests
{
    static bool Finished()
    {
        return BattleHost.Visible<UIPFinishMission>();
    }

    /// <summary>
    /// Every enemy that can be hurt takes a killing hit through its own OnHurt, as a pet shot would.
    /// </summary>
    static void KillEnemies()
    {
        // Walks a copy of the active list, so the loop is not disturbed if the list changes while
        // OnHurt runs; enemies that are dead, have no pGOInfo or that IfCanHurt refuses are
        // skipped.
        foreach (EnemyBase e in LogicGame.instance.mEnemyActiveList.ToArray())
        {
            if (!e.pIsDead && e.pGOInfo != null && e.IfCanHurt())
            {
                BulletUnit hit = new BulletUnit();
                hit.mDamage = 1e9f;
                hit.mGOInfo = e.pGOInfo;
                e.OnHurt(hit, 1);
            }
        }
    }

    /// <summary>
    /// Called once per frame while a run ends: a frame closes the gift page if it is up, otherwise
    /// cancels system message 1, so the gift goes first and the message under it on a later frame.
    /// </summary>
    static void DeclineRevives()
    {
        if (BattleHost.Visible<UIPGift>())
        {
            BattleHost.Click<UIPGift>("BtnClose");
        }
        else if (BattleHost.Visible<UI.UIPSysMsg>() && BattleHost.Page<UI.UIPSysMsg>().pMsgID == 1)
        {
            BattleHost.Click<UI.UIPSysMsg>("BtnCancel");
        }
    }

    static string HudText(string path)
    {
        return BattleHost.Page<UIPBattleMenu>().transform.Find(path).GetComponent<UGUI.UIText>().pText;
    }

    /// <summary>
    /// The anchored x of the endless progress flag's image; the wave test collects distinct values
    /// of it to see that it moves.
    /// </summary>
    static float WaveMarkerX()
    {
        return ((RectTransform)BattleHost.Page<UIPBattleMenu>().transform.Find("MEndlessFlag/ProgressRect/Image")).anchoredPosition.x;
    }

    /// <summary>
    /// How many scores the map's board holds; the probe itself (score 0, last) adds one.
    /// </summary>
    static int BoardEntries(uint mapId)
    {
        // Reads rank straight after SubmitScore, so the count is right only if the callback has
        // run by then; if it has not, rank stays 0 and the result is -1. The probe is itself an
        // entry, so a second call on the same board sees one more.
        int rank = 0;
        Services.LeaderboardServer.instance.SubmitScore("EndlessMap" + mapId, 0, delegate (string board, int r) { rank = r; });
        return rank - 1;
    }

    /// <summary>
    /// Returns {best score, best round} for map 1 or 2; every other id reads map 3's fields.
    /// </summary>
    static uint[] Best(PlayerArchiveInfo save, uint mapId)
    {
        if (mapId == 1)
        {
            return new uint[] { save.pMap1BestScore, save.pMap1BestRound };
        }
        if (mapId == 2)
        {
            return new uint[] { save.pMap2BestScore, save.pMap2BestRound };
        }
        return new uint[] { save.pMap3BestScore, save.pMap3BestRound };
    }

    /// <summary>
    /// Allows up to 300 seconds for the finish page while revives are turned down each frame,
    /// checks the craft is dead, then runs two more seconds before callers read the archive.
    /// </summary>
    static void EndRun()
    {
        Assert.True(BattleHost.Run(300f, Finished, DeclineRevives));
        Assert.True(LogicGame.instance.pCharacter.pIsDead);
        BattleHost.Run(2f);
    }

    [Theory]
    [InlineData(1u)]
    [InlineData(2u)]
    [InlineData(3u)]
    public void WavesFollowOneAnotherUntilTheCraftDiesAndTheBestIsSavedForTheMap(uint mapId)
    {
        BattleHost.NewScene();
        int entries = BoardEntries(mapId);
        BattleHost.StartEndless(mapId);
        LogicEndless endless = LogicEndless.instance;

        HashSet<float> markers = new HashSet<float>();
        uint lastScore = 0;
        int lastWave = 0;
        // Each frame kills what can be hurt and checks that neither score nor wave number ever
        // goes down; the marker's x is recorded so that more than two distinct positions by wave 3
        // show it moved.
        Assert.True(BattleHost.Run(600f, () => endless.pCurMonsterWave == 3, delegate
        {
            KillEnemies();
            Assert.True(endless.pCurScore >= lastScore && endless.pCurMonsterWave >= lastWave);
            lastScore = endless.pCurScore;
            lastWave = endless.pCurMonsterWave;
            markers.Add(WaveMarkerX());
        }));
        Assert.True(endless.pCurScore > 0);
        Assert.Equal(endless.pCurScore.ToString(), HudText("ImgEndlessScore/TxtScore"));
        Assert.Equal("3", HudText("ImgEndlessScore/ImgWave/TxtWave"));
        Assert.True(markers.Count > 2);
        Assert.True(BattleHost.Page<UIPBattleMenu>().transform.Find("MEndlessFlag").gameObject.activeInHierarchy);

        EndRun();
        uint score = endless.pCurScore;
        Assert.True(score > 0);
        Assert.True(endless.pIfNewScore);

        // The archive manager is initialised again before reading, so the best score and round are
        // read back after the run; for the played map they must be {score, 3}.
        PlayerArchiveMgr.instance.DoInit();
        PlayerArchiveInfo save = PlayerArchiveMgr.instance.pPlayerArchiveInfo;
        Assert.Equal(new uint[] { score, 3 }, Best(save, mapId));
        // mapId % 3 + 1 names another map: 1 gives 2, 2 gives 3, 3 gives 1; its bests must stay
        // {0, 0}.
        Assert.Equal(new uint[] { 0, 0 }, Best(save, mapId % 3 + 1));
        // The play counter is 1 because the scene is new and this is its only endless run.
        Assert.Equal(1u, save.pEndlessPlayAccCnt);
        // One entry for this run, one for the first probe.
        Assert.Equal(entries + 2, BoardEntries(mapId));
    }

    [Fact]
    public void ARunScoringFasterThanTheMapAllowsIsSavedButNotSentToTheLeaderboard()
    {
        BattleHost.NewScene();
        int entries = BoardEntries(1);
        BattleHost.StartEndless(1);
        Assert.True(BattleHost.Run(30f, () => LogicEndless.instance.pCurMonsterWave == 1));
        // Ten million points during the first wave must make IfCurDpsBetterThan true once the run
        // ends, while the best is still saved.
        LogicEndless.instance.AddScore(10000000);

        EndRun();
        Assert.True(LogicEndless.instance.IfCurDpsBetterThan());
        PlayerArchiveMgr.instance.DoInit();
        Assert.True(PlayerArchiveMgr.instance.pPlayerArchiveInfo.pMap1BestScore >= 10000000);
        // Only the probe from the start of the test is added; the run itself is not submitted.
        Assert.Equal(entries + 1, BoardEntries(1));
    }

    [Fact]
    public void AKillPastTheWavesTimeLimitScoresAFifth()
    {
        BattleHost.NewScene();
        BattleHost.StartEndless(1);
        List<uint> gains = new List<uint>();
        // Runs until two kills are recorded; each frame kills at most one live enemy whose pLMB is
        // 1 and then returns, so each gain comes from a single kill.
        BattleHost.Run(60f, () => gains.Count == 2, delegate
        {
            // The wave's first stream: one of L1, L2, L4, L5, each worth 128 * (1 + 0.1 * wave).
            foreach (EnemyBase e in LogicGame.instance.mEnemyActiveList.ToArray())
            {
                if (e.pLMB == 1 && !e.pIsDead && e.IfCanHurt())
                {
                    uint before = LogicEndless.instance.pCurScore;
                    BulletUnit hit = new BulletUnit();
                    hit.mDamage = 1e9f;
                    hit.mGOInfo = e.pGOInfo;
                    e.OnHurt(hit, 1);
                    gains.Add(LogicEndless.instance.pCurScore - before);
                    // The wave's clock runs past its limit before the next kill.
                    LogicGame.instance.pGameTimeElapse = LogicEndless.instance.mTotalTime + 1f;
                    return;
                }
            }
        });

        Assert.Equal(60f, LogicEndless.instance.mTotalTime);
        Assert.True(LogicEndless.instance.pIfOverTime);
        // At wave 1, 128 * (1 + 0.1) = 140.8, kept as 140; once the clock is past mTotalTime (60
        // here), the next kill gives 28, a fifth of 140.
        Assert.Equal(new List<uint> { 140, 28 }, gains);
    }

    static List<EnemyReadyRule> Rules()
    {
        // Reads LogicGame's private rule list by reflection; GetValue hands back the list object
        // itself, so it shows the rules of the wave now running.
        FieldInfo f = typeof(LogicGame).GetField("mEnemyReadyRuleList", BindingFlags.NonPublic | BindingFlags.Instance);
        return (List<EnemyReadyRule>)f.GetValue(LogicGame.instance);
    }

    [Theory]
    [InlineData(1u, 4)]
    [InlineData(1u, 5)]
    [InlineData(1u, 10)]
    [InlineData(2u, 15)]
    [InlineData(2u, 20)]
    [InlineData(3u, 25)]
    [InlineData(3u, 30)]
    public void WavesFiveAndTenOfEachCycleBringTheirBossRule(uint mapId, int wave)
    {
        BattleHost.NewScene();
        BattleHost.StartEndless(mapId);
        LogicEndless endless = LogicEndless.instance;
        // The tip before the first wave; the wave it starts is set as the one after a cleared wave - 1.
        Assert.True(BattleHost.Run(15f, () => endless.pIsShowingNextTipPage));
        endless.pCurMonsterWave = wave - 1;
        Assert.True(BattleHost.Run(5f, () => endless.pCurMonsterWave == wave));

        List<EnemyReadyRule> bossRules = Rules().FindAll(r => r.mIsBoss);
        // Waves not divisible by 5 (4 in these cases) must still have rules, but none marked as
        // boss.
        if (wave % 5 != 0)
        {
            Assert.Empty(bossRules);
            Assert.NotEmpty(Rules());
            return;
        }
        // On waves 5 and 10 of a cycle there is exactly one boss rule, with mMaxCnt 1.
        EnemyReadyRule rule = Assert.Single(bossRules);
        Assert.Equal(1, rule.mMaxCnt);
        // Wave 5 of the cycle: the little boss; wave 10: the boss the drawn boss code names.
        Type boss = wave % 10 == 5 ? typeof(EnemyLittleBoss) : endless.pRandomEnemy_2_1_Code == 1 ? typeof(EnemyBoss1) : typeof(EnemyBossCactus);
        Assert.IsType(boss, rule.mEnemy);
        // The wave's time limit is 90 seconds for the little boss and 120 for the other bosses.
        Assert.Equal(wave % 10 == 5 ? 90f : 120f, endless.mTotalTime);
    }
}
