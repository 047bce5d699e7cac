/*
 * Tests the spatial helpers. SimpleHashSet is an open-addressing set keyed by a caller's hash.
 * Grid files entities into square sectors and walks them around a point. Disperser places a unit
 * on its range circle round a target, away from allies already added. The visitors here record
 * everything they see and return true to stop a walk, and the walk's result tells whether it was
 * stopped.
 */
using System;
using System.Collections.Generic;
using net.dalnotro.ssg.game.coordinates;
using net.dalnotro.ssg.game.util;
using net.dalnotro.ssg.util;
using Xunit;

namespace Dalritro.Tests
{
    public class GridTests
    {
        /// <summary>
        /// Values 0 to 9 share hash 0, 10 to 19 share hash 1 and so on, forcing collisions.
        /// </summary>
        private class TensHash : Grids.HashProvider<int>
        {
            public int hash(int v)
            {
                return v / 10;
            }
        }

        private class Visit<T> : Grids.EntityVisitor<T>
        {
            public readonly List<T> seen = new List<T>();
            private readonly Func<T, bool> accept;

            public Visit(Func<T, bool> accept = null)
            {
                this.accept = accept;
            }

            public bool visit(T entity)
            {
                seen.Add(entity);
                // Returning true stops the walk; with no accept function every entity is seen.
                return accept != null && accept(entity);
            }
        }

        private class Sectors : Grids.SectorVisitor
        {
            public readonly List<int> seen = new List<int>();
            public int stopAt = -1;

            public bool visit(int sectorNum)
            {
                seen.Add(sectorNum);
                return sectorNum == stopAt;
            }
        }

        private class Check : Disperser.Checker
        {
            public Func<int, int, bool> allow = (x, y) => true;

            public bool check(int x, int y)
            {
                return allow(x, y);
            }
        }

        private class Unit : BaseXY
        {
            private int x, y;

            public Unit(int x, int y)
            {
                this.x = x;
                this.y = y;
            }

            public int getX()
            {
                return x;
            }

            public int getY()
            {
                return y;
            }

            /// <summary>
            /// Copies another Unit's coordinates, so updatePosition can be given a fresh Unit as
            /// the target position.
            /// </summary>
            public void updateXY(object xy)
            {
                var p = (Unit) xy;
                x = p.x;
                y = p.y;
            }
        }

        [Fact]
        public void HashSetAddsFindsAndRemoves()
        {
            var set = new SimpleHashSet<int>(new TensHash(), 2);
            for (var i = 0; i < 50; i++)
            {
                Assert.True(set.add(i));
            }
            Assert.False(set.add(7));
            Assert.Equal(50, set.size());
            Assert.True(set.remove(7));
            Assert.False(set.remove(7));
            Assert.False(set.contains(7) || set.contains(50));
            var visit = new Visit<int>(v => v == 42);
            // Hash 4 covers 40 to 49; the walk goes through them in order and stops at 42,
            // returning true.
            Assert.True(set.visitAllByHash(4, visit));
            Assert.Equal(new[] { 40, 41, 42 }, visit.seen);
            set.clear();
            Assert.True(set.isEmpty());
            Assert.False(set.contains(8));
        }

        [Fact]
        public void DeletingKeepsTheRestOfAWrappingRunReachable()
        {
            // in a 16-slot table hash 1 lands in the last slot, so 11 and 12 wrap round to slots 0 and 2
            SimpleHashSet<int> Set()
            {
                var s = new SimpleHashSet<int>(new TensHash(), 6);
                foreach (var v in new[] { 10, 11, 0, 12 })
                {
                    s.add(v);
                }
                return s;
            }
            var set = Set();
            // Removing 10 from the front of the run must not cut off 11, 0 and 12 behind it.
            set.remove(10);
            Assert.True(set.contains(11) && set.contains(0) && set.contains(12));
            set = Set();
            // removeAllIf drops every value the visitor accepts, here 10 and 11.
            set.removeAllIf(new Visit<int>(v => v == 10 || v == 11));
            Assert.Equal(2, set.size());
            Assert.False(set.contains(11));
            Assert.True(set.contains(0) && set.contains(12));
        }

