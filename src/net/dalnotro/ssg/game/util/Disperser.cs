/*
 * Spreads ally units around a target so that their attack spots overlap as little as possible.
 * Each unit's chosen spot and radius is registered in a sector grid with add and dropped with
 * remove. count sums the registered circles that touch a given circle. findPos projects the unit
 * onto the attack-range circle around the target, then walks that circle in both directions,
 * scoring each candidate with count, until a free spot turns up or the steps run out.
 */
using net.dalnotro.ssg.game.coordinates;
using net.dalnotro.ssg.util;

namespace net.dalnotro.ssg.game.util {

    public class Disperser {
        /// <summary>
        /// Grid over 0..worldSize whose entries match by value, so remove needs exactly the values
        /// that were given to add, and adding an equal entry twice dies.
        /// </summary>
        private readonly Grid<AttackPos> allyAttackPositions;

        /// <summary>
        /// Largest radius any registered unit may have; count widens its sector search by it so
        /// that no touching circle is missed.
        /// </summary>
        private readonly int maxUnitRadius;

        /// <summary>
        /// A single visitor that count re-initialises on each call, so calls to count must not
        /// overlap or run in parallel.
        /// </summary>
        private readonly Visitor visitor = new Visitor();

        public Disperser(int worldSize, int sectorSize, int maxUnitRadius) {
            this.maxUnitRadius = maxUnitRadius;
            allyAttackPositions = new Grid<AttackPos>(0, worldSize, sectorSize);
        }

        /// <param name="x"> целевая x координата юнита, которого нужно распихать </param>
        /// <param name="y"> целевая y координата юнита, которого нужно распихать </param>
        /// <param name="unitId"> id юнита, которого нужно распихать </param>
        /// <param name="unitRadius"> радиус юнита, которого нужно распихать </param>
        public virtual void add(int x, int y, int unitId, int unitRadius) {
            allyAttackPositions.add(new AttackPos(x, y, unitId, unitRadius));
        }

        public virtual void remove(int x, int y, int unitId, int unitRadius) {
            allyAttackPositions.remove(new AttackPos(x, y, unitId, unitRadius));
        }

        ///    NB!!! Поиск ведётся только в секторах, которые покрывает радиус атаки. Если есть юнит, который
        ///    находится далеко за пределами радиуса атаки, то число его соединений учтено не будет.
        /// <param name="x"> текущая x координата юнита, которого нужно распихать </param>
        /// <param name="y"> текущая y координата юнита, которого нужно распихать </param>
        /// <param name="unitRadius"> радиус юнита, которого нужно распихать </param>
        /// <returns> число союзников близко к указанной координате с учётом их и юнита, которого распихиваем - их радиусов </returns>
        public virtual int count(int x, int y, int unitRadius) {
            // Circles touch when their centres are within the sum of the radii; a unit of radius 5
            // and an ally of radius 3 that are 8 apart give 64 ≤ 64 and count.
            allyAttackPositions.visitInRadius(x, y, unitRadius + maxUnitRadius, visitor.init(x, y, unitRadius));
            return visitor.getCount();
        }

