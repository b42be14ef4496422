/*
 * Writes messages to the Unity console, each prefixed with the local time as "[yyyy/MM/dd
 * HH:mm:ss] ". The overloads taking a Type also add the type's full name in parentheses.
 */
using UnityEngine;

namespace TorlaBex
{
    public class DebugLog
    {
        private static string GetNowTimeString()
        {
            System.DateTime now = System.DateTime.Now;
            return "[" + now.ToString("yyyy/MM/dd HH:mm:ss") + "] ";
        }

        private static string GetClassName(System.Type type)
        {
            string classType = type.ToString();
            return "(" + classType + ") ";
        }

        public static void Log(System.Type type,object message)
        {
            string typeStr = GetClassName(type) + message;
            Log(typeStr, null);
        }

        /// <summary>
        /// Object here is UnityEngine.Object. Unity uses the context to point at that object when
        /// the console entry is selected.
        /// </summary>
        public static void Log(object message,Object context)
        {
            string text = GetNowTimeString() + message.ToString();
            Debug.Log(text, context);
        }

        public static void Error(object message)
        {
            Error(message, null);
        }

        /// <summary>
        /// The type name is joined to the message first, and the time goes in front later.
        /// Error(typeof(TorlaBex.UnixTime), "x") prints "[time] (TorlaBex.UnixTime) x".
        /// </summary>
        public static void Error(System.Type type,object message)
        {
            string typeStr = GetClassName(type) + message;
            Error(typeStr, null);
        }

        public static void Error(object message,Object context)
        {
            string text = GetNowTimeString() + message.ToString();
            Debug.LogError(text, context);
        }
    }
}
