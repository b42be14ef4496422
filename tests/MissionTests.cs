/*
 * Plays mission 1 from a new scene with a simulated sweeping finger, first until the update state
 * reaches 3 and then until the finish page is visible, and checks the win banner, the first star
 * and the saved progress.
 */
using Xunit;

public class MissionTests
{
    static bool Finished()
    {
        return BattleHost.Visible<UIPFinishMission>();
    }

    static bool Shown(string path)
    {
        return BattleHost.Page<UIPFinishMission>().transform.Find(path).gameObject.activeSelf;
    }

    [Fact]
    public void MissionOnePlaysFromTakeOffToAWinThatIsSaved()
    {
        BattleHost.NewScene();
        BattleHost.StartMission(1);
        System.Action finger = BattleHost.SweepingFinger();

        Assert.True(BattleHost.Run(20f, () => LogicGame.instance.pUpdateState == 3, finger));
        Assert.True(BattleHost.Run(300f, Finished, finger));
        Assert.True(LogicGame.instance.pScore > 0);
        BattleHost.Run(2f);

        Assert.True(Shown("ImgWin"));
        Assert.True(Shown("Stars/ImgStar1"));
        // DoInit reads the save back, so these checks see what the win stored rather than values
        // held in memory.
        PlayerArchiveMgr.instance.DoInit();
        Assert.True(PlayerArchiveMgr.instance.GetMissionArchive(1).pStarCnt >= 1);
        Assert.Equal(0, PlayerArchiveMgr.instance.GetMissionArchive(2).pIsLock);
        Assert.Equal(1u, PlayerArchiveMgr.instance.pPlayerArchiveInfo.pMissionWinAccCnt);
        Assert.True(PlayerArchiveMgr.instance.pPlayerArchiveInfo.pCoin > 0);
    }
}
