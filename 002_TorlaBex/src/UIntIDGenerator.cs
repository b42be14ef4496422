/*
 * Hands out increasing uint IDs starting at 1, and never returns 0.
 */
using UnityEngine;

namespace TorlaBex
{
	public class UIntIDGenerator
	{
        private uint mIDSeed;

        public UIntIDGenerator()
        {
            mIDSeed = 0;
        }

        public uint New()
        {
            // After uint.MaxValue has been returned, the next ID wraps to 1, not 0.
            if (mIDSeed == uint.MaxValue)
            {
                mIDSeed = 0;
            }

            mIDSeed++;

            return mIDSeed;
        }

        public void Reset()
        {
            mIDSeed = 0;
        }
	}
}
