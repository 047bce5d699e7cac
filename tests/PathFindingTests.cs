/*
 * Tests the grid geometry and path-finding pieces. XY distance and interpolation round to whole
 * cells or milli-cells. Two grid-line walks call a visitor for each cell in order. DiamondGrid
 * maps addresses to coordinates both ways. PathObstacles stores diamond-shaped walls and answers
 * ray visibility. SimpleIndexedHeap keeps each item's slot index in step with its place in the
 * heap.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using net.dalnotro.ssg.game.coordinates;
using net.dalnotro.ssg.game.util;
using Xunit;

namespace Dalritro.Tests
{
    public class PathFindingTests
    {
        /// <summary>
        /// Visitor that records every cell it is given and asks the walk to stop after the stopAt
        /// cell.
        /// </summary>
        private class Cells : Grids.GridVisitor
        {
            public readonly List<(int, int)> visited = new List<(int, int)>();
            public (int, int)? stopAt;

            public bool apply(int x, int y)
            {
                visited.Add((x, y));
                // Comparing with a null stopAt is always false, so the walk then runs to its end.
                return (x, y) == stopAt;
            }
        }

        private static List<(int, int)> Line(int fromX, int fromY, int toX, int toY, bool line2 = false, (int, int)? stopAt = null)
        {
            var cells = new Cells { stopAt = stopAt };
            if (line2)
            {
                Grids.traverseGridLine2(cells, fromX, fromY, toX, toY);
            }
            else
            {
                Grids.traverseGridLine(cells, fromX, fromY, toX, toY);
            }
            return cells.visited;
        }

        private static void Wall(PathObstacles obstacles, int x, int y, int size = 1)
        {
            // Walls are placed through milli-cell coordinates, and size sets how far the diamond
            // reaches.
            obstacles.setObstacle(ObstacleType.WALL, new PathFindingXY(x, y).toMilliCell(), size);
        }

        [Fact]
        public void DistanceRoundsAndTowardsInterpolates()
        {
            Assert.Equal(5, XY.distance(new MilliCellXY(0, 0), new MilliCellXY(3, 4)));
            // The distance from (0,0) to (1,1) is √2 ≈ 1.414, rounded to 1.
            Assert.Equal(1, XY.distance(new MilliCellXY(0, 0), new MilliCellXY(1, 1)));
            // The last argument scales the result before rounding: √2 × 1000 gives 1414.
            Assert.Equal(1414, XY.distance(0, 0, 1, 1, 1000));
            // A 48-64-80 triangle scaled by 1000 gives 80000, the same as the milli-cell overload
            // on 48000 and 64000.
            Assert.Equal(80000, XY.distance(0, 0, 48, 64, 1000));
            Assert.Equal(80000, XY.distance(new MilliCellXY(0, 0), new MilliCellXY(48000, 64000)));
            MilliCellXY from = new MilliCellXY(0, 0), to = new MilliCellXY(10, -10);
            // Step 0 returns the start instance and a step at or past the total returns the end
            // instance, not copies.
            Assert.Same(from, XY.towards(from, to, 0, 3));
            Assert.Same(to, XY.towards(from, to, 4, 3));
            // One third of the way to (10, -10) is (3.33, -3.33), which comes back as (3, -3).
            Assert.Equal(new MilliCellXY(3, -3), XY.towards(from, to, 1, 3));
            // 50000 × 100000 is beyond int range, yet the midpoint comes out exact, so the product
            // must not overflow.
            Assert.Equal(new MilliCellXY(50000, 0), XY.towards(from, new MilliCellXY(100000, 0), 50000, 100000));
        }

        [Fact]
        public void GridLineVisitsTheCellsItCrossesInOrder()
        {
            var cells = new[] { (0, 0), (1, 0), (2, 1), (3, 1) };
            // On a shallow line x steps every cell and y changes once, near the middle.
            Assert.Equal(cells, Line(0, 0, 3, 1));
            // Reversing the ends visits the same cells in reverse order.
            Assert.Equal(cells.Reverse(), Line(3, 1, 0, 0));
            Assert.Equal(new[] { (0, 1), (1, 1), (2, 0), (3, 0) }, Line(0, 1, 3, 0));
            Assert.Equal(new[] { (2, 5), (2, 4), (2, 3), (2, 2) }, Line(2, 5, 2, 2));
            // The walk ends at the first cell the visitor returns true for, and that cell is still
            // recorded.
            Assert.Equal(new[] { (0, 0), (1, 0) }, Line(0, 0, 3, 1, stopAt: (1, 0)));
            // the second walk also takes the cells beside each diagonal step
            Assert.Equal(new[] { (0, 0), (1, 0), (0, 1), (1, 1), (2, 1), (1, 2), (2, 2) }, Line(0, 0, 2, 2, true));
        }

        [Fact]
        public void DiamondGridAddressesEachCellOnce()
        {
            // A diamond grid of size 3 holds 4×4 + 3×3 = 25 cells.
            var grid = new DiamondGrid<int>(3, new int[0], -1);
            Assert.Equal(16 + 9, grid.data.Length);
            for (var a = 0; a < grid.data.Length; a++)
            {
                var xy = grid.xy(a);
                Assert.Equal(a, grid.address(xy.x, xy.y));
                Assert.Equal((xy.x, xy.y), (grid.x(a), grid.y(a)));
            }
            // For size 2 (13 cells) the cell (2, 0) sits at address 4.
            Assert.Equal(4, new DiamondGrid<int>(2, new int[0], -1).address(2, 0));
            Assert.Null(grid.xy(-1));
            grid.set(3, 1, 7);
            Assert.Equal(7, grid.get(3, 1));
            // Reads outside the grid return the default given to the constructor, -1 here, while
            // writes outside throw.
            Assert.Equal(-1, grid.get(-1, 0));
            Assert.Equal(-1, grid.get(4, 4));
            Assert.Throws<IndexOutOfRangeException>(() => grid.set(4, 4, 1));
        }

        [Fact]
        public void RayStopsAtTheFirstObstacle()
        {
            var obstacles = new PathObstacles(10);
            // The last argument is a range: with 0 the ray must reach the target cell itself.
            Assert.True(obstacles.isVisible(0, 0, 10, 0, 0));
            Wall(obstacles, 9, 0);
            // A wall one cell before the target blocks a range-0 ray.
            Assert.False(obstacles.isVisible(0, 0, 10, 0, 0));
            // a wall within range - 1 of the target still lets the target be seen, a blocked start never
            Assert.True(obstacles.isVisible(0, 0, 10, 0, 3));
            // A ray that starts inside a wall is never visible.
            Assert.False(obstacles.isVisible(9, 0, 10, 0, 3));
            Wall(obstacles, 3, 0);
            // The wall at x = 3 is further than range - 1 = 2 from the target, so it blocks.
            Assert.False(obstacles.isVisible(0, 0, 10, 0, 3));
            Assert.False(obstacles.isVisible(new PathFindingXY(0, 0), new PathPoint(new PathFindingXY(10, 0), PathAction.MOVE)));
        }

        [Fact]
        public void ObstaclesAreDiamondsAndTheOutsideIsImpassable()
        {
            var obstacles = new PathObstacles(10);
            // Size 2 marks the centre and its four edge neighbours; diagonal cells such as (4, 1)
            // stay empty.
            Wall(obstacles, 5, 0, 2);
            foreach (var (x, y) in new[] { (5, 0), (4, 0), (6, 0), (5, 1), (5, -1) })
            {
                Assert.Equal(ObstacleType.WALL, obstacles.get(x, y));
                // isWall takes rotated milli coordinates: cell (5, 0) is checked at (250, 250),
                // (5, 1) at (300, 200).
                Assert.True(obstacles.isWall((x + y) * 50, (x - y) * 50));
            }
            Assert.Equal(ObstacleType.EMPTY, obstacles.get(4, 1));
            // Cells outside the grid read as IMPASSABLE, by coordinates or by a single address.
            Assert.Equal(ObstacleType.IMPASSABLE, obstacles.get(-1, 0));
            Assert.Equal(ObstacleType.IMPASSABLE, obstacles.get(-1));
            // Outside the grid counts as impassable but not as a wall.
            Assert.False(obstacles.isWall(-1000, 0));
        }

        [Fact]
        public void RayCannotSlipBetweenDiagonalWalls()
        {
            var obstacles = new PathObstacles(10);
            Wall(obstacles, 4, 0);
            // With one wall at (4, 0), the diagonal ray from (2, 0) to (4, 2) gets through.
            Assert.True(obstacles.isVisible(2, 0, 4, 2, 0));
            Wall(obstacles, 3, 0);
            Wall(obstacles, 2, 1);
            // Walls at (3, 0) and (2, 1) touch only at a corner, and the ray is still blocked
            // between them.
            Assert.False(obstacles.isVisible(2, 0, 4, 2, 0));
        }

        private static PathItem Item(int x, int priority)
        {
            // Only x and the priority matter here; the other path fields are left empty.
            return new PathItem(x, 0).set(priority, 0, null, null, 0);
        }

        private static List<int> PollAll(SimpleIndexedHeap<PathItem> heap)
        {
            var order = new List<int>();
            for (PathItem item; (item = heap.poll()) != null; )
            {
                // A polled item's index is reset to -1, marking it as out of the heap.
                Assert.Equal(-1, item.getIndex());
                order.Add(item.priority);
            }
            return order;
        }

        [Fact]
        public void HeapPollsLowestPriorityFirst()
        {
            var heap = new SimpleIndexedHeap<PathItem>(0);
            foreach (var p in new[] { 5, 1, 4, 2, 3, 0 })
            {
                heap.add(Item(p, p));
            }
            Assert.Equal(6, heap.size());
            for (var i = 0; i < heap.size(); i++)
            {
                // Each item's stored index equals its slot in the heap array.
                Assert.Equal(i, heap.get(i).getIndex());
            }
            Assert.Equal(new[] { 0, 1, 2, 3, 4, 5 }, PollAll(heap));
            Assert.Null(heap.poll());
        }

        [Fact]
        public void HeapReordersChangedPriorities()
        {
            var heap = new SimpleIndexedHeap<PathItem>();
            var items = new[] { 10, 20, 30, 40, 50 }.Select((p, i) => Item(i, p)).ToArray();
            foreach (var item in items)
            {
                heap.add(item);
            }
            items[4].priority = 5;
            // After a priority changes, heapifySingle must be called for that item so the heap
            // order holds again.
            heap.heapifySingle(items[4]);
            items[0].priority = 45;
            heap.heapifySingle(items[0]);
            // 50 → 5 and 10 → 45 give the poll order 5, 20, 30, 40, 45.
            Assert.Equal(new[] { 5, 20, 30, 40, 45 }, PollAll(heap));

            foreach (var item in items)
            {
                heap.add(item);
                // Priorities change after the items are added, which breaks the heap order until
                // heapifyAll: 45, 20, 30, 40, 5 become 55, 80, 70, 60, 95.
                item.priority = 100 - item.priority;
            }
            heap.heapifyAll();
            Assert.Equal(new[] { 55, 60, 70, 80, 95 }, PollAll(heap));

            heap.add(items[0]);
            heap.clear();
            Assert.Equal(0, heap.size());
            // clear also resets the index of every item it held.
            Assert.Equal(-1, items[0].getIndex());
        }
    }
}
