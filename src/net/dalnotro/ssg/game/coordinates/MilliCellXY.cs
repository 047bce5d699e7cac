/*
 * Holds positions in hundredths of a cell and converts them to the pathfinding grid. That grid is
 * the same plane turned 45 degrees: a point (x, y) maps to the rounded cells of x+y and x−y, and
 * lengths scale by the square root of two.
 */
using net.dalnotro.ssg.game.coordinates;
using System;

namespace net.dalnotro.ssg.game.coordinates
{

    public class MilliCellXY : XY<MilliCellXY>
    {
        public const int COORDINATE_PRECISION = 100;
        public const int COORDINATE_PRECISION_HALF = COORDINATE_PRECISION / 2;
        public static readonly double MILLIS_TO_PATH = Math.Sqrt(2) / COORDINATE_PRECISION;
        public static readonly double MILLIS_TO_PATH_MILLIS = Math.Sqrt(2);

        public MilliCellXY(int x, int y) : base(x, y)
        {
        }

        protected internal override MilliCellXY newInstance(int x, int y)
        {
            return new MilliCellXY(x, y);
        }

        /// <summary>
        /// Rounds to the nearest cell with ties going down, as floor((v+49)/100): 50 gives 0, 51
        /// gives 1 and -50 gives -1.
        /// </summary>
        public static int toCell(int v)
        {
            return Sharpen.System.FloorDiv(v + COORDINATE_PRECISION_HALF - 1, COORDINATE_PRECISION);
        }

        public virtual PathFindingXY toPathFinding()
        {
            return new PathFindingXY(toCell(x + y), toCell(x - y));
        }

        public static PathFindingXY toPathFinding(int x, int y)
        {
            return new PathFindingXY(toCell(x + y), toCell(x - y));
        }

        public static int toPathFinding(int v)
        {
            return (int)(v * MILLIS_TO_PATH);
        }

        /// <summary>
        /// Stays in milli units, and the cast truncates toward zero.
        /// </summary>
        public static int toPathFindingMillis(int v)
        {
            return (int)(v * (float)MILLIS_TO_PATH_MILLIS);
        }
    }
}
