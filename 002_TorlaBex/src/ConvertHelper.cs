/*
 * Converts configuration-style text into numbers, arrays, vectors, quaternions, colors and enums,
 * and turns values back into text. A single-value parser returns the caller's default for null or
 * empty text, and when conversion throws it logs through DebugLog and returns the default too. The
 * numeric and bool array parsers split on the given separator and run the matching single-value
 * parser on each field, so one bad field becomes the default without affecting the others. Vector3
 * and Quaternion text uses the invariant culture in both directions, while Vector2, Color, float
 * and double text follows the current culture.
 */
using UnityEngine;
using System;
using System.Globalization;

namespace TorlaBex
{
	public class ConvertHelper
	{
        /// <summary>
        /// Writers join fields with SEP_STR, and the Vector, Quaternion and Color parsers split on
        /// SEP_CHAR. Both must stay the same character for written text to read back.
        /// </summary>
        private const string SEP_STR = ",";

        private static readonly char[] SEP_CHAR = new char[]{ ',' };

        //金钱格式化字符串
        private const string MONEY_FORMAT_STR = "#,##0;-#,##0;0";

        //时间格式化字符串
        private const string TIME_FORMAT_STR = "{0:D2}:{1:D2}.{2:D2}"; 

        /// <summary>
        /// Null or empty text returns defaultValue without logging. A failed conversion logs two
        /// lines, the exception message and the offending text.
        /// </summary>
        public static int StringToInt(string tempString,int defaultValue)
        {
            if(string.IsNullOrEmpty(tempString))
            {
                return defaultValue;
            }

            int ret;

            try
            {
                int fromBase = 10;
                // Only a lowercase "0x" prefix switches to base 16, and Convert.ToInt32 with base
                // 16 accepts that prefix. "0x1F" gives 31, and "0xFFFFFFFF" gives -1 because
                // base-16 text is read as a 32-bit two's-complement pattern. "0X1F" stays in base
                // 10 and fails.
                if(tempString.TrimStart().StartsWith("0x"))
                {
                    fromBase = 16;
                }
                // Base-10 conversion rejects decimals and exponents, so "12.5" or "1e3" throws and
                // the default is returned.
                ret = System.Convert.ToInt32(tempString, fromBase);
            }
            catch(Exception e)
            {
                DebugLog.Error(e.Message);
                DebugLog.Error("Can not convert string:" + tempString + " to int.");
                ret = defaultValue;
            }

            return ret;
        }

        public static int [] StringToIntArray(string tempString,int defaultValue,char separator)
        {
            int [] intArray = null;

            if(!string.IsNullOrEmpty(tempString))
            {
                string[] strArray = tempString.Split(separator);

                if(strArray.Length > 0)
                {
                    intArray = new int[strArray.Length];

                    for(int i = 0; i < intArray.Length; i++)
                    {
                        // Each field is parsed on its own. With default 0 and separator ',',
                        // "1,x,,0x10" gives [1, 0, 0, 16]: "x" logs an error, and the empty field
                        // takes the default silently. Null or empty input returns null, not an
                        // empty array.
                        intArray[i] = StringToInt(strArray[i],defaultValue);
                    }
                }
            }

            return intArray;
        }

        // string convert to uint
        public static uint StringToUInt(string tempString,uint defaultValue)
        {
            if(string.IsNullOrEmpty(tempString))
            {
                return defaultValue;
            }

            uint ret;

            try
            {
                int fromBase = 10;
                if(tempString.TrimStart().StartsWith("0x"))
                {
                    fromBase = 16;
                }
                ret = System.Convert.ToUInt32(tempString, fromBase);
            }
            catch(Exception e)
            {
                DebugLog.Error(e.Message);
                ret = defaultValue;
            }

            return ret;
        }

        /// <summary>
        /// Splits like StringToIntArray and sends each field through StringToUInt.
        /// </summary>
        public static uint [] StringToUIntArray(string tempString,uint defaultValue,char separator)
        {
            uint [] uintArray = null;

            if(!string.IsNullOrEmpty(tempString))
            {
                string[] strArray = tempString.Split(separator);

                if(strArray.Length > 0)
                {
                    uintArray = new uint[strArray.Length];

                    for(int i = 0; i < uintArray.Length; i++)
                    {
                        uintArray[i] = StringToUInt(strArray[i],defaultValue);
                    }
                }
            }

            return uintArray;
        }

