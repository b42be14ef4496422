/*
 * Converts between strings and UTF-8 or ASCII bytes.
 */
using UnityEngine;
using System;
using System.Text;

namespace TorlaBex
{
    public static class StringHelper
    {
        public static byte[] ToUTF8Byte(string strSource)
        {
            return Encoding.UTF8.GetBytes(strSource);
        }

        public static string FromUTF8Byte(byte[] srcByte)
        {
            if(srcByte == null) return string.Empty;

            string ret = string.Empty;

            try
            {
                // Trailing NUL characters are dropped, so bytes from a zero-padded buffer holding
                // "abc" followed by three zeros come back as "abc". NULs in the middle stay.
                ret = Encoding.UTF8.GetString(srcByte).TrimEnd(new char[]{'\0'});
            }
            catch (Exception e){
                DebugLog.Error(e);
                DebugLog.Error("Can't translate string from utf8.");
            }

            return ret;
        }

        public static byte[] ToASCIIByte(string strSource)
        {
            // Encoding.ASCII writes each character outside 0 to 127 as '?'.
            return Encoding.ASCII.GetBytes(strSource);
        }
    }
}
