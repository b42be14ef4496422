using UnityEngine;

/// <summary>
/// One sound: a GameObject with an AudioSource set up from a SoundParam. Nothing is heard here;
/// the source only keeps its state. No clip is loaded, so a play that does not loop ends at the
/// next update.
/// </summary>
public class SoundObj
{
    #region 私有数据

    private SoundParam mParam;
    private GameObject mGO;
    private AudioSource mAudioSource;

    private bool mIsDestroyed;

    #endregion

    #region 构造方法

    public SoundObj(SoundParam param, Transform parent, bool mute)
    {
        mParam = param;
        mGO = new GameObject(param.pContent.pPath);
        mGO.transform.SetParent(parent);
        mAudioSource = mGO.AddComponent<AudioSource>();
        mAudioSource.playOnAwake = false;
        mAudioSource.loop = param.pLoop;
        mAudioSource.pitch = param.pPitch;
        mAudioSource.mute = mute;
    }

    #endregion

    #region 公有属性

    public SoundParam pParam
    {
        get { return mParam; }
    }

    public AudioSource pAudioSource
    {
        get { return mAudioSource; }
    }

    public bool pIsPlaying
    {
        get { return mAudioSource.isPlaying; }
    }

    public bool pIsDestroyed
    {
        get { return mIsDestroyed; }
    }

    #endregion

    #region 播放控制

    public void Play()
    {
        mAudioSource.Play();
    }

    public void Stop()
    {
        mAudioSource.Stop();
    }

    /// <summary>
    /// Stops the sound and removes its object; a second call does nothing.
    /// </summary>
    public void Destroy()
    {
        if (mIsDestroyed)
        {
            return;
        }
        mAudioSource.Stop();
        Object.Destroy(mGO);
        mIsDestroyed = true;
    }

    /// <summary>
    /// Ends a play that does not loop.
    /// </summary>
    public void DoUpdate(float deltaTime)
    {
        if (mAudioSource.isPlaying && !mAudioSource.loop)
        {
            mAudioSource.Stop();
        }
    }

    #endregion
}
