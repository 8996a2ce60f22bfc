/*
 * Keeps two dictionaries in step so that each pair can be looked up from either side: _dict1 maps
 * first values to second values, and _dict2 maps second values back to first values. Add writes to
 * both maps or to neither, so every key in one map is a value in the other. The indexers choose
 * which map to search by comparing types. GetType1 and GetType2 return fresh lists of each map's
 * keys.
 */
using System;
using System.Collections.Generic;

namespace GarmeVia
{
    /// <summary>
    /// Dictionary that has keys for all types, and fast switching between keys
    /// </summary>
    /// <typeparam name="T">Type 1</typeparam>
    /// <typeparam name="Z">Type 2</typeparam>
    public class DoubleDictionary<T, Z>
    {
        private Dictionary<T, Z> _dict1;
        private Dictionary<Z, T> _dict2;

        public DoubleDictionary()
        {
            _dict1 = new Dictionary<T, Z>();
            _dict2 = new Dictionary<Z, T>();
        }

        public void Clear()
        {
            _dict1.Clear();
            _dict2.Clear();
        }

        public bool Add(T Value1, Z Value2)
        {
            // Rejecting a pair when either side already exists keeps the mapping one-to-one. For
            // example, after Add("en","English"), both Add("en","Eng") and Add("eng","English")
            // return false and change nothing.
            if (_dict1.ContainsKey(Value1) || _dict2.ContainsKey(Value2)) return false;
            _dict1.Add(Value1, Value2);
            _dict2.Add(Value2, Value1);
            return true;
        }

        private bool IsHasOneType()
        {
            return typeof(T) == typeof(Z);
        }

        public object this[object Key]
        {
            get
            {
                // When T and Z are the same type, the key is tried first as a first value and then
                // as a second value, so a key that exists in both maps resolves through _dict1.
                if (IsHasOneType())
                {
                    T KeyT = (T)Key;
                    Z KeyZ = (Z)Key;
                    if (_dict1.ContainsKey(KeyT)) return _dict1[KeyT];
                    if (_dict2.ContainsKey(KeyZ)) return _dict2[KeyZ];
                }

                // Otherwise the key's runtime type must exactly equal T or Z. A subclass instance
                // matches neither, a null key throws from GetType, and a key that is not found
                // throws "Invalid Key".
                if(Key.GetType() == typeof(T))
                    if (_dict1.ContainsKey((T)Key)) return _dict1[(T)Key];
                if(Key.GetType() == typeof(Z))
                    if (_dict2.ContainsKey((Z)Key)) return _dict2[(Z)Key];
                throw new Exception("Invalid Key");
            }
        }

        public object this[object Key, Type TheType]
        {
            get
            {
                if (IsHasOneType())
                {
                    T KeyT = (T)Key;
                    Z KeyZ = (Z)Key;
                    if (_dict1.ContainsKey(KeyT)) return _dict1[KeyT];
                    if (_dict2.ContainsKey(KeyZ)) return _dict2[KeyZ];
                }

                // In this indexer the caller names the side to search, so the cast to T or Z
                // follows TheType rather than the key's runtime type.
                if(TheType == typeof(T))
                    if (_dict1.ContainsKey((T)Key)) return _dict1[(T)Key];
                if(TheType == typeof(Z))
                    if (_dict2.ContainsKey((Z)Key)) return _dict2[(Z)Key];
                throw new Exception("Invalid Key");
            }
        }

        public List<T> GetType1
        {
            get
            {
                List<T> arr = new List<T>();
                // The keys are copied, so changes to the returned list do not affect the map.
                foreach (T i in _dict1.Keys) arr.Add(i);
                return arr;
            }
        }

        public List<Z> GetType2
        {
            get
            {
                List<Z> arr = new List<Z>();
                foreach (Z i in _dict2.Keys) arr.Add(i);
                return arr;
            }
        }
    }
}
