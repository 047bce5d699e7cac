/*
 * Immutable key/value pair compared by value. Equals requires the same runtime type and an equal
 * key and value. GetHashCode computes 31 * key hash + value hash, so a key hash of 2 and a value
 * hash of 3 give 65.
 */
using System;

namespace net.dalnotro.ssg.util
{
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
			// Because the runtime types must match, a subclass instance never equals a base
			// instance.
			if (o == null || GetType() != o.GetType())
			{
				return false;
			}
			InterpolatorEntry<K, V> entry = (InterpolatorEntry<K, V>)o;
			// A null key or value equals only null, and hashes to 0.
			if (!Equals(key, entry.key))
			{
				return false;
			}
			return Equals(value, entry.value);
		}

		public override int GetHashCode()
		{
			int result = key == null ? 0 : key.GetHashCode();
			result = 31 * result + (value == null ? 0 : value.GetHashCode());
			return result;
		}

		public override string ToString()
		{
			return "InterpolatorEntry{" + "key=" + key + ", value=" + value + '}';
		}
	}
}
