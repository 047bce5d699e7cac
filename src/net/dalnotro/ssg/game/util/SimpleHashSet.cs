/*
 * Open-addressing hash set with linear probing over a power-of-two array; slot hashes come from a
 * HashProvider and equality comes from Equals. add doubles the table before the count would pass a
 * third of its length. Deletion shifts later items of a probe run back, so each lookup can stop at
 * the first empty slot. update relocates an item whose provider hash has changed.
 */
using System;
using Sharpen;
using net.dalnotro.ssg.util;

namespace net.dalnotro.ssg.game.util
{
	public sealed class SimpleHashSet<T>
	{
		private const int MINIMUM_CAPACITY = 4;
		private const int MAXIMUM_CAPACITY = 1 << 29;
		private readonly Grids.HashProvider<T> hashProvider;
		private object[] table;
		private int count;

		public SimpleHashSet(Grids.HashProvider<T> hashProvider, int expectedMaxSize)
		{
			this.hashProvider = hashProvider;
			table = new object[capacity(expectedMaxSize)];
		}

		public int size()
		{
			return count;
		}

		public bool isEmpty()
		{
			return count == 0;
		}

		public bool contains(T key)
		{
			return findIndex(hashProvider.hash(key), key) != -1;
		}

		public bool add(T key)
		{
			while (true)
			{
				object[] tab = table;
				int len = tab.Length;
				int i = hashIndex(hashProvider.hash(key), len);
				object item;
				while ((item = tab[i]) != null)
				{
					if (key.Equals(item))
					{
						return false;
					}
					i = nextRotatingIndex(i, len);
				}
				int newSize = count + 1;
				// Growth starts when (count + 1) * 3 exceeds the length. With 16 slots, the sixth
				// item doubles the table to 32, and probing restarts on the new table.
				if (newSize + (newSize << 1) > len && resize(len))
				{
					continue;
				}
				tab[i] = key;
				count = newSize;
				return true;
			}
		}

		private bool resize(int newCapacity)
		{
			int newLength = newCapacity * 2;
			object[] oldTable = table;
			int oldLength = oldTable.Length;
			// A table of 2^30 slots cannot double. It throws when the count is one below
			// MAXIMUM_CAPACITY; otherwise the insert goes ahead without growth.
			if (oldLength == (1 << 30))
			{
				if (count == MAXIMUM_CAPACITY - 1)
				{
					throw new InvalidOperationException("At max capacity");
				}
				return false;
			}
			if (oldLength >= newLength)
			{
				return false;
			}
			object[] newTable = new object[newLength];
			for (int j = 0; j < oldLength; j++)
			{
				object item = oldTable[j];
				if (item != null)
				{
					oldTable[j] = null;
					int i = hashIndex(hashProvider.hash((T)item), newLength);
					while (newTable[i] != null)
					{
						i = nextRotatingIndex(i, newLength);
					}
					newTable[i] = item;
				}
			}
			table = newTable;
			return true;
		}

		public bool remove(T key)
		{
			int i = findIndex(hashProvider.hash(key), key);
			if (i != -1)
			{
				doDelete(i);
				return true;
			}
			return false;
		}

		public void clear()
		{
			Arrays.Fill<object>(table, null);
			count = 0;
		}

		public bool visitAllByHash(int hash, Grids.EntityVisitor<T> visitor)
		{
			object[] tab = table;
			int len = tab.Length;
			int i = hashIndex(hash, len);
			object item;
			while ((item = tab[i]) != null)
			{
				// Only items whose provider hash equals hash reach the visitor, since other hashes
				// can share the probe run. A true result from the visitor ends the scan.
				if (hashProvider.hash((T)item) == hash && visitor.visit((T)item))
				{
					return true;
				}
				i = nextRotatingIndex(i, len);
			}
			return false;
		}

		/// <summary>
		/// Walks backwards so slots that doDelete shifts toward the front have already been
		/// checked. It starts below an empty slot, so a run that wraps past the last slot is also
		/// walked from its end.
		/// </summary>
		public void removeAllIf(Grids.EntityVisitor<T> visitor)
		{
			object[] tab = table;
			for (int n = tab.Length, i = Array.IndexOf(tab, null); n > 0; n--)
			{
				i = (i == 0 ? tab.Length : i) - 1;
				object item = tab[i];
				if (item != null && visitor.visit((T)item))
				{
					doDelete(i);
				}
			}
		}

		public void update(T key, int oldHash)
		{
			// The item still sits where oldHash placed it, so it must be present and found by that
			// hash before it is added again under its current hash.
			int i = findIndex(oldHash, key);
			doDelete(i);
			add(key);
		}

		private int findIndex(int hash, T key)
		{
			object[] tab = table;
			int len = tab.Length;
			int i = hashIndex(hash, len);
			object item;
			while ((item = tab[i]) != null)
			{
				if (item.Equals(key))
				{
					return i;
				}
				i = nextRotatingIndex(i, len);
			}
			return -1;
		}

		private void doDelete(int index)
		{
			object[] tab = table;
			int len = tab.Length;
			object item;
			count--;
			tab[index] = null;
			int i = nextRotatingIndex(index, len);
			while ((item = tab[i]) != null)
			{
				int r = hashIndex(hashProvider.hash((T)item), len);
				// The item at i moves into the hole unless its home slot r lies cyclically after
				// the hole and at or before i. With 8 slots and a hole at 2, an item at 3 with
				// home 2 moves back, while an item at 4 with home 4 stays.
				if (
				// Look for detectable overlaps
				i < r && (r <= index || index <= i) || r <= index && index <= i)
				{
					tab[index] = item;
					tab[i] = null;
					index = i;
				}
				i = nextRotatingIndex(i, len);
			}
		}

		private static int hashIndex(int hashcode, int length)
		{
			// Do the addressing with (aHash * 48271) & (length - 1),
			return (48271 * hashcode) & (length - 1);
		}

		private static int capacity(int expectedMaxSize)
		{
			// smallest power of two which is greater than expectedMaxSize * 1.5
			return M.clamp(Sharpen.System.HighestOneBit(expectedMaxSize + (expectedMaxSize << 1)), MINIMUM_CAPACITY, MAXIMUM_CAPACITY);
		}

		private static int nextRotatingIndex(int i, int len)
		{
			return (i + 1 < len ? i + 1 : 0);
		}
	}
}
