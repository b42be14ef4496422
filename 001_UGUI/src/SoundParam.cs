/// <summary>
/// How to play a sound: what, looping or not, at which pitch, and whether its object goes away
/// by itself once it has played.
/// </summary>
public class SoundParam
{
    #region 私有数据

    private SoundContent mContent;
    private bool mLoop;
    private bool mAutoDestroy;
    private float mPitch = 1f;

    #endregion

    #region 构造方法

    public SoundParam(SoundContent content)
    {
        mContent = content;
    }

    #endregion

    #region 公有属性

    public SoundContent pContent
    {
        get { return mContent; }
    }

    public bool pLoop
    {
        get { return mLoop; }
        set { mLoop = value; }
    }

    /// <summary>
    /// The sound is destroyed when a play that was not looping has ended; a looping sound only
    /// stops and stays until destroyed.
    /// </summary>
    public bool pAutoDestroy
    {
        get { return mAutoDestroy; }
        set { mAutoDestroy = value; }
    }

    public float pPitch
    {
        get { return mPitch; }
        set { mPitch = value; }
    }

    #endregion
}
