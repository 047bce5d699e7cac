/*
 * Points on the 45-degree pathfinding grid, with conversion back to milli-cell positions and from
 * fractional cell positions, plus value equality on x and y.
 */
using net.dalnotro.ssg.game.coordinates;
using System;

namespace net.dalnotro.ssg.game.coordinates
{

    public class PathFindingXY : XY<PathFindingXY>
    {
        public PathFindingXY(int x, int y) : base(x, y)
        {
        }

        protected internal override PathFindingXY newInstance(int x, int y)
        {
            return new PathFindingXY(x, y);
        }

        public virtual MilliCellXY toMilliCell()
        {
            return toMilliCell(x, y);
        }

        public static MilliCellXY toMilliCell(int x, int y)
        {
            // Undoes the rotation in MilliCellXY.toPathFinding. Cells (3, 1) give (200, 100), and
            // (200, 100) rounds back to (3, 1) because the sums 300 and 100 divide evenly.
            return new MilliCellXY((x + y) * MilliCellXY.COORDINATE_PRECISION_HALF, (x - y) * MilliCellXY.COORDINATE_PRECISION_HALF);
        }

        public static PathFindingXY fromCell(float x, float y)
        {
            // Floors each coordinate to hundredths before rotating, so 0.999 becomes 99, not 100.
            return MilliCellXY.toPathFinding((int)Math.Floor(x * MilliCellXY.COORDINATE_PRECISION), (int)Math.Floor(y * MilliCellXY.COORDINATE_PRECISION));
        }

        public override bool Equals(object o)
        {
            if (this == o)
            {
                return true;
            }
            if (!(o is PathFindingXY))
            {
                return false;
            }
            PathFindingXY a = (PathFindingXY) o;
            if (x != a.x)
            {
                return false;
            }
            return y == a.y;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
