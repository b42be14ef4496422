/*
 * Computes MD5 digests through one hasher, created on the first ComputeHash call and kept for
 * later calls. The full System.Security.Cryptography names are needed because this class is itself
 * named MD5.
 */
using UnityEngine;
using System.Security.Cryptography;

namespace TorlaBex.Hash
{
    public static class MD5       
    {
		#region variable

        private static System.Security.Cryptography.MD5CryptoServiceProvider mMD5Hasher = null;

		#endregion



		#region function

        static MD5()
		{

        }

        public static byte[] ComputeHash(byte[] buffer)
		{
            MakeSureMD5();
            return mMD5Hasher.ComputeHash(buffer);
        }

        private static void MakeSureMD5()
        {
            if(mMD5Hasher == null)
            {
                mMD5Hasher = new System.Security.Cryptography.MD5CryptoServiceProvider();
            }
        }

        #endregion
    }
}
