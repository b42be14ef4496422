using UnityEngine;

/// <summary>
/// Plays the background music (AudioSystem.pBGMusic): one looping source that plays a track by
/// name and can fade out to a stop.
/// </summary>
public class BGMusicPlayer
{
    #region 常量

    /// <summary>
    /// Seconds Atom_StopFade takes to bring the volume down to 0.
    /// </summary>
    private const float FADE_TIME = 1f;

    #endregion

    #region 私有数据

    private GameObject mGO;
    private AudioSource mAudioSource;
    private float mFadeTimeLeft;

    #endregion

    #region 构造方法

    public BGMusicPlayer(Transform root)
    {
        mGO = new GameObject("BGMusic");
        mGO.transform.SetParent(root);
        mAudioSource = mGO.AddComponent<AudioSource>();
        mAudioSource.playOnAwake = false;
        mAudioSource.loop = true;
    }

    #endregion

    #region 播放

    /// <summary>
    /// Plays the named track from the start at full volume, ending any fade. The player's object
    /// keeps the track's name, as a SoundObj's keeps its sound's path.
    /// </summary>
    public void Play(string name)
    {
        mGO.name = name;
        mFadeTimeLeft = 0f;
        mAudioSource.volume = 1f;
        mAudioSource.Play();
    }

    /// <summary>
    /// Fades the playing track out over FADE_TIME seconds, then stops it.
    /// </summary>
    public void Atom_StopFade()
    {
        if (mAudioSource.isPlaying)
        {
            mFadeTimeLeft = FADE_TIME;
        }
    }

    public void SetMute(bool mute)
    {
        mAudioSource.mute = mute;
    }

    #endregion

    #region 生命周期

    public void DoUpdate(float deltaTime)
    {
        if (mFadeTimeLeft <= 0f)
        {
            return;
        }
        mFadeTimeLeft -= deltaTime;
        if (mFadeTimeLeft <= 0f)
        {
            mAudioSource.Stop();
            mAudioSource.volume = 1f;
        }
        else
        {
            mAudioSource.volume = mFadeTimeLeft / FADE_TIME;
        }
    }

    #endregion
}
