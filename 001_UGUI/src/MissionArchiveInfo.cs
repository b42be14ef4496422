/// <summary>
/// The player's state of one mission.
/// </summary>
public class MissionArchiveInfo
{
    #region 私有数据

    private uint mId;

    private byte mIsLock;

    private byte mStarCnt;

    #endregion

    #region 属性

    /// <summary>
    /// Mission number, equal to its item id.
    /// </summary>
    public uint pId { get { return mId; } set { mId = value; } }

    /// <summary>
    /// Nonzero while locked.
    /// </summary>
    public byte pIsLock { get { return mIsLock; } set { mIsLock = value; } }

    /// <summary>
    /// Best stars won, 0 to 3; 0 means never won.
    /// </summary>
    public byte pStarCnt { get { return mStarCnt; } set { mStarCnt = value; } }

    #endregion
}
