/*
 * Stores named parameters of mixed types in a PDTable, wrapping each value in a small ParamData
 * subclass that holds one field. The table's typed getters look up the key and cast the stored
 * wrapper to the expected subclass. A null or empty key, a missing key, or a wrapper of another
 * type all give the caller's default. The typed setters reuse an existing wrapper of the right
 * type; otherwise they store a new one under the key, replacing whatever was there.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace TorlaBex
{
    /// <summary>
    /// Names the kinds of value a ParamData may carry. The base constructor starts each instance at
    /// Unknow.
    /// </summary>
    public enum EPDType
    {
        Unknow,
        Int,
        UInt,
        Int16,
        UInt16,
        Byte,
        SByte,
        Float,
        Double,
        String,
        Bool,
        Enum,
        Object,
        Table,
        Array,
    }

    /// <summary>
    /// Serves as the common base, so one dictionary can hold wrappers of different value types.
    /// </summary>
    public abstract class ParamData
    {
        protected EPDType mDataType;

        protected ParamData()
        {
            mDataType = EPDType.Unknow;
        }
    }

    public class PDBool : ParamData
    {
        private bool mData;

        public PDBool()
        {
            mData = false;
        }

        public bool Get()
        {
            return mData;
        }

        public void Set(bool data)
        {
            mData = data;
        }
    }

    /// <summary>
    /// Holds an enum as its underlying int. PDTable.GetEnum turns that int back into the caller's
    /// enum type.
    /// </summary>
    public class PDEnum : ParamData
    {
        private int mData;

        public int Get()
        {
            return mData;
        }
    }

    public class PDInt : ParamData
    {
        private int mData;

        public PDInt()
        {
            mData = 0;
        }

        public int Get()
        {
            return mData;
        }

        public void Set(int data)
        {
            mData = data;
        }
    }

    public class PDObject : ParamData
    {
        private object mData;

        public PDObject()
        {
            mData = null;
        }

        public object Get()
        {
            return mData;
        }

        public void Set(object data)
        {
            mData = data;
        }
    }

    public class PDString : ParamData
    {
        private string mData;

        /// <summary>
        /// Starts as an empty string, not null.
        /// </summary>
        public PDString()
        {
            mData = string.Empty;
        }

        public string Get()
        {
            return mData;
        }

        public void Set(string data)
        {
            mData = data;
        }
    }

    public class PDTable : ParamData
    {
        /// <summary>
        /// Keys map to wrappers, not raw values, so a value's type is recovered by casting its
        /// wrapper.
        /// </summary>
        private Dictionary<string, ParamData> mData;

        public PDTable()
        {
            mData = new Dictionary<string, ParamData>();
        }

        #region Help
        private bool IsKeyValid(string key)
        {
            if (string.IsNullOrEmpty(key))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Succeeds only when the key is non-empty, present, and holds a T or a subclass of T. If
        /// "hp" holds a PDInt, TryGetValue&lt;PDString&gt;("hp") returns false with paramT null.
        /// </summary>
        private bool TryGetValue<T>(string key, out T paramT) where T : ParamData
        {
            paramT = null;
            if (IsKeyValid(key))
            {
                ParamData value = null;
                if (mData.TryGetValue(key, out value))
                {
                    paramT = value as T;
                    if (paramT != null)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Writes through the indexer, so it adds a new key or overwrites an existing one, even one
        /// holding another wrapper type. Callers check the key first, because the indexer throws on
        /// a null key.
        /// </summary>
        private bool SetValue<T>(string key, T paramT) where T : ParamData
        {
            mData[key] = paramT;
            return true;
        }
        #endregion

        #region Int
        public int GetInt(string key)
        {
            return GetInt(key, 0);
        }

        public int GetInt(string key, int defaultVal)
        {
            if (IsKeyValid(key))
            {
                PDInt pdInt = null;
                if (TryGetValue<PDInt>(key, out pdInt))
                {
                    return pdInt.Get();
                }
            }
            return defaultVal;
        }

        public void SetInt(string key, int data)
        {
            if (IsKeyValid(key))
            {
                PDInt pdInt = null;
                // When the key holds another type, TryGetValue fails and a new PDInt replaces it.
                // After SetString("a", "x"), SetInt("a", 5) makes GetString("a") return its
                // default and GetInt("a") return 5.
                if (!TryGetValue<PDInt>(key, out pdInt))
                {
                    pdInt = new PDInt();
                    SetValue<PDInt>(key, pdInt);
                }
                pdInt.Set(data);
            }
        }
        #endregion

        #region UInt
        public uint GetUInt(string key)
        {
            return GetUInt(key, 0);
        }

        /// <summary>
        /// GetUInt on a key holding a PDInt returns the default, not the int converted to uint,
        /// because PDInt is not a PDUInt.
        /// </summary>
        public uint GetUInt(string key, uint defaultVal)
        {
            if (IsKeyValid(key))
            {
                PDUInt pdUInt = null;
                if (TryGetValue<PDUInt>(key, out pdUInt))
                {
                    return pdUInt.Get();
                }
            }
            return defaultVal;
        }

        public void SetUInt(string key, uint data)
        {
            if (IsKeyValid(key))
            {
                PDUInt pdUInt = null;
                if (!TryGetValue<PDUInt>(key, out pdUInt))
                {
                    pdUInt = new PDUInt();
                    SetValue<PDUInt>(key, pdUInt);
                }
                pdUInt.Set(data);
            }
        }
        #endregion

        #region String
        public string GetString(string key)
        {
            return GetString(key, string.Empty);
        }

        /// <summary>
        /// A null stored through SetString comes back as null, not defaultVal, because the lookup
        /// itself succeeded.
        /// </summary>
        public string GetString(string key, string defaultVal)
        {
            if (IsKeyValid(key))
            {
                PDString pdString = null;
                if (TryGetValue<PDString>(key, out pdString))
                {
                    return pdString.Get();
                }
            }
            return defaultVal;
        }

        public void SetString(string key, string data)
        {
            if (IsKeyValid(key))
            {
                PDString pdString = null;
                if (!TryGetValue<PDString>(key, out pdString))
                {
                    pdString = new PDString();
                    SetValue<PDString>(key, pdString);
                }
                pdString.Set(data);
            }
        }
        #endregion

        #region Bool
        public bool GetBool(string key)
        {
            return GetBool(key, false);
        }

        public bool GetBool(string key, bool defaultVal)
        {
            if (IsKeyValid(key))
            {
                PDBool pdBool = null;
                if (TryGetValue<PDBool>(key, out pdBool))
                {
                    return pdBool.Get();
                }
            }
            return defaultVal;
        }

        public void SetBool(string key, bool data)
        {
            if (IsKeyValid(key))
            {
                PDBool pdBool = null;
                if (!TryGetValue<PDBool>(key, out pdBool))
                {
                    pdBool = new PDBool();
                    SetValue<PDBool>(key, pdBool);
                }
                pdBool.Set(data);
            }
        }
        #endregion

        #region Enum
        /// <summary>
        /// Converts the stored int with Enum.ToObject, which does not check that the number is a
        /// defined member, so 7 comes back as (T)7. A T that is not an enum makes that call throw.
        /// </summary>
        public T GetEnum<T>(string key, T defaultVal) where T : struct
        {
            if (IsKeyValid(key))
            {
                PDEnum pdEnum = null;
                if (TryGetValue<PDEnum>(key, out pdEnum))
                {
                    return (T)Enum.ToObject(typeof(T), pdEnum.Get());
                }
            }
            return defaultVal;
        }
        #endregion

        #region Object
        public object GetObject(string key)
        {
            return GetObject(key, null);
        }

        /// <summary>
        /// A null stored through SetObject is returned as null rather than defaultVal, because the
        /// lookup itself succeeded.
        /// </summary>
        public object GetObject(string key, object defaultVal)
        {
            if (IsKeyValid(key))
            {
                PDObject pdObject = null;
                if (TryGetValue<PDObject>(key, out pdObject))
                {
                    return pdObject.Get();
                }
            }
            return defaultVal;
        }

        /// <summary>
        /// Casts with as, so a stored object of another class gives null, the same as a missing
        /// key.
        /// </summary>
        public T GetObject<T>(string key) where T : class
        {
            return GetObject(key) as T;
        }

        public void SetObject(string key, object data)
        {
            if (IsKeyValid(key))
            {
                PDObject pdObject = null;
                if (!TryGetValue<PDObject>(key, out pdObject))
                {
                    pdObject = new PDObject();
                    SetValue<PDObject>(key, pdObject);
                }
                pdObject.Set(data);
            }
        }
        #endregion
    }

    public class PDUInt : ParamData
    {
        private uint mData;

        public PDUInt()
        {
            mData = 0;
        }

        public uint Get()
        {
            return mData;
        }

        public void Set(uint data)
        {
            mData = data;
        }
    }
}