        // string convert to long
        public static long StringToInt64(string tempString,long defaultValue)
        {
            if(string.IsNullOrEmpty(tempString))
            {
                return defaultValue;
            }

            long ret;

            try
            {
                int fromBase = 10;
                if(tempString.TrimStart().StartsWith("0x"))
                {
                    fromBase = 16;
                }
                ret = System.Convert.ToInt64(tempString, fromBase);
            }
            catch(Exception e)
            {
                DebugLog.Error(e.Message);
                ret = defaultValue;
            }

            return ret;
        }

        public static long [] StringToInt64Array(string tempString,long defaultValue,char separator)
        {
            long [] int64Array = null;

            if(!string.IsNullOrEmpty(tempString))
            {
                string[] strArray = tempString.Split(separator);

                if(strArray.Length > 0)
                {
                    int64Array = new long[strArray.Length];

                    for(int i = 0; i < int64Array.Length; i++)
                    {
                        int64Array[i] = StringToInt64(strArray[i],defaultValue);
                    }
                }
            }

            return int64Array;
        }

        public static float StringToFloat(string tempString,float defaultValue)
        {
            if(string.IsNullOrEmpty(tempString))
            {
                return defaultValue;
            }

            try
            {
                // Reads with the current culture. "1.5" is 1.5 where '.' is the decimal mark, but
                // where ',' is the decimal mark it may fail or give another number.
                return System.Convert.ToSingle(tempString);
            }
            catch(Exception e)
            {
                DebugLog.Error(e.Message);
                return defaultValue;
            }
        }

        public static float [] StringToFloatArray(string tempString,float defaultValue,char separator)
        {
            float [] floatArray = null;

            if(!string.IsNullOrEmpty(tempString))
            {
                string[] strArray = tempString.Split(separator);

                if(strArray.Length > 0)
                {
                    floatArray = new float [strArray.Length];

                    for(int i = 0; i < floatArray.Length; i++)
                    {
                        floatArray[i] = StringToFloat(strArray[i],defaultValue);
                    }
                }
            }

            return floatArray;
        }

        /// <summary>
        /// Follows the same current-culture rule as StringToFloat, at double precision.
        /// </summary>
        public static double StringToDouble(string tempString,double defaultValue)
        {
            if(string.IsNullOrEmpty(tempString))
            {
                return defaultValue;
            }

            try
            {
                return System.Convert.ToDouble(tempString);
            }
            catch(Exception e)
            {
                DebugLog.Error(e.Message);
                return defaultValue;
            }
        }

        public static double [] StringToDoubleArray(string tempString,double defaultValue,char separator)
        {
            double [] doubleArray = null;

            if(!string.IsNullOrEmpty(tempString))
            {
                string[] strArray = tempString.Split(separator);

                if(strArray.Length > 0)
                {
                    doubleArray = new double [strArray.Length];

                    for(int i = 0; i < doubleArray.Length; i++)
                    {
                        doubleArray[i] = StringToDouble(strArray[i],defaultValue);
                    }
                }
            }

            return doubleArray;
        }

        /// <summary>
        /// Replaces only null or empty text with the default. Any other text, including whitespace,
        /// comes back unchanged.
        /// </summary>
        public static string StringToString(string tempString,string defaultValue)
        {
            if(string.IsNullOrEmpty(tempString))
            {
                return defaultValue;
            }

            return tempString;
        }

        public static string [] StringToStringArray(string tempString,string defaultValue,char separator)
        {
            string [] stringArray = null;

            if(!string.IsNullOrEmpty(tempString))
            {
                string[] strArray = tempString.Split(separator);

                if(strArray.Length > 0)
                {
                    // The split fields are returned as they are, without trimming, so "a, b,,c"
                    // gives ["a", " b", "", "c"]. Null or empty input returns null.
                    stringArray = strArray;
                }
            }

             return stringArray;
        }

