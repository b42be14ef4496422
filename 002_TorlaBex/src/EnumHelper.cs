/*
 * Counts an enum's values through Enum.GetValues. A T that is not an enum makes that call throw
 * ArgumentException.
 */
using UnityEngine;
using System;

namespace TorlaBex
{
	public class EnumHelper
	{
        public static int GetMenberCount<T>() where T : struct
        {
            Array arr = Enum.GetValues(typeof(T));
            
            if(arr != null)
            {
                return arr.Length;
            }

            return 0;
        }
	}
}
