/*
 * Turns a path-finding cell into milli-cell coordinates by a 45-degree rotation. Cell (3, 1)
 * becomes x = 4 and y = 2, each times COORDINATE_PRECISION_HALF, and isSame compares these
 * coordinates exactly.
 */
using net.dalnotro.ssg.game.coordinates;

namespace net.dalnotro.ssg.game.util
{
	public class PathPoint
	{
		public readonly int x;
		public readonly int y;
		public readonly PathAction action;
		public PathPoint(PathFindingXY xy, PathAction action)
		{
			this.x = (xy.x + xy.y) * MilliCellXY.COORDINATE_PRECISION_HALF;
			this.y = (xy.x - xy.y) * MilliCellXY.COORDINATE_PRECISION_HALF;
			this.action = action;
		}

		public virtual bool isSame(MilliCellXY xy)
		{
			return x == xy.x && y == xy.y;
		}
	}
}
