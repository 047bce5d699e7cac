/*
 * Sorted lookup table built from a SortedDictionary. Keys and entries are copied in ascending key
 * order into two parallel lists. Each lookup binary-searches the key list and reads the entry at
 * the same index.
 */
using System;
using System.Collections.Generic;
using Sharpen;
using net.dalnotro.ssg.util;

namespace net.dalnotro.ssg.util
{
	public class Interpolator<K, V>
		where K : System.IComparable<K>
	{
		private List<InterpolatorEntry<K, V>> data;
		private List<K> keys;

		public Interpolator(SortedDictionary<K, V> map)
		{
			BadException.dieIf(map.Count == 0, "empty");
			keys = new List<K>(map.Count);
			data = new List<InterpolatorEntry<K, V>>(map.Count);
			foreach (KeyValuePair<K, V> entry in map)
			{
				keys.Add(entry.Key);
				data.Add(new InterpolatorEntry<K, V>(entry.Key, entry.Value));
			}
		}

		public Interpolator()
		{
		}

		public virtual InterpolatorEntry<K, V> floorEntry(K key)
		{
			int pos = this.keys.BinarySearch(key);
			// A miss returns the complement of the insertion point. With keys 10, 20, 30,
			// floorEntry(25) gets ~2 and reads index 1 (key 20), and ceilingEntry(25) reads index
			// 2 (key 30).
			int i = pos >= 0 ? pos : ~pos - 1;
			return i >= 0 ? data[i] : null;
		}

		public virtual InterpolatorEntry<K, V> ceilingEntry(K key)
		{
			int pos = this.keys.BinarySearch(key);
			int i = pos >= 0 ? pos : ~pos;
			return i < data.Count ? data[i] : null;
		}

		public virtual InterpolatorEntry<K, V> lowerEntry(K key)
		{
			int pos = this.keys.BinarySearch(key);
			// An exact hit steps past itself: lowerEntry(20) gives 10, and higherEntry(30) gives
			// null.
			int i = pos >= 0 ? pos - 1 : ~pos - 1;
			return i >= 0 ? data[i] : null;
		}

		public virtual InterpolatorEntry<K, V> higherEntry(K key)
		{
			int pos = this.keys.BinarySearch(key);
			int i = pos >= 0 ? pos + 1 : ~pos;
			return i < data.Count ? data[i] : null;
		}

		public virtual InterpolatorEntry<K, V> getLowest()
		{
			return data[0];
		}

		public virtual InterpolatorEntry<K, V> getHighest()
		{
			return data[data.Count - 1];
		}

		public static net.dalnotro.ssg.util.Interpolator<TK, TV> from<TK, TV>(IDictionary<TK, TV> map)
			where TK : System.IComparable<TK>
		{
			return new net.dalnotro.ssg.util.Interpolator<TK, TV>(new SortedDictionary<TK, TV>(map));
		}
	}
}