        [Fact]
        public void GridVisitsTheSectorsAroundAPoint()
        {
            // With bounds 0 to 1000 and sectors of 100, the sectors are numbered row * 10 +
            // column, so sector 21 is column 1, row 2, centred at (150, 250).
            var grid = new Grid<Unit>(0, 1000, 100);
            Unit a = new Unit(50, 50), b = new Unit(150, 150), far = new Unit(-500, 5000);
            grid.add(a);
            grid.add(b);
            grid.add(far);
            var visit = new Visit<Unit>();
            // The square from 40 to 80 lies in sector 0 alone; nothing is accepted, so the walk
            // returns false.
            Assert.False(grid.visitInRadius(60, 60, 20, visit));
            Assert.Equal(new[] { a }, visit.seen);
            visit = new Visit<Unit>();
            // The square from 40 to 160 touches sectors 0, 1, 10 and 11. a is seen although it is
            // 70.7 from (100, 100), beyond the radius, because entities are picked by sector
            // rather than by exact distance.
            grid.visitInRadius(100, 100, 60, visit);
            Assert.Equal(new[] { a, b }, visit.seen);
            visit = new Visit<Unit>(u => true);
            Assert.True(grid.visitInRadius(100, 100, 60, visit));
            Assert.Equal(new[] { a }, visit.seen);
            // positions off the world fall into the border sectors
            visit = new Visit<Unit>();
            // far is clamped into corner sector 90 (column 0, row 9), and (0, 1000) clamps there
            // too.
            grid.visitInRadius(0, 1000, 10, visit);
            Assert.Equal(new[] { far }, visit.seen);

            var sectors = new Sectors();
            Assert.False(grid.visitSectorsInRadius(150, 150, 60, sectors));
            // The square from 90 to 210 spans columns and rows 0 to 2, visited row by row.
            Assert.Equal(new[] { 0, 1, 2, 10, 11, 12, 20, 21, 22 }, sectors.seen);
            sectors = new Sectors { stopAt = 11 };
            Assert.True(grid.visitSectorsInRadius(150, 150, 60, sectors));
            Assert.Equal(new[] { 0, 1, 2, 10, 11 }, sectors.seen);
            Assert.Equal((150f, 250f), (grid.getSectorCenterX(21), grid.getSectorCenterY(21)));
        }

        [Fact]
        public void GridFollowsMovesAndRejectsDuplicates()
        {
            var grid = new Grid<Unit>(0, 1000, 100);
            var a = new Unit(50, 50);
            grid.add(a);
            Assert.Throws<BadException>(() => grid.add(a));
            // After the move, a is filed under its new sector, so its old position finds nothing.
            grid.updatePosition(a, new Unit(850, 60));
            var visit = new Visit<Unit>();
            grid.visitInRadius(50, 50, 10, visit);
            Assert.Empty(visit.seen);
            grid.updatePosition(a, new Unit(860, 70));
            grid.visitInRadius(860, 70, 10, visit);
            Assert.Equal(new[] { a }, visit.seen);
            grid.remove(a);
            Assert.Throws<BadException>(() => grid.remove(a));
        }

        [Fact]
        public void DisperserPutsTheUnitOnTheRangeCircleAwayFromAllies()
        {
            var disperser = new Disperser(10000, 500, 100);
            MilliCellXY target = new MilliCellXY(5000, 5000), inRange = new MilliCellXY(5000, 5500), far = new MilliCellXY(5000, 8000);
            var check = new Check();
            // A unit already within the 1000 range (here 500 away) comes back as the same object.
            Assert.Same(inRange, disperser.findPos(inRange, target, 1000, 100, check));
            // Out of range, the unit goes to the circle point facing it: 1000 from the target
            // toward (5000, 8000) is (5000, 6000), however far away it starts.
            Assert.Equal(new MilliCellXY(5000, 6000), disperser.findPos(far, target, 1000, 100, check));
            Assert.Equal(new MilliCellXY(5000, 6000), disperser.findPos(new MilliCellXY(5000, 55000), target, 1000, 100, check));
            disperser.add(5000, 6000, 1, 100);
            Assert.Equal(1, disperser.count(5000, 6000, 100));
            Assert.Equal(0, disperser.count(5000, 6250, 100));
            // The counts fit distance against the summed radii: 250 is over 100 + 100 but under
            // 100 + 200.
            Assert.Equal(1, disperser.count(5000, 6250, 200));
            // 62 steps round the circle: the first step either way still overlaps the ally
            Assert.Equal(new MilliCellXY(5201, 5979), disperser.findPos(far, target, 1000, 100, check));
            check.allow = (x, y) => x < 5000;
            Assert.Equal(new MilliCellXY(4799, 5979), disperser.findPos(far, target, 1000, 100, check));
            check.allow = (x, y) => false;
            // When the check refuses every spot, the plain circle point is returned despite the
            // ally.
            Assert.Equal(new MilliCellXY(5000, 6000), disperser.findPos(far, target, 1000, 100, check));
            // The same entry can't be added twice at one spot; removing it empties that spot.
            Assert.Throws<BadException>(() => disperser.add(5000, 6000, 1, 100));
            disperser.remove(5000, 6000, 1, 100);
            Assert.Equal(0, disperser.count(5000, 6000, 100));
        }
    }
}