        // bool
        public static bool StringToBool(string tempString,bool defaultValue)
        {
            if(string.IsNullOrEmpty(tempString))
            {
                return defaultValue;
            }

            try
            {
                // Convert.ToBoolean accepts only "True" or "False" in any letter case, with
                // surrounding spaces. "1" or "yes" logs and returns the default.
                return System.Convert.ToBoolean(tempString);
            }
            catch(Exception e)
            {
                DebugLog.Error(e.Message);
                return defaultValue;
            }
        }

        public static bool [] StringToBoolArray(string tempString,bool defaultValue,char separator)
        {
            bool [] boolArray = null;

            if(!string.IsNullOrEmpty(tempString))
            {
                string[] strArray = tempString.Split(separator);

                if(strArray.Length > 0)
                {
                    boolArray = new bool[strArray.Length];

                    for(int i = 0; i < boolArray.Length; i++)
                    {
                        boolArray[i] = StringToBool(strArray[i],defaultValue);
                    }
                }
            }

            return boolArray;
        }

        /// <summary>
        /// Needs exactly three comma-separated numbers with '.' decimal points, e.g. "1,2.5,3", in
        /// any culture. A wrong count returns defaultValue without logging. A bad number logs and
        /// returns defaultValue.
        /// </summary>
        public static Vector3 StringToVector3(string tempString,Vector3 defaultValue)
        {
            if(string.IsNullOrEmpty(tempString))
            {
                return defaultValue;
            }

            Vector3 vec = Vector3.zero;

            try
            {
                string[] strArray = tempString.Split(SEP_CHAR);

                if(strArray.Length != 3)
                {
                    return defaultValue;
                }

                vec.x = System.Convert.ToSingle(strArray[0], CultureInfo.InvariantCulture);
                vec.y = System.Convert.ToSingle(strArray[1], CultureInfo.InvariantCulture);
                vec.z = System.Convert.ToSingle(strArray[2], CultureInfo.InvariantCulture);
            }
            catch(Exception e)
            {
                DebugLog.Error(e.Message);
                // Any failure replaces the whole vector, so "1,x,3" gives defaultValue, not (1, 0,
                // 3).
                vec = defaultValue;
            }

            return vec;
        }

        /// <summary>
        /// Four components in x,y,z,w order, read like StringToVector3's. They are stored as given,
        /// without normalizing.
        /// </summary>
        public static Quaternion StringToQuaternion(string tempString,Quaternion defaultValue)
        {
            if(string.IsNullOrEmpty(tempString))
            {
                return defaultValue;
            }

            Quaternion quar = Quaternion.identity;

            try
            {
                string[] strArray = tempString.Split(SEP_CHAR);

                if(strArray.Length != 4)
                {
                    return defaultValue;
                }

                quar.x = System.Convert.ToSingle(strArray[0], CultureInfo.InvariantCulture);
                quar.y = System.Convert.ToSingle(strArray[1], CultureInfo.InvariantCulture);
                quar.z = System.Convert.ToSingle(strArray[2], CultureInfo.InvariantCulture);
                quar.w = System.Convert.ToSingle(strArray[3], CultureInfo.InvariantCulture);
            }
            catch(Exception e)
            {
                DebugLog.Error(e.Message);
                quar = defaultValue;
            }

            return quar;
        }

        /// <summary>
        /// Needs exactly two comma-separated numbers, read in the current culture. A wrong count or a
        /// bad number gives defaultValue, as in StringToVector3.
        /// </summary>
        public static Vector2 StringToVector2(string tempString,Vector2 defaultValue)
        {
            if(string.IsNullOrEmpty(tempString))
            {
                return defaultValue;
            }

            Vector2 vec = Vector2.zero;

            try
            {
                string[] strArray = tempString.Split(SEP_CHAR);

                if(strArray.Length != 2)
                {
                    return defaultValue;
                }

                vec.x = System.Convert.ToSingle(strArray[0]);
                vec.y = System.Convert.ToSingle(strArray[1]);
            }
            catch(Exception e)
            {
                DebugLog.Error(e.Message);
                vec = defaultValue;
            }

            return vec;
        }

