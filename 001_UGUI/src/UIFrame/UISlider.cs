/*
 * Keeps a bar's value inside its range: each setter, of a bound or of the value, clamps the stored
 * value again, so after any of them runs pValue lies within [pMinValue, pMaxValue].
 */
using UnityEngine;

namespace UGUI
{
    /// <summary>
    /// A slider (a bar such as HP). The value is kept inside [pMinValue, pMaxValue].
    /// </summary>
    public class UISlider : UIControl
    {
        [SerializeField]
        private float mMinValue = 0f;
        [SerializeField]
        private float mMaxValue = 1f;
        [SerializeField]
        private float mValue = 0f;

        public float pMinValue
        {
            get
            {
                return mMinValue;
            }
            set
            {
                mMinValue = value;
                mValue = Mathf.Clamp(mValue, mMinValue, mMaxValue);
            }
        }

        public float pMaxValue
        {
            get
            {
                return mMaxValue;
            }
            set
            {
                mMaxValue = value;
                // A bound drags the value with it and does not give it back: value 0.8 with max
                // set to 0.5 becomes 0.5, and max set back to 1 leaves it at 0.5.
                mValue = Mathf.Clamp(mValue, mMinValue, mMaxValue);
            }
        }

        public float pValue
        {
            get
            {
                return mValue;
            }
            set
            {
                mValue = Mathf.Clamp(value, mMinValue, mMaxValue);
            }
        }
    }
}
