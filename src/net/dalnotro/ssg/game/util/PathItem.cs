/*
 * Search node for a path-finding cell that SimpleIndexedHeap can order and locate. CompareTo looks
 * only at priority, so lower priority is polled first, and the heap records the node's slot
 * through setIndex.
 */
using System;
using net.dalnotro.ssg.game.coordinates;

namespace net.dalnotro.ssg.game.util
{
	public class PathItem : PathFindingXY, SimpleIndexedHeap.IndexedComparable<net.dalnotro.ssg.game.util.PathItem>, System.IComparable<net.dalnotro.ssg.game.util.PathItem>
	{
		public int version = -1;
		public int priority;
		public int cost;
		public net.dalnotro.ssg.game.util.PathItem next;
		public net.dalnotro.ssg.game.util.PathItem optimizedNext;
		/// <summary>
		/// Slot in the heap; it is -1 while the node is not in one, since the heap resets it on
		/// poll and clear.
		/// </summary>
		private int index = -1;

		public PathItem()
			: base(0, 0)
		{
		}

		public PathItem(int x, int y)
			: base(x, y)
		{
		}

		/// <summary>
		/// Overwrites every search field at once and returns this, so a node can be reset and
		/// passed on in one expression.
		/// </summary>
		public virtual net.dalnotro.ssg.game.util.PathItem set(int priority, int cost, net.dalnotro.ssg.game.util.PathItem next, net.dalnotro.ssg.game.util.PathItem optimizedNext, int version)
		{
			this.priority = priority;
			this.cost = cost;
			this.next = next;
			this.optimizedNext = optimizedNext;
			this.version = version;
			return this;
		}

		public virtual int CompareTo(net.dalnotro.ssg.game.util.PathItem o)
		{
			return Sharpen.System.Compare(priority, o.priority);
		}

		public virtual int getIndex()
		{
			return index;
		}

		public virtual void setIndex(int index)
		{
			this.index = index;
		}
	}
}