        public static Color StringToColor(string tempString,Color defaultValue)
        {
            if(string.IsNullOrEmpty(tempString))
            {
                return defaultValue;
            }

            Color color = Color.black;

            try
            {
                string[] strArray = tempString.Split(SEP_CHAR);

                // One to four fields fill r, g, b, a in that order through the Color indexer, and
                // fields not given keep Color.black's values. "0.5,0.2" gives (0.5, 0.2, 0, 1).
                // Values are not clamped.
                if(strArray.Length > 0 && strArray.Length <= 4)
                {
                    for(int i = 0; i < strArray.Length; i++)
                    {
                        color[i] = System.Convert.ToSingle(strArray[i]);
                    }
                }
                else
                {
                    return defaultValue;
                }
            }
            catch(Exception e)
            {
                DebugLog.Error(e.Message);
                color = defaultValue;
            }

            return color;
        }

        //以byte整数格式或者16进制字符串解析
        public static Color StringToColorByteOrHex(string tempString, Color defaultValue)
        {
            // Null or empty text goes to StringToColorByte, which returns defaultValue for it.
            if (!string.IsNullOrEmpty(tempString) && tempString.StartsWith("#"))
            {
                return StringToColorHex(tempString, defaultValue);
            }
            else
            {
                return StringToColorByte(tempString, defaultValue);
            }
        }

        //以byte整数格式解析
        public static Color StringToColorByte(string tempString,Color defaultValue)
        {
            if(string.IsNullOrEmpty(tempString))
            {
                return defaultValue;
            }

            Color color = Color.black;

            try
            {
                string[] strArray = tempString.Split(SEP_CHAR);

                if(strArray.Length > 0 && strArray.Length <= 4)
                {
                    byte val = 0;

                    for(int i = 0; i < strArray.Length; i++)
                    {
                        val = System.Convert.ToByte(strArray[i]);
                        // Each field must be a whole number from 0 to 255 and is divided by 255.
                        // "255,128,0" gives about (1, 0.502, 0, 1), with alpha left at 1. A value
                        // of 256, a negative number or a decimal throws and gives defaultValue.
                        color[i] = val / 255.0f;
                    }
                }
                else
                {
                    return defaultValue;
                }
            }
            catch(Exception e)
            {
                DebugLog.Error(e.Message);
                color = defaultValue;
            }

            return color;
        }

        //以16进制字符串方式解析
        public static Color StringToColorHex(string tempString,Color defaultValue)
        {
            if(string.IsNullOrEmpty(tempString))
            {
                return defaultValue;
            }

            Color color = Color.black;

            try
            {
                if (tempString[0] != '#')
                {
                    return defaultValue;
                }

                string strTep;
                int pos;
                int nextPos;
                byte val = 0;

                for (int i = 0; i < 3; i++)
                {
                    strTep = string.Empty;
                    // Characters 1-2, 3-4 and 5-6 after the '#' become red, green and blue, so
                    // "#FF8000" gives about (1, 0.502, 0, 1). A short string stops early, and a
                    // lone final digit is read by itself. "#FF8" gives red 1, green 8/255 and blue
                    // 0, and "#" alone gives black. A non-hex character throws and gives
                    // defaultValue.
                    pos = 2 * i + 1;
                    nextPos = pos + 1;

                    if (pos >= tempString.Length)
                        break;

                    strTep += tempString[pos];

                    if (nextPos < tempString.Length)
                        strTep += tempString[nextPos];

                    val = System.Convert.ToByte(strTep, 16);

                    color[i] = val / 255.0f;
                }

                // Characters 7-8, when present, give alpha, so "#FF800080" has alpha 128/255.
                // Without them alpha stays 1 from Color.black. Characters after index 8 are never
                // read.
                if (tempString.Length > 7)
                {
                    strTep = string.Empty;
                    strTep += tempString[7];

                    if (8 < tempString.Length)
                        strTep += tempString[8];

                    val = System.Convert.ToByte(strTep, 16);
                    color[3] = val / 255.0f;
                }

            }
            catch(Exception e)
            {
                DebugLog.Error(e.Message);
                color = defaultValue;
            }

            return color;
        }

