using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays sound effects (AudioSystem.pSound). Every sound has its own object under the audio
/// root; one set to destroy itself goes away when a play that does not loop has ended.
/// </summary>
public class SoundPlayer
{
    #region 私有数据

    private Transform mRoot;
    private bool mMute;
    private List<SoundObj> mSoundList = new List<SoundObj>();

    #endregion

    #region 构造方法

    public SoundPlayer(Transform root)
    {
        mRoot = root;
    }

    #endregion

    #region 公有属性

    /// <summary>
    /// Sounds not yet destroyed.
    /// </summary>
    public List<SoundObj> pSoundList
    {
        get { return mSoundList; }
    }

    #endregion

    #region 播放

    /// <summary>
    /// Makes a sound without playing it; the caller plays and stops it through the handle.
    /// </summary>
    public SoundObj CreateSound(SoundParam param)
    {
        SoundObj sound = new SoundObj(param, mRoot, mMute);
        mSoundList.Add(sound);
        return sound;
    }

    /// <summary>
    /// Makes a sound and plays it at once.
    /// </summary>
    public void PlaySound(SoundParam param)
    {
        CreateSound(param).Play();
    }

    public void SetMute(bool mute)
    {
        mMute = mute;
        for (int i = 0; i < mSoundList.Count; i++)
        {
            mSoundList[i].pAudioSource.mute = mute;
        }
    }

    #endregion

    #region 生命周期

    public void DoUpdate(float deltaTime)
    {
        for (int i = mSoundList.Count - 1; i >= 0; i--)
        {
            SoundObj sound = mSoundList[i];
            bool wasPlaying = sound.pIsPlaying;
            sound.DoUpdate(deltaTime);
            if (wasPlaying && !sound.pIsPlaying && sound.pParam.pAutoDestroy && !sound.pParam.pLoop)
            {
                sound.Destroy();
            }
            if (sound.pIsDestroyed)
            {
                mSoundList.RemoveAt(i);
            }
        }
    }

    #endregion
}
