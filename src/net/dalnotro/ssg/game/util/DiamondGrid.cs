/*
 * Stores values for a diamond-shaped lattice of cells in one flat array. Cells whose x and y share
 * parity form a (size+1)² block at the start, and the others form a size² block after it; both are
 * reached through the rotated coordinates (x+y)/2 and (x−y)/2. address maps a cell to its index or
 * −1, get turns −1 into outOfBoundsValue, and xy, x and y map an index back to the cell.
 */
using net.dalnotro.ssg.game.coordinates;
using Sharpen;

namespace net.dalnotro.ssg.game.util {

    public sealed class DiamondGrid<T> {
        public readonly T[] data;
        public readonly int size;
        private readonly int sizePlus1;
        private readonly int sizePlus1Sq;
        private readonly T outOfBoundsValue;

        public DiamondGrid(int size, T[] data, T outOfBoundsValue) {
            this.size = size;
            this.sizePlus1 = size + 1;
            this.sizePlus1Sq = (sizePlus1 * sizePlus1);
            // The length (size+1)² + size² = 2·(size+1)·size + 1 holds both blocks.
            this.data = Arrays.CopyOf(data, 2 * sizePlus1 * size + 1);
            this.outOfBoundsValue = outOfBoundsValue;
        }

        public void fill(T value) {
            Arrays.Fill(data, value);
        }

        public T get(int x, int y) {
            var offset = address(x, y);
            return offset < 0
                ? outOfBoundsValue
                : data[offset];
        }

        public void set(int x, int y, T value) {
            var offset = address(x, y);
            // There is no bounds guard here: a cell outside the grid gives index −1, and the array
            // write throws IndexOutOfRangeException.
            data[offset] = value;
        }

        public int address(int x, int y) {
            if ((x & 1) == (y & 1)) {
                // Same parity makes x+y and x−y even, so the halving is exact; with size 2, cell
                // (2,0) gives 1 and 1 and offset 1 + 3·1 = 4.
                var ix = (x + y) / 2;
                var iy = (x - y) / 2;
                if (ix < 0 || iy < 0 || ix >= sizePlus1 || iy >= sizePlus1) {
                    return -1;
                }

                return ix + sizePlus1 * iy;
            }

            {
                // Odd cells subtract one before halving; with size 2, cell (1,0) gives 0 and 0 and
                // offset 9 + 0 = 9.
                var ix = (x + y - 1) / 2;
                var iy = (x - y - 1) / 2;

                if (ix < 0 || iy < 0 || ix >= size || iy >= size) {
                    return -1;
                }

                return sizePlus1Sq + ix + size * iy;
            }
        }

        public PathFindingXY xy(int a) {
            // Negative indices give null, but indices past the array are not checked here or in x
            // and y.
            if (a < 0) {
                return null;
            }

            if (a < sizePlus1Sq) {
                // The remainder is (x+y)/2 and the quotient (x−y)/2, so their sum and difference
                // give back x and y; with size 2, index 4 gives (2,0).
                var iy = a % sizePlus1;
                var ix = a / sizePlus1;
                return new PathFindingXY(iy + ix, iy - ix);
            }

            {
                var ba = a - sizePlus1Sq;
                var iy = ba % size;
                var ix = ba / size;

                return new PathFindingXY(iy + ix + 1, iy - ix);
            }
        }

        public int x(int a) {
            if (a < sizePlus1Sq) {
                var iy = a % sizePlus1;
                var ix = a / sizePlus1;
                return iy + ix;
            }

            {
                var ba = a - sizePlus1Sq;
                var iy = ba % size;
                var ix = ba / size;

                return iy + ix + 1;
            }
        }

        public int y(int a) {
            if (a < sizePlus1Sq) {
                var iy = a % sizePlus1;
                var ix = a / sizePlus1;
                return iy - ix;
            }

            {
                var ba = a - sizePlus1Sq;
                var iy = ba % size;
                var ix = ba / size;

                return iy - ix;
            }
        }
    }
}
