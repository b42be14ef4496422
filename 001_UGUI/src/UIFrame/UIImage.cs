using UnityEngine;

namespace UGUI
{
    /// <summary>
    /// An image control: its sprite and, for filled images such as cooldown masks, the filled part
    /// (0 empty .. 1 full).
    /// </summary>
    public class UIImage : UIControl
    {
        [SerializeField]
        private Sprite mSprite;
        [SerializeField]
        private float mFillAmount = 1f;

        public Sprite pSprite
        {
            get
            {
                return mSprite;
            }
            set
            {
                mSprite = value;
            }
        }

        public float pFillAmount
        {
            get
            {
                return mFillAmount;
            }
            set
            {
                mFillAmount = Mathf.Clamp01(value);
            }
        }
    }
}
