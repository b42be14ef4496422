using UnityEngine;

namespace TorlaBex
{
	public class UIntIDGenerator
	{
        private uint mIDSuite;

        public UIntIDGenerator()
        {
            mIDSuite = 0;
        }

        /// <summary>
        /// Issues 1 up to uint.MaxValue, then wraps back to 1, so 0 is never returned.
        /// </summary>
        public uint New()
        {
            if (mIDSuite == uint.MaxValue)
            {
                mIDSuite = 0;
            }

            mIDSuite++;

            return mIDSuite;
        }

        public void Reset()
        {
            mIDSuite = 0;
        }
	}
}
