using System;
using System.Linq;
using Xunit;

namespace Dalritro.Tests
{
    public class GoMapTilesTests
    {
        [Fact]
        public void EarcutTriangulatesAPolygonWithAHole()
        {
            // A closed 10x10 square with a closed 4x4 hole, wound the other way.
            double[] data = { 0, 0, 10, 0, 10, 10, 0, 10, 0, 0, 3, 3, 3, 7, 7, 7, 7, 3, 3, 3 };
            var triangles = Earcut.earcut(data, new[] { 5 }, 2);

            Assert.Equal(0, triangles.Count % 3);
            double area = 0;
            for (int i = 0; i < triangles.Count; i += 3)
            {
                int a = triangles[i] * 2, b = triangles[i + 1] * 2, c = triangles[i + 2] * 2;
                double signed = ((data[b] - data[a]) * (data[c + 1] - data[a + 1]) - (data[c] - data[a]) * (data[b + 1] - data[a + 1])) / 2;
                // Wound like the outer ring (counter-clockwise here).
                Assert.True(signed > 0);
                area += signed;
            }
            Assert.Equal(100 - 16, area, 6);
        }
    }
}
