/// <summary>
/// The missions, by id: mission n has item id n.
/// </summary>
public class MissionCfgMgr : ItemCfgMgr
{
    #region 对外接口

    /// <summary>
    /// Whether the mission after curId may be unlocked: it exists and mission curId was won
    /// (has a star). next and nextInfo are the following mission's archive and item, both null
    /// when there is no following mission, in which case this is false.
    /// </summary>
    public bool IfCanUnlockNextMission(uint curId, out MissionArchiveInfo next, out ItemInfo nextInfo)
    {
        nextInfo = GetData(curId + 1);
        next = PlayerArchiveMgr.instance.GetMissionArchive(curId + 1);
        if (nextInfo == null || next == null)
        {
            nextInfo = null;
            next = null;
            return false;
        }

        MissionArchiveInfo cur = PlayerArchiveMgr.instance.GetMissionArchive(curId);
        return cur != null && cur.pStarCnt > 0;
    }

    #endregion
}
