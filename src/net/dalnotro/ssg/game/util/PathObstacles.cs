/*
 * Keeps an ObstacleType for each path-finding cell of a DiamondGrid sized by citySize, with every
 * cell EMPTY after construction. Obstacles are stamped as diamonds of cells. Line-of-sight checks
 * walk Grids.traverseGridLine2 with a RayCaster that stops at the first cell that is not EMPTY.
 * Milli-cell positions are converted to path-finding cells before lookup.
 */
using System;
using System.Text;
using net.dalnotro.ssg.game.coordinates;
using net.dalnotro.ssg.game.util;

namespace net.dalnotro.ssg.game.util
{
	public class PathObstacles
	{
		private readonly DiamondGrid<ObstacleType> grid;

		public PathObstacles(int citySize)
		{
			this.grid = new DiamondGrid<ObstacleType>(citySize, new ObstacleType[0], net.dalnotro.ssg.game.util.ObstacleType.IMPASSABLE);
			clear(net.dalnotro.ssg.game.util.ObstacleType.EMPTY);
		}

		public virtual void clear(ObstacleType v)
		{
			grid.fill(v);
		}

		public virtual void debugSet(int x, int y, ObstacleType v)
		{
			grid.set(x, y, v);
		}

		public virtual ObstacleType get(int x, int y)
		{
			return grid.get(x, y);
		}

		public virtual ObstacleType get(PathFindingXY xy)
		{
			return grid.get(xy.x, xy.y);
		}

		public virtual ObstacleType get(int address)
		{
			// A negative address reads as IMPASSABLE; any other address indexes the grid's data
			// array directly.
			return address < 0 ? net.dalnotro.ssg.game.util.ObstacleType.IMPASSABLE : grid.data[address];
		}

		public virtual bool isWall(int milliX, int milliY)
		{
			return get(MilliCellXY.toPathFinding(milliX, milliY)).wall;
		}

		/// <summary>
		/// Any cell that is not EMPTY blocks, IMPASSABLE included. Returning true stops the walk
		/// there, leaving that cell in blockX and blockY.
		/// </summary>
		private class RayCaster : Grids.GridVisitor
		{
			private readonly PathObstacles _enclosing;
			internal RayCaster(PathObstacles _enclosing)
			{
				this._enclosing = _enclosing;
			}

			public bool blocked;

			public int blockX;

			public int blockY;

			public virtual bool apply(int x, int y)
			{
				this.blocked = this._enclosing.get(x, y) != ObstacleType.EMPTY;
				if (this.blocked)
				{
					this.blockX = x;
					this.blockY = y;
				}
				return this.blocked;
			}
		}

		/// <summary>
		/// Sets every cell with |dx| + |dy| below obstacleSize around pos. Size 2 gives the centre
		/// and its four neighbours, and size 1 gives the centre alone.
		/// </summary>
		public virtual void setObstacle(ObstacleType type, MilliCellXY pos, int obstacleSize)
		{
			PathFindingXY xy = pos.toPathFinding();
			for (int dy = -(obstacleSize - 1); dy < obstacleSize; dy++)
			{
				int adx = System.Math.Abs(dy);
				for (int dx = adx - obstacleSize + 1; dx < obstacleSize - adx; dx++)
				{
					grid.set(xy.x + dx, xy.y + dy, type);
				}
			}
		}

		public virtual bool isVisible(PathFindingXY a, PathFindingXY b)
		{
			return isVisible(a.x, a.y, b.x, b.y, 0);
		}

		public virtual bool isVisible(PathFindingXY a, PathPoint b)
		{
			return isVisible(a.x, a.y, b.x, b.y, 0);
		}

		public virtual bool isVisible(int x0, int y0, int x1, int y1, int range)
		{
			// A start cell that is not EMPTY sees nothing.
			if (get(x0, y0) != net.dalnotro.ssg.game.util.ObstacleType.EMPTY)
			{
				return false;
			}
			PathObstacles.RayCaster rayCaster = new PathObstacles.RayCaster(this);
			Grids.traverseGridLine2(rayCaster, x0, y0, x1, y1);
			// A blocked ray still counts as visible when range is positive and the target lies
			// within range - 1 of the blocking cell, as XY.isInRange measures it.
			return !rayCaster.blocked || (range > 0 && XY.isInRange(x1, y1, rayCaster.blockX, rayCaster.blockY, range - 1));
		}

		public virtual int citySize()
		{
			return grid.size;
		}

		public override string ToString()
		{
			StringBuilder builder = new StringBuilder();
			// Prints one row per y from -citySize to citySize and one column per x from 0 to 2 *
			// citySize.
			for (int y = -citySize(); y <= citySize(); y++)
			{
				for (int x = 0; x <= citySize() * 2; x++)
				{
					switch (get(x, y).ordinal())
					{
						case 0:
						{
							// EMPTY
							builder.Append('.');
							break;
						}

						case 1:
						{
							// IMPASSABLE
							builder.Append('#');
							break;
						}

						case 2:
						{
							// WALL
							builder.Append('w');
							break;
						}

						case 3:
						{
							// WALL_T
							builder.Append('t');
							break;
						}

						case 4:
						{
							// WALL_X
							builder.Append('x');
							break;
						}

						case 5:
						{
							// WALL_SELECTED
							builder.Append('W');
							break;
						}

						case 6:
						{
							// WALL_T_SELECTED
							builder.Append('T');
							break;
						}

						case 7:
						{
							// WALL_X_SELECTED
							builder.Append('X');
							break;
						}

						default:
						{
							builder.Append('?');
							break;
						}
					}
				}
				builder.Append("\n");
			}
			return builder.ToString();
		}
	}
}
