/*
 * Comparable elements that carry a settable integer index, nested in SimpleIndexedHeap.
 */
using System;
using UnityEngine;

namespace net.dalnotro.ssg.game.util {
	public static class SimpleIndexedHeap {
		public interface IndexedComparable<C> : IComparable<C> {
			int getIndex();
			void setIndex(int index);
		}
	}
}
