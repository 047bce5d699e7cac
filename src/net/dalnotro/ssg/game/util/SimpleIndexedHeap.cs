/*
 * Binary min-heap ordered by CompareTo whose elements carry their own slot. Every placement goes
 * through set, which writes the slot with setIndex, and poll and clear reset it to -1. Because
 * each element knows its slot, heapifySingle can restore order after that element's key changes
 * without searching for it.
 */
using System;
using Sharpen;

namespace net.dalnotro.ssg.game.util
{
	public sealed class SimpleIndexedHeap<E>
		where E : SimpleIndexedHeap.IndexedComparable<E>
	{
		private SimpleIndexedHeap.IndexedComparable<E>[] heap;
		private int count;

		public SimpleIndexedHeap()
			: this(11)
		{
		}

		public SimpleIndexedHeap(int initialCapacity)
		{
			heap = new SimpleIndexedHeap.IndexedComparable<E>[initialCapacity];
		}

		public E get(int i)
		{
			return (E)heap[i];
		}

		private void set(int i, E item)
		{
			item.setIndex(i);
			heap[i] = item;
		}

		private void grow()
		{
			// From the default capacity, the lengths run 11, 24, 50.
			heap = Arrays.CopyOf(heap, (heap.Length + 1) * 2);
		}

		public void add(E e)
		{
			if (count >= heap.Length)
			{
				grow();
			}
			int i = count++;
			if (i == 0)
			{
				set(0, e);
			}
			else
			{
				siftUp(i, e);
			}
		}

		public int size()
		{
			return count;
		}

		public void clear()
		{
			for (int i = 0; i < count; i++)
			{
				heap[i].setIndex(-1);
			}
			Arrays.Fill(heap, 0, count, null);
			count = 0;
		}

		public E poll()
		{
			if (count == 0)
			{
				return default(E);
			}
			count--;
			E result = get(0);
			int s = count;
			E x = get(s);
			heap[s] = null;
			if (s != 0)
			{
				siftDown(0, x);
			}
			result.setIndex(-1);
			return result;
		}

		private void siftUp(int k, E key)
		{
			while (k > 0)
			{
				int parent = (int)(((uint)(k - 1)) >> 1);
				E e = get(parent);
				if (key.CompareTo(e) >= 0)
				{
					break;
				}
				set(k, e);
				k = parent;
			}
			set(k, key);
		}

		private void siftDown(int k, E key)
		{
			int half = (int)(((uint)count) >> 1);
			while (k < half)
			{
				int child = (k << 1) + 1;
				E e = get(child);
				int right = child + 1;
				// Picks the smaller child; when the children are equal, the left one wins.
				if (right < count && e.CompareTo(get(right)) > 0)
				{
					e = get(child = right);
				}
				if (key.CompareTo(e) <= 0)
				{
					break;
				}
				set(k, e);
				k = child;
			}
			set(k, key);
		}

		/// <summary>
		/// Sinks the element first; if it is still at its slot, it rises instead, so a key changed
		/// in either direction lands in place.
		/// </summary>
		public void heapifySingle(E key)
		{
			int k = key.getIndex();
			siftDown(k, key);
			if (key.Equals(heap[k]))
			{
				siftUp(k, key);
			}
		}

		public void heapifyAll()
		{
			// Sinks each parent, from the last one at count / 2 - 1 back to the root.
			for (int i = (int)(((uint)count) >> 1) - 1; i >= 0; i--)
			{
				siftDown(i, get(i));
			}
		}
	}
}
