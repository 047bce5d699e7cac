/*
 * Walks the grid cells between two integer cells and hands each to a GridVisitor, stopping once
 * the visitor returns true. Segments along a row or column go to traverseStraight. Other segments
 * are mirrored so both coordinates grow, and each cell is mirrored back before the visitor sees
 * it. traverseGridLine visits one cell per step, while traverseGridLine2 also visits a neighbour
 * per step and so covers a wider band. The nested interfaces are the callbacks for these walks and
 * for SimpleHashSet.
 */
using net.dalnotro.ssg.util;

namespace net.dalnotro.ssg.game.util
{
	public class Grids
	{
		public interface GridVisitor
		{
			bool apply(int x, int y);
		}

		public interface SectorVisitor
		{
			bool visit(int sectorNum);
		}

		public interface HashProvider<T>
		{
			int hash(T t);
		}

		public interface EntityVisitor<T>
		{
			bool visit(T entity);
		}

		/// <summary>
		/// Steps one axis at a time toward whichever cell border the segment crosses next. For
		/// (0,0) to (2,1) it visits (0,0), (1,0), (1,1) and (2,1).
		/// </summary>
		public static void traverseGridLine(Grids.GridVisitor visitor, int fromX, int fromY, int toX, int toY)
		{
			if (fromX == toX || fromY == toY)
			{
				traverseStraight(visitor, fromX, fromY, toX, toY);
				return;
			}
			bool negatedX = fromX > toX;
			bool negatedY = fromY > toY;
			fromX = negatedX ? -fromX : fromX;
			fromY = negatedY ? -fromY : fromY;
			toX = negatedX ? -toX : toX;
			toY = negatedY ? -toY : toY;
			int dx = toX - fromX;
			int dy = toY - fromY;
			int addDX = dx << 1;
			int addDY = dy << 1;
			int thisX = fromX;
			int thisY = fromY;
			// Diff between distance to grid border in one direction and grid border in other direction
			// Error accumulator
			for (; thisX < toX || thisY < toY; )
			{
				if (visitor.apply(negatedX ? -thisX : thisX, negatedY ? -thisY : thisY))
				{
					return;
				}
				// dx and dy now accumulate border distances measured from cell centres; a larger
				// dy means the next y border is crossed first, so y steps.
				if (dy > dx)
				{
					thisY++;
					dx += addDX;
				}
				else
				{
					if (dy < dx)
					{
						thisX++;
						dy += addDY;
					}
					else
					{
						thisX++;
						thisY++;
						dy = addDY;
						dx = addDX;
					}
				}
			}
			visitor.apply(negatedX ? -toX : toX, negatedY ? -toY : toY);
		}

		/// <summary>
		/// Visits the start cell, then two cells per step. For (0,0) to (2,1) it visits (0,0), then
		/// (1,0) and (0,1), then (2,0) and (1,1), then (2,1).
		/// </summary>
		public static void traverseGridLine2(Grids.GridVisitor visitor, int fromX, int fromY, int toX, int toY)
		{
			if (fromX == toX || fromY == toY)
			{
				traverseStraight(visitor, fromX, fromY, toX, toY);
				return;
			}
			bool negatedX = fromX > toX;
			bool negatedY = fromY > toY;
			fromX = negatedX ? -fromX : fromX;
			fromY = negatedY ? -fromY : fromY;
			toX = negatedX ? -toX : toX;
			toY = negatedY ? -toY : toY;
			int dx = toX - fromX;
			int addDX = dx << 1;
			int dy = toY - fromY;
			int addDY = dy << 1;
			int errD = addDX;
			int errA = addDY;
			if (visitor.apply(negatedX ? -fromX : fromX, negatedY ? -fromY : fromY))
			{
				return;
			}
			int thisX = fromX + 1;
			int thisY = fromY;
			// Diff between distance to grid border in one direction and grid border in other direction
			// Error accumulator
			for (; thisX < toX || thisY < toY; )
			{
				if (visitor.apply(negatedX ? -thisX : thisX, negatedY ? -thisY : thisY) || visitor.apply(negatedX ? -(thisX - 1) : thisX - 1, negatedY ? -(thisY + 1) : thisY + 1))
				{
					return;
				}
				if (errA > errD)
				{
					thisY++;
					errD += addDX;
				}
				else
				{
					if (errA < errD)
					{
						thisX++;
						errA += addDY;
					}
					else
					{
						// On a tie the segment passes through a corner, so the cell one y further
						// is visited before x advances.
						thisY++;
						if (visitor.apply(negatedX ? -thisX : thisX, negatedY ? -thisY : thisY))
						{
							return;
						}
						thisX++;
						errA = addDY;
						errD = addDX;
					}
				}
			}
		}

		/// <summary>
		/// Visits both endpoints and every cell between them, in the direction of travel. Equal
		/// endpoints give one cell, and a segment on neither a row nor a column throws.
		/// </summary>
		private static void traverseStraight(Grids.GridVisitor visitor, int fromX, int fromY, int toX, int toY)
		{
			if (fromX == toX)
			{
				if (fromY < toY)
				{
					for (int y = fromY; y <= toY; y++)
					{
						if (visitor.apply(fromX, y))
						{
							return;
						}
					}
				}
				else
				{
					for (int y = fromY; y >= toY; y--)
					{
						if (visitor.apply(fromX, y))
						{
							return;
						}
					}
				}
			}
			else
			{
				if (fromY == toY)
				{
					if (fromX < toX)
					{
						for (int x = fromX; x <= toX; x++)
						{
							if (visitor.apply(x, fromY))
							{
								return;
							}
						}
					}
					else
					{
						for (int x = fromX; x >= toX; x--)
						{
							if (visitor.apply(x, fromY))
							{
								return;
							}
						}
					}
				}
				else
				{
					throw BadException.die("not Straight! ({0}, {1}) - ({2}, {3})", fromX, fromY, toX, toY);
				}
			}
		}
	}
}
