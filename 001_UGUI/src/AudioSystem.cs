using UnityEngine;

/// <summary>
/// The game's sound: effects through pSound, background music through pBGMusic, both under one
/// root object. SetBlock mutes everything (while an ad plays) or nothing.
/// </summary>
public class AudioSystem
{
    #region 单例

    private static volatile AudioSystem mInstance = null;
    private static readonly object mSyncRoot = new System.Object();

    public static AudioSystem instance
    {
        get
        {
            if (mInstance == null)
            {
                lock (mSyncRoot)
                {
                    if (mInstance == null)
                    {
                        mInstance = new AudioSystem();
                    }
                }
            }
            return mInstance;
        }
    }

    #endregion

    #region 私有数据

    private GameObject mRootGO;
    private SoundPlayer mSound;
    private BGMusicPlayer mBGMusic;
    private ESoundBlockType mBlockType = ESoundBlockType.None;

    #endregion

    #region 公有属性

    public SoundPlayer pSound
    {
        get { return mSound; }
    }

    public BGMusicPlayer pBGMusic
    {
        get { return mBGMusic; }
    }

    #endregion

    #region 生命周期

    /// <summary>
    /// Makes the audio root with the effect and music players.
    /// </summary>
    public void DoInit()
    {
        mRootGO = new GameObject("AudioSystem");
        mSound = new SoundPlayer(mRootGO.transform);
        mBGMusic = new BGMusicPlayer(mRootGO.transform);
        SetBlock(mBlockType);
    }

    /// <summary>
    /// Ends finished sounds and runs the music fade.
    /// </summary>
    public void DoUpdate(float deltaTime)
    {
        mSound.DoUpdate(deltaTime);
        mBGMusic.DoUpdate(deltaTime);
    }

    public void SetBlock(ESoundBlockType blockType)
    {
        mBlockType = blockType;
        bool mute = blockType == ESoundBlockType.All;
        mSound.SetMute(mute);
        mBGMusic.SetMute(mute);
    }

    #endregion
}
