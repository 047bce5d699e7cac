// Stand-in for Earcut, the polygon triangulation library that GoMapLoader calls: hands the ring and
// its holes to NetTopologySuite's PolygonTriangulator and maps the triangles' corners back to
// vertex indices of the input.
using System.Collections.Generic;
using NetTopologySuite.Algorithm;
using NetTopologySuite.Geometries;
using NetTopologySuite.Triangulate.Polygon;

public static class Earcut
{
    /// <summary>
    /// data holds the vertices of the outer ring and then of each hole (dim numbers a vertex,
    /// x and y first); holeIndices are the vertex offsets where the holes start. Rings arrive
    /// closed. Triangles are wound like the outer ring.
    /// </summary>
    public static List<int> earcut(double[] data, int[] holeIndices, int dim)
    {
        var factory = new GeometryFactory();
        var indices = new Dictionary<Coordinate, int>();
        var rings = new List<LinearRing>();
        int count = data.Length / dim;
        for (int r = 0; r <= holeIndices.Length; r++)
        {
            int start = r == 0 ? 0 : holeIndices[r - 1];
            int end = r < holeIndices.Length ? holeIndices[r] : count;
            var coordinates = new Coordinate[end - start];
            for (int i = start; i < end; i++)
            {
                coordinates[i - start] = new Coordinate(data[i * dim], data[i * dim + 1]);
                indices.TryAdd(coordinates[i - start], i);
            }
            rings.Add(factory.CreateLinearRing(coordinates));
        }
        bool ccw = Orientation.IsCCW(rings[0].CoordinateSequence);
        var triangles = new List<int>();
        var result = PolygonTriangulator.Triangulate(factory.CreatePolygon(rings[0], rings.GetRange(1, rings.Count - 1).ToArray()));
        for (int t = 0; t < result.NumGeometries; t++)
        {
            var corners = result.GetGeometryN(t).Coordinates;
            bool flip = Orientation.IsCCW(corners) != ccw;
            triangles.Add(indices[corners[0]]);
            triangles.Add(indices[corners[flip ? 2 : 1]]);
            triangles.Add(indices[corners[flip ? 1 : 2]]);
        }
        return triangles;
    }
}
