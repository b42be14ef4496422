using System;
using System.IO;
using Xunit;

public class DataTests
{
    private readonly string mOldSavePath = Environment.GetEnvironmentVariable("BATTLE_SAVE");

    /// <summary>
    /// Loads the item config and a new player whose save is a fresh temporary file.
    /// </summary>
    private static string NewPlayer()
    {
        string path = Path.Combine(Path.GetTempPath(), "data_tests_" + Guid.NewGuid().ToString("N") + ".save");
        Environment.SetEnvironmentVariable("BATTLE_SAVE", path);
        ItemSystem.instance.DoInit();
        PlayerArchiveMgr.instance.DoInit();
        return path;
    }

    [Fact]
    public void SaveWrittenIsReadBackByTheNextLoad()
    {
        string path = NewPlayer();
        try
        {
            PlayerArchiveMgr mgr = PlayerArchiveMgr.instance;
            Assert.Equal(0, mgr.GetMissionArchive(1).pIsLock);
            Assert.NotEqual(0, mgr.GetMissionArchive(2).pIsLock);

            mgr.pPlayerArchiveInfo.pCurGunId = 30003;
            mgr.GetMissionArchive(1).pStarCnt = 3;
            mgr.GetMissionArchive(2).pIsLock = 0;
            mgr.GetTaskArchive(2).pProgress = 7;
            mgr.GetAchievementArchive(1).pIsDone = true;
            mgr.UpdateHudun(-1, false);
            mgr.UpdateCoin(25, false);
            mgr.UpdateCrystal(4, true);

            mgr.DoInit();

            PlayerArchiveInfo info = mgr.pPlayerArchiveInfo;
            Assert.Equal(25u, info.pCoin);
            Assert.Equal(4u, info.pCrystal);
            Assert.Equal(30003u, info.pCurGunId);
            Assert.True(info.pIsFirstInGame);
            Assert.Equal(PlayerArchiveMgr.START_HUDUN - 1, mgr.GetHudun());
            Assert.Equal(3, mgr.GetMissionArchive(1).pStarCnt);
            Assert.Equal(0, mgr.GetMissionArchive(2).pIsLock);
            Assert.Equal(7u, mgr.GetTaskArchive(2).pProgress);
            Assert.True(mgr.GetAchievementArchive(1).pIsDone);
        }
        finally
        {
            File.Delete(path);
            Environment.SetEnvironmentVariable("BATTLE_SAVE", mOldSavePath);
        }
    }

    [Fact]
    public void LastMissionUnlocksNothing()
    {
        string path = NewPlayer();
        try
        {
            uint lastId = 0;
            foreach (ItemInfo mission in ItemSystem.instance.pMissionCfgMgr.pDataList)
            {
                lastId = Math.Max(lastId, mission.pItemId);
            }
            PlayerArchiveMgr.instance.GetMissionArchive(lastId).pStarCnt = 3;

            MissionArchiveInfo next;
            ItemInfo nextInfo;
            Assert.False(ItemSystem.instance.pMissionCfgMgr.IfCanUnlockNextMission(lastId, out next, out nextInfo));
            Assert.Null(next);
            Assert.Null(nextInfo);
        }
        finally
        {
            Environment.SetEnvironmentVariable("BATTLE_SAVE", mOldSavePath);
        }
    }
}
