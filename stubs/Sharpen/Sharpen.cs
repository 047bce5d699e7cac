// Stand-in for Sharpen, the runtime library of the Java-to-C# conversion: only the members the
// converted code calls (map look-ups, Java-style enums, array helpers and java.lang helpers).
using System;
using System.Collections.Generic;
using System.Numerics;
using System.Runtime.CompilerServices;

namespace Sharpen
{
    public static class Maps
    {
        /// <summary>Java's Map.get: the value, or default (null) when the key is absent.</summary>
        public static V GetOrNull<K, V>(this IDictionary<K, V> map, K key)
        {
            V value;
            return map.TryGetValue(key, out value) ? value : default(V);
        }

        public static V GetOrDefault<K, V>(this IDictionary<K, V> map, K key, V defaultValue)
        {
            V value;
            return map.TryGetValue(key, out value) ? value : defaultValue;
        }
    }

    /// <summary>Base of a converted Java enum: each value has an ordinal and a name.</summary>
    [Serializable]
    public abstract class EnumBase
    {
        private static readonly Dictionary<Type, EnumBase[]> registry = new Dictionary<Type, EnumBase[]>();

        private readonly int _ordinal;
        private readonly string _name;

        protected EnumBase(int ordinal, string name)
        {
            _ordinal = ordinal;
            _name = name;
        }

        public int ordinal()
        {
            return _ordinal;
        }

        public string name()
        {
            return _name;
        }

        public override string ToString()
        {
            return _name;
        }

        /// <summary>Called from the enum's static constructor with all its values.</summary>
        protected internal static void RegisterValues<T>(T[] values) where T : EnumBase
        {
            lock (registry)
            {
                registry[typeof(T)] = values;
            }
        }

        /// <summary>The values of an enum type in ordinal order; runs its static constructor first.</summary>
        public static EnumBase[] GetEnumValues(Type enumType)
        {
            RuntimeHelpers.RunClassConstructor(enumType.TypeHandle);
            lock (registry)
            {
                return (EnumBase[]) registry[enumType].Clone();
            }
        }
    }

    public static class Arrays
    {
        public static T[] CopyOf<T>(T[] original, int newLength)
        {
            var copy = new T[newLength];
            Array.Copy(original, copy, Math.Min(original.Length, newLength));
            return copy;
        }

        public static void Fill<T>(T[] array, T value)
        {
            Array.Fill(array, value);
        }

        public static void Fill<T>(T[] array, int fromIndex, int toIndex, T value)
        {
            Array.Fill(array, value, fromIndex, toIndex - fromIndex);
        }
    }

    public static class System
    {
        /// <summary>Java's Math.floorDiv: the quotient rounded towards negative infinity.</summary>
        public static int FloorDiv(int x, int y)
        {
            int q = x / y;
            if ((x % y != 0) && ((x ^ y) < 0))
            {
                q--;
            }
            return q;
        }

        public static int Compare(int x, int y)
        {
            return x < y ? -1 : (x == y ? 0 : 1);
        }

        /// <summary>Java's Integer.highestOneBit: the highest set bit alone, 0 for 0.</summary>
        public static int HighestOneBit(int i)
        {
            return i == 0 ? 0 : (int) (0x80000000u >> BitOperations.LeadingZeroCount((uint) i));
        }
    }
}