        public virtual MilliCellXY findPos(MilliCellXY pos, MilliCellXY target, int attackRange, int unitRadius, Checker checker) {
            if (XY.isInRange(pos, target, attackRange)) {
                // Already within attack range, so the current position is kept.
                return pos;
            }
            var dx = pos.x - target.x;
            var dy = pos.y - target.y;
            // Projects pos onto the attack-range circle: target (0,0), pos (300,400) and range 100
            // give m 0.2 and the point (60,80). The unrounded offset is kept for the rotations.
            var m = attackRange / System.Math.Sqrt((double) dx * dx + (double) dy * dy);
            var targetDxF = dx * m;
            var targetDyF = dy * m;
            var x = target.x + (int) (targetDxF);
            var y = target.y + (int) (targetDyF);
            var c = count(x, y, unitRadius);
            if (c == 0) {
                return new MilliCellXY(x, y);
            }
            var minCountX = x;
            var minCountY = y;
            var minCount = c;

            // Steps are about one unit radius along the arc: range 100 and radius 10 give 62 steps
            // of about 0.101 rad. Each direction gets 62 / 4 = 15 of them, about 87°.
            var stepCount = (int) (attackRange * System.Math.PI * 2 / unitRadius);
            var stepAngle = 2 * System.Math.PI / stepCount;
            var stepCos = System.Math.Cos(stepAngle);
            var stepSin = System.Math.Sin(stepAngle);
            var counterclockwise = stepCount / 4;
            var targetCounterclockwiseDxF = targetDxF;
            var targetCounterclockwiseDyF = targetDyF;
            var clockwise = stepCount / 4;
            var targetClockwiseDxF = targetDxF;
            var targetClockwiseDyF = targetDyF;
            // The two arms advance alternately, so spots near the first projection are tried
            // before distant ones on either side.
            while (counterclockwise > 0 || clockwise > 0) {
                if (counterclockwise > 0) {
                    // Rotates the float offset by a fixed angle and truncates only the candidate
                    // point, so rounding does not build up over the steps; the other arm rotates
                    // by the opposite angle.
                    var nextTargetCounterclockwiseDx = targetCounterclockwiseDxF * stepCos + stepSin * targetCounterclockwiseDyF;
                    var nextTargetCounterclockwiseDy = targetCounterclockwiseDyF * stepCos - stepSin * targetCounterclockwiseDxF;
                    targetCounterclockwiseDxF = nextTargetCounterclockwiseDx;
                    targetCounterclockwiseDyF = nextTargetCounterclockwiseDy;
                    x = target.x + (int) (nextTargetCounterclockwiseDx);
                    y = target.y + (int) (nextTargetCounterclockwiseDy);
                    // A rejected point ends this arm for good, while the other arm keeps going.
                    if (!checker.check(x, y)) {
                        counterclockwise = 0;
                    }
                    else {
                        c = count(x, y, unitRadius);
                        // Strict less-than keeps the earliest of equally crowded spots, and a free
                        // spot returns at once.
                        if (c < minCount) {
                            if (c == 0) {
                                return new MilliCellXY(x, y);
                            }
                            minCount = c;
                            minCountX = x;
                            minCountY = y;
                        }
                        --counterclockwise;
                    }
                }
                if (clockwise > 0) {
                    var nextTargetClockwiseDx = targetClockwiseDxF * stepCos - stepSin * targetClockwiseDyF;
                    var nextTargetClockwiseDy = targetClockwiseDyF * stepCos + stepSin * targetClockwiseDxF;
                    targetClockwiseDxF = nextTargetClockwiseDx;
                    targetClockwiseDyF = nextTargetClockwiseDy;
                    x = target.x + (int) (nextTargetClockwiseDx);
                    y = target.y + (int) (nextTargetClockwiseDy);
                    if (!checker.check(x, y)) {
                        clockwise = 0;
                    }
                    else {
                        c = count(x, y, unitRadius);
                        if (c < minCount) {
                            if (c == 0) {
                                return new MilliCellXY(x, y);
                            }
                            minCount = c;
                            minCountX = x;
                            minCountY = y;
                        }
                        --clockwise;
                    }
                }
            }
            // No free spot was found within a quarter turn either way, so the least crowded spot
            // tried is returned, the first projection included.
            return new MilliCellXY(minCountX, minCountY);
        }

        /// <summary>
        /// Counts entries whose circle touches the one given to init. init resets the count and
        /// returns the visitor so it can be passed straight to visitInRadius.
        /// </summary>
        public class Visitor : Grids.EntityVisitor<AttackPos> {
            private int x;

            private int y;

            private int radius;

            private int count;

            public virtual Visitor init(int x, int y, int radius) {
                this.x = x;
                this.y = y;
                this.radius = radius;
                count = 0;
                return this;
            }

            public virtual int getCount() {
                return count;
            }

            public virtual bool visit(AttackPos pos) {
                if (XY.isInRange(x, y, pos.x, pos.y, radius + pos.unitRadius)) {
                    ++count;
                }
                // Returning false never asks the grid to stop, so every entry in the searched
                // sectors is tested.
                return false;
            }
        }

        public class AttackPos : BaseXY {
            public readonly int x;

            public readonly int y;

            public readonly int unitId;

            public readonly int unitRadius;

            public AttackPos(int x, int y, int unitId, int unitRadius) {
                this.x = x;
                this.y = y;
                this.unitId = unitId;
                this.unitRadius = unitRadius;
            }

            public virtual int getX() {
                return x;
            }

            public virtual int getY() {
                return y;
            }

            public virtual void updateXY(object xy) {
                // Entries are never moved in place: a moved unit needs remove with its old values,
                // then add with the new ones.
                throw BadException.die("not implemented!");
            }

            /// <summary>
            /// Equal only when position, unit id and radius all match, which is what lets remove
            /// find the entry.
            /// </summary>
            public override bool Equals(object o) {
                if (this == o) {
                    return true;
                }
                if (o == null || GetType() != o.GetType()) {
                    return false;
                }

                var xy = (AttackPos) o;

                if (x != xy.x) {
                    return false;
                }
                if (y != xy.y) {
                    return false;
                }
                if (unitId != xy.unitId) {
                    return false;
                }
                if (unitRadius != xy.unitRadius) {
                    return false;
                }

                return true;
            }

            public override int GetHashCode() {
                var result = x;
                result = 31 * result + y;
                result = 31 * result + unitId;
                result = 31 * result + unitRadius;
                return result;
            }
        }

        /// <summary>
        /// The caller's test of whether a candidate point may be used; false stops the walk in that
        /// direction.
        /// </summary>
        public interface Checker {
            bool check(int x, int y);
        }
    }
}
