/*
 * Holds a text control's string and font size. The number setters are write-only and overwrite the
 * same string that pText returns, so after pTextInt = 42, pText reads "42".
 */
using UnityEngine;

namespace UGUI
{
    /// <summary>
    /// A text control. The number setters show the number as text.
    /// </summary>
    public class UIText : UIControl
    {
        [SerializeField]
        private string mText = "";
        [SerializeField]
        private int mFontSize = 14;

        public string pText
        {
            get
            {
                return mText;
            }
            set
            {
                mText = value;
            }
        }

        /// <summary>
        /// The unsigned form shows values past int's range as they are: 3000000000 prints as
        /// 3000000000.
        /// </summary>
        public uint pTextUInt
        {
            set
            {
                mText = value.ToString();
            }
        }

        public int pTextInt
        {
            set
            {
                mText = value.ToString();
            }
        }

        public int pFontSize
        {
            get
            {
                return mFontSize;
            }
            set
            {
                mFontSize = value;
            }
        }
    }
}