        public static T StringToEnum<T>(string name,T defaultValue)
        {
            if(string.IsNullOrEmpty(name))
            {
                return defaultValue;
            }

            T ret = defaultValue;	

            try
            {
                // Enum.Parse is case-sensitive here. It also accepts a number such as "2" and
                // returns that value even when no member has it. A T that is not an enum throws
                // inside the try, logs, and gives the default.
                ret = (T)Enum.Parse(typeof(T),name);
            }
            catch(Exception e)
            {
                DebugLog.Error(e);
                ret = defaultValue;
            }

            return ret;
        }

        public static string IntToString(int val)
        {
            return IntToString(val,string.Empty);
        }

        /// <summary>
        /// defaultValue is returned only if the conversion throws. The one-argument overload passes
        /// an empty string.
        /// </summary>
        public static string IntToString(int val,string defaultValue)
        {
            string txt = string.Empty;

            try
            {
                txt = System.Convert.ToString(val);
            }
            catch(Exception e)
            {
                DebugLog.Error(e.Message);
                txt = defaultValue;
            }

            return txt;
        }

        public static string UIntToString(uint val)
        {
            return UIntToString(val,string.Empty);
        }

        public static string UIntToString(uint val,string defaultValue)
        {
            string txt = string.Empty;

            try
            {
                txt = System.Convert.ToString(val);
            }
            catch(Exception e)
            {
                DebugLog.Error(e.Message);
                txt = defaultValue;
            }

            return txt;
        }

        public static string Int64ToString(long val)
        {
            return System.Convert.ToString(val);
        }

        public static string FloatToString(float val)
        {
            return FloatToString(val,string.Empty);
        }

        /// <summary>
        /// Convert.ToString uses the current culture, which may write 1.5 as "1,5".
        /// </summary>
        public static string FloatToString(float val,string defVal)
        {
            try
            {
                return System.Convert.ToString(val);
            }
            catch(Exception e)
            {
                DebugLog.Error(e.Message);
            }

            return defVal;
        }

        /// <summary>
        /// Uses the current culture, so the text reads back with StringToDouble under that same
        /// culture.
        /// </summary>
        public static string DoubleToString(double val)
        {
            return System.Convert.ToString(val);
        }

        /// <summary>
        /// Produces "True" or "False", which StringToBool reads back.
        /// </summary>
        public static string BoolToString(bool val)
        {
            return System.Convert.ToString(val);
        }

        /// <summary>
        /// Produces "x,y,z" with '.' decimal points in any culture, the layout StringToVector3 reads.
        /// </summary>
        public static string Vector3ToString(Vector3 val)
        {
            string x = System.Convert.ToString(val.x, CultureInfo.InvariantCulture);
            string y = System.Convert.ToString(val.y, CultureInfo.InvariantCulture);
            string z = System.Convert.ToString(val.z, CultureInfo.InvariantCulture);
            string ret = x + SEP_STR + y + SEP_STR + z;
            return ret;
        }

        /// <summary>
        /// Produces "x,y,z,w" like Vector3ToString, the layout StringToQuaternion reads.
        /// </summary>
        public static string QuaternionToString(Quaternion val)
        {
            string x = System.Convert.ToString(val.x, CultureInfo.InvariantCulture);
            string y = System.Convert.ToString(val.y, CultureInfo.InvariantCulture);
            string z = System.Convert.ToString(val.z, CultureInfo.InvariantCulture);
            string w = System.Convert.ToString(val.w, CultureInfo.InvariantCulture);
            string ret = x + SEP_STR + y + SEP_STR + z + SEP_STR + w;
            return ret;
        }

        /// <summary>
        /// Produces the member name, or the number when no member has that value. StringToEnum
        /// accepts either form.
        /// </summary>
        public static string EnumToString(Enum e)
        {
            return System.Convert.ToString(e);
        }
	}
}
