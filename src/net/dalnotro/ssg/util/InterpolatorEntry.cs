using System;

namespace net.dalnotro.ssg.util
{
	/// <summary>
	/// Immutable key and value pair.
	/// </summary>
	public class InterpolatorEntry<K, V>
	{
		private readonly K key;
		private readonly V value;
		public InterpolatorEntry(K key, V value)
		{
			this.key = key;
			this.value = value;
		}

		public InterpolatorEntry()
		{
			this.key = default(K);
			this.value = default(V);
		}

		public virtual K getKey()
		{
			return key;
		}

		public virtual V getValue()
		{
			return value;
		}

		public override bool Equals(object o)
		{
			if (this == o)
			{
				return true;
			}
			if (o == null || GetType() != o.GetType())
			{
				return false;
			}
			InterpolatorEntry<K, V> entry = (InterpolatorEntry<K, V>)o;
			// A null key or value equals only null, and hashes to 0.
			object __object = key;
			if (!Equals(__object, entry.key))
			{
				return false;
			}
			object __object0 = value;
			return Equals(__object0, entry.value);
		}

		public override int GetHashCode()
		{
			int result;
			object __object = key;
			result = __object == null ? 0 : __object.GetHashCode();
			// Hash is 31 times the key hash plus the value hash.
			int __result = 31 * result;
			object __object0 = value;
			result = __result + (__object0 == null ? 0 : __object0.GetHashCode());
			return result;
		}

		public override string ToString()
		{
			return "InterpolatorEntry{" + "key=" + key + ", value=" + value + '}';
		}
	}
}
