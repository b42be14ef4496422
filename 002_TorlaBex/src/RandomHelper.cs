/*
 * Supplies random integers from one shared System.Random created in the static constructor. That
 * constructor also seeds UnityEngine.Random with the seconds elapsed since the Unix epoch.
 */
using UnityEngine;
using System;

namespace TorlaBex
{
    public class RandomHelper
    {
        private static System.Random sRandom;

        static RandomHelper () 
        { 
            double time = (DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds;
            UnityEngine.Random.seed = Convert.ToInt32(time);
            sRandom = new System.Random();
        }
        
        // Return the next integer within the range minValue and maxValue.
        public static int NextInt(int minValue, int maxValue)
        {
            // maxValue is exclusive, as System.Random.Next defines it. NextInt(1, 4) gives 1, 2 or
            // 3, and equal bounds give minValue.
            return sRandom.Next(minValue, maxValue);
        }
    }
}
