/*
 * Integer 2D points whose subclasses supply newInstance, so the static helpers in XY return the
 * caller's own point type. The helpers cover sums, truncated Euclidean distance, squared distance
 * in long, range tests, stepping a fraction of the way between two points and projecting a point
 * onto a circle. They build every new point through newInstance and never modify their inputs.
 */
using net.dalnotro.ssg.game.coordinates;
using net.dalnotro.ssg.util;

namespace net.dalnotro.ssg.game.coordinates {
    public abstract class XY<ImplXY> where ImplXY : XY<ImplXY> {
        public readonly int x;

        public readonly int y;

        public XY(int x, int y) {
            this.x = x;
            this.y = y;
        }

        public override string ToString() {
            return "(" + x + ", " + y + ")";
        }

        public override bool Equals(object o) {
            if (this == o) {
                return true;
            }
            // Requires the exact runtime type, so two different subclasses with the same x and y
            // are unequal.
            if (o == null || GetType() != o.GetType()) {
                return false;
            }

            var xY = (XY<ImplXY>) o;

            if (x != xY.x) {
                return false;
            }
            if (y != xY.y) {
                return false;
            }

            return true;
        }

        public override int GetHashCode() {
            var result = x;
            // Kept consistent with Equals; for example, (2, 3) hashes to 31·2 + 3 = 65.
            result = 31 * result + y;

            return result;
        }

        protected internal abstract ImplXY newInstance(int x, int y);
    }

    public static class XY {
        public static int distance<T>(T a, T b) where T : XY<T> {
            int dx = a.x - b.x, dy = a.y - b.y;
            // The 0.5 is added under the root before truncating: dx 3, dy 4 gives √25.5 ≈ 5.05 →
            // 5, and dx 1, dy 1 gives √2.5 ≈ 1.58 → 1.
            return (int) System.Math.Sqrt(0.5 + (double) dx * dx + (double) dy * dy);
        }

        public static int distance(int ax, int ay, int bx, int by, int precision) {
            // Deltas are scaled by precision first, so the result is in 1/precision units:
            // precision 10 with deltas 1 and 1 gives √200.5 ≈ 14.16 → 14.
            int dx = precision * (ax - bx), dy = precision * (ay - by);
            return (int)System.Math.Sqrt(0.5 + (double) dx * dx + (double) dy * dy);
        }

        public static T towards<T>(T from, T to, long step, long total) where T : XY<T> {
            if (step == 0) {
                return from;
            }
            if (step >= total) {
                return to;
            }
            // step is long, so the products are formed in long before dividing. From (0,0) to
            // (10,20) at step 1 of 4 this gives (2,5), because the division truncates toward zero.
            return from.newInstance((int) (from.x + (to.x - from.x) * step / total), (int) (from.y + (to.y - from.y) * step / total));
        }

        public static T add<T>(T a, T b) where T : XY<T> {
            return a.newInstance(a.x + b.x, a.y + b.y);
        }

        public static T add<T>(T a, int b) where T : XY<T> {
            return a.newInstance(a.x + b, a.y + b);
        }

        public static T sub<T>(T a, T b) where T : XY<T> {
            return a.newInstance(a.x - b.x, a.y - b.y);
        }

        /// <summary>
        /// Squared distance in long, so deltas past 46340 do not overflow it.
        /// </summary>
        public static long distance2<T>(T a, T b) where T : XY<T> {
            long dx = a.x - b.x, dy = a.y - b.y;
            return dx * dx + dy * dy;
        }

        public static bool isInRange<T>(T a, T b, int range) where T : XY<T> {
            // Compares squared values to avoid a square root, and a point exactly at range counts
            // as in range.
            return distance2(a, b) <= (range * range);
        }

        public static bool isInRange(int x1, int y1, int x2, int y2, int range) {
            return distance2(x1, y1, x2, y2) <= (range * range);
        }

        public static long distance2(int x1, int y1, int x2, int y2) {
            long dx = x1 - x2;
            long dy = y1 - y2;
            return dx * dx + dy * dy;
        }

        /**
     * calculates positions for attacker units that would be the most
     * close to eye position
     */
        public static T nearestPointOnCircle<T>(T center, int r, T eye) where T : XY<T> {
            // An eye on the centre gives no direction, so a fixed point r to the +x side is
            // returned.
            if (eye.Equals(center) || r == 0) {
                return center.newInstance(center.x + r, center.y);
            }
            var dx = eye.x - center.x;
            var dy = eye.y - center.y;
            // Scales the eye offset to length r: centre (0,0), r 5 and eye (6,8) give m 0.5 and
            // the point (3,4). The int casts truncate toward zero.
            var m = r / System.Math.Sqrt((double) dx * dx + (double) dy * dy);
            return center.newInstance(center.x + (int) (dx * m), center.y + (int) (dy * m));
        }
    }
}
