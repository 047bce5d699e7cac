/*
 * Immutable inclusive int range: ALL accepts every int, the parameterless form holds only 0, and a
 * range whose from is above its to accepts nothing.
 */
using System;

namespace net.dalnotro.ssg.util
{
	public class IntRange
	{
		public static readonly net.dalnotro.ssg.util.IntRange ALL = new net.dalnotro.ssg.util.IntRange(System.Int32.MinValue, System.Int32.MaxValue);
		public readonly int from;

		public readonly int to;
		public IntRange()
		{
			this.from = 0;
			this.to = 0;
		}

		public IntRange(int from, int to)
		{
			this.from = from;
			this.to = to;
		}

		public virtual bool isInRange(int value)
		{
			return from <= value && value <= to;
		}
	}
}
