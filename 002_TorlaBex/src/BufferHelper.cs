/*
 * Copies bytes between arrays with Buffer.BlockCopy and returns false instead of throwing when an
 * array is null. The ranged overload also returns false when a requested range does not fit, and
 * it logs each rejection through DebugLog.
 */
using UnityEngine;
using System;

namespace TorlaBex
{
    public class BufferHelper
    {
        public static bool Copy(byte[] srcBuffer, byte[] destBuffer)
        {
            if(srcBuffer == null || destBuffer == null)
            {
                return false;
            }

            // Only the overlap of the two lengths is copied, starting at index 0. A 10-byte source
            // into a 4-byte destination fills all 4 bytes, and a 4-byte source into a 10-byte
            // destination leaves bytes 4 to 9 untouched.
            int len = Mathf.Min(srcBuffer.Length, destBuffer.Length);
            Buffer.BlockCopy(srcBuffer, 0, destBuffer, 0, len);

            return true;
        }

        public static bool Copy(byte[] srcBuffer, int srcIndex, byte[] destBuffer, int destIndex, int length)
        {
            if(srcBuffer == null || destBuffer == null)
            {
                DebugLog.Error("Buffer is null");
                return false;
            }

            if(srcIndex >= srcBuffer.Length)
            {
                DebugLog.Error("srcIndex is overflow");
                return false;
            }

            if(destIndex >= destBuffer.Length)
            {
                DebugLog.Error("destIndex is overflow");
                return false;
            }

            // Each length check compares against the space left after the start index. With a
            // 10-byte source and srcIndex 6, at most 4 bytes fit, so length 5 is rejected here.
            if(length > (srcBuffer.Length - srcIndex))
            {
                DebugLog.Error("the length is bigger than srcBuffer copy");
                return false;
            }

            if(length > (destBuffer.Length - destIndex))
            {
                DebugLog.Error("the length is bigger than destBuffer copy");
                return false;
            }

            try
            {
                Buffer.BlockCopy(srcBuffer, srcIndex, destBuffer, destIndex, length);
            }
            catch(Exception e)
            {
                DebugLog.Error(e);
            }

            return true;
        }
    }
}
