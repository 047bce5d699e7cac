/*
 * A spatial hash that buckets entities by the square sector their x, y falls in, so range queries
 * touch only nearby sectors. SectorHashProvider gives SimpleHashSet the sector number as the hash.
 * visitInRadius and visitSectorsInRadius walk the square of sectors around a point, and
 * updatePosition moves an entity to another bucket when it crosses a sector border.
 */
using net.dalnotro.ssg.game.coordinates;
using net.dalnotro.ssg.util;

namespace net.dalnotro.ssg.game.util {

    public class Grid<T> where T : BaseXY {
        private readonly SimpleHashSet<T> sectors;

        private readonly int minCoordinate;

        private readonly int maxCoordinate;

        private readonly int sectorSize;

        private readonly int sectorsCount;

        public Grid(int minCoordinate, int maxCoordinate, int sectorSize) {
            this.minCoordinate = minCoordinate;
            this.maxCoordinate = maxCoordinate;
            this.sectorSize = sectorSize;
            // sectorsCount is the number of sectors per axis and sets the row stride used by
            // toSectorNum and the centre getters.
            this.sectorsCount = M.divideUp(maxCoordinate - minCoordinate, sectorSize);
            // Bucket keys come from each entity's current coordinates, so coordinates must only
            // change through updatePosition, or the set looks in the wrong sector.
            this.sectors = new SimpleHashSet<T>(new SectorHashProvider(this), 32);
        }

        private sealed class SectorHashProvider : Grids.HashProvider<T> {
            private readonly Grid<T> _enclosing;

            public SectorHashProvider(Grid<T> _enclosing) {
                this._enclosing = _enclosing;
            }

            public int hash(T v) {
                return _enclosing.getSectorNum(v.getX(), v.getY());
            }
        }

        public virtual int getSectorSize() {
            return sectorSize;
        }

        public virtual void add(T entity) {
            if (!sectors.add(entity)) {
                // The set refuses an entry equal to one it already holds, and that refusal dies
                // here.
                throw BadException.die("Already exists in sector, entity: " + entity);
            }
        }

        public virtual void remove(T entity) {
            if (!sectors.remove(entity)) {
                throw BadException.die("Not exists in sector, entity: " + entity);
            }
        }

        public virtual int getSectorsCount() {
            return sectorsCount;
        }

        public virtual int getSectorNum(int x, int y) {
            var sx = toSectorCoord(x);
            var sy = toSectorCoord(y);
            return toSectorNum(sx, sy);
        }

        public virtual int toSectorCoord(int v) {
            // Subtracts minCoordinate from the value M.clamp returns, then divides by sectorSize;
            // with minCoordinate 0 and sectorSize 100, the value 250 lands in sector coordinate 2.
            return (M.clamp(v, minCoordinate, maxCoordinate - sectorSize) - minCoordinate) / sectorSize;
        }

        public virtual int toSectorNum(int sx, int sy) {
            // Row-major numbering; with 10 sectors per axis, (3,2) is sector 23.
            return sy * sectorsCount + sx;
        }

        public virtual float getSectorCenterX(int sectorNum) {
            var sx = sectorNum % sectorsCount;
            // Inverse of toSectorNum: sector 23 with 10 per axis, minCoordinate 0 and size 100 is
            // column 3, with centre x 350. The 2f keeps the half for odd sizes.
            return minCoordinate + sx * sectorSize + sectorSize / 2f;
        }

        public virtual float getSectorCenterY(int sectorNum) {
            var sy = sectorNum / sectorsCount;
            return minCoordinate + sy * sectorSize + sectorSize / 2f;
        }

        /// <param name="x"> the x coordinate of center </param>
        /// <param name="y"> the y coordinate of center </param>
        /// <param name="r"> the radius </param>
        /// <param name="visitor"> the visitor </param>
        /// <returns> visitor결과 </returns>
        public virtual bool visitInRadius(int x, int y, int r, Grids.EntityVisitor<T> visitor) {
            // Covers the square x±r, y±r rather than a circle, so visitors must test the real
            // distance themselves.
            var sx1 = toSectorCoord(x - r);
            var sy1 = toSectorCoord(y - r);
            var sx2 = toSectorCoord(x + r);
            var sy2 = toSectorCoord(y + r);
            for (var sy = sy1; sy <= sy2; ++sy) {
                for (var sx = sx1; sx <= sx2; ++sx) {
                    var sectorNum = toSectorNum(sx, sy);
                    // Stops at the first sector whose visit reports true and passes that result
                    // on.
                    if (sectors.visitAllByHash(sectorNum, visitor)) {
                        return true;
                    }
                }
            }

            return false;
        }

        public virtual bool visitSectorsInRadius(int x, int y, int r, Grids.SectorVisitor visitor) {
            var sx1 = toSectorCoord(x - r);
            var sy1 = toSectorCoord(y - r);
            var sx2 = toSectorCoord(x + r);
            var sy2 = toSectorCoord(y + r);
            for (var sy = sy1; sy <= sy2; ++sy) {
                for (var sx = sx1; sx <= sx2; ++sx) {
                    var sectorNum = toSectorNum(sx, sy);
                    if (visitor.visit(sectorNum)) {
                        return true;
                    }
                }
            }

            return false;
        }

        public virtual void updatePosition(T entity, object newPos) {
            // The old sector is read before updateXY changes the coordinates, because after that
            // the hash already points at the new sector.
            var oldSectorNum = getSectorNum(entity.getX(), entity.getY());
            entity.updateXY(newPos);
            var newSectorNum = getSectorNum(entity.getX(), entity.getY());
            // Buckets move only when the sector number changes, so moves inside one sector need no
            // set update.
            if (oldSectorNum != newSectorNum) {
                sectors.update(entity, oldSectorNum);
            }
        }
    }
}
