/// <summary>
/// Progress of one daily task or one achievement: the value counted so far and whether its
/// target was reached.
/// </summary>
public class TaskArchiveInfo
{
    #region 私有数据

    private uint mId;

    private uint mProgress;

    private bool mIsDone;

    #endregion

    #region 属性

    public uint pId { get { return mId; } set { mId = value; } }

    public uint pProgress { get { return mProgress; } set { mProgress = value; } }

    public bool pIsDone { get { return mIsDone; } set { mIsDone = value; } }

    #endregion
}
