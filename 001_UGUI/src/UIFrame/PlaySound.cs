using UnityEngine;

namespace UGUI
{
    /// <summary>
    /// A named sound on a UI object (a button's click sound and the like), played through the
    /// game's AudioSystem.
    /// </summary>
    public class PlaySound : MonoBehaviour
    {
        [SerializeField]
        private string mSoundName = "";
        [SerializeField]
        private string mSoundPath = "";

        /// <summary>
        /// The PlaySound named name on t's object, added (with that name) when there is none.
        /// </summary>
        public static PlaySound GetPlaySound(RectTransform t, string name)
        {
            PlaySound[] sounds = t.GetComponents<PlaySound>();
            for (int i = 0; i < sounds.Length; i++)
            {
                if (sounds[i].mSoundName == name)
                {
                    return sounds[i];
                }
            }
            PlaySound sound = t.gameObject.AddComponent<PlaySound>();
            sound.mSoundName = name;
            return sound;
        }

        public void Play()
        {
            SoundParam sp = new SoundParam(new SoundContent(mSoundPath, ESoundType.Game));
            sp.pAutoDestroy = true;
            AudioSystem.instance.pSound.PlaySound(sp);
        }
    }
}
