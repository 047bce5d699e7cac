/*
 * Turns a map tile into mesh data. Load reads the tile's bytes from a disk cache or downloads
 * them, then DoInThreadPool runs gunzip, the TileFormat parse and BuildMeshes on a pool thread and
 * hands the layers or an error text back through the coroutine. BuildMeshes swaps each styled
 * polygon or line feature for a MeshGoFeature whose GoMesh vertices are in tile units, with
 * heights divided by the tile's metre size. PolygonMesh uses Earcut for flat surfaces, and
 * LinestringTriangulator builds mitred line strips with optional round caps and vertical wall
 * tapes. GoMesh.CreateObject later turns that data into a GameObject, and MapPosition is a
 * separate read-only pair of a LatLon and an offset.
 */
using UnityEngine;
using System.Collections;
using System;
using System.IO;
using GoMap.Scripts;
using System.Collections.Generic;
using System.IO.Compression;
using Sharpen;
using net.dalnotro.ssg.game.go;
using game.util;

namespace GoMap.Scripts
{
    public static class GoMapLoader
    {
        /// <summary>
        /// Prefixed only to download errors reported by Load, so a handler can tell network
        /// failures apart from exceptions thrown while parsing or building, which reach it as plain
        /// exception text.
        /// </summary>
        public static string WWW_PREFIX = "WWW:";

        /// <summary>
        /// Step in bytes (4096) by which Decompress grows its output stream before each read; it is
        /// also the stream's initial capacity.
        /// </summary>
        private static readonly int MemBuffer = 0x1000;

        /// <summary>
        /// Stands in for a polygon or line feature once BuildMeshes has built geometry for it, with
        /// the other fields copied from the original feature. Mesh is the top surface or line
        /// strip. SecondaryMesh is the wall or outline, and it is null when the wall height is not
        /// positive or the outline adds no width.
        /// </summary>
        public class MeshGoFeature : TileFormat.GoFeature
        {
            public GoMapLoader.GoMesh Mesh;

            public GoMapLoader.GoMesh SecondaryMesh;
        }

        /// <summary>
        /// Coroutine that yields until the tile is ready, then calls onDataOrError with either the
        /// built layers and a null error, or null layers and an error text. The cache file is the
        /// caller's fileName inside a TileCache folder under the temporary cache path, and that
        /// directory is created only when a file is written.
        /// </summary>
        public static IEnumerator Load(GoMap map, net.dalnotro.ssg.game.go.Tile tile, string url, string fileName, Action<List<TileFormat.GoLayer>, string> onDataOrError)
        {
            string dir = Application.temporaryCachePath + "/TileCache/";
            string filePath = dir + fileName;
            Func<List<TileFormat.GoLayer>> job;
            // A cache hit skips the network entirely, and all of its work happens inside the pool
            // job.
            if (File.Exists(filePath))
            {
                job = delegate ()
                {
                    try
                    {
                        List<TileFormat.GoLayer> layers = TileFormat.ParseTile(Decompress(File.ReadAllBytes(filePath)));
                        return BuildMeshes(map, tile, layers);
                    }
                    catch (Exception)
                    {
                        // Deleting a cache file that fails to decompress, parse or build makes the
                        // next Load for this tile download it again. The rethrow lets
                        // DoInThreadPool report the exception text.
                        File.Delete(filePath);
                        throw;
                    }
                };
            }
            else
            {
                byte[] data = null;
                // Each pass makes a fresh WWW request. Errors containing 429 (the HTTP Too Many
                // Requests status) or a time-out wait one second and retry, with no limit on
                // attempts. Any other error is reported with WWW_PREFIX and ends the coroutine,
                // and nothing is cached.
                while (true)
                {
                    WWW www = new WWW(url);
                    while (!www.isDone)
                    {
                        // Yielding the request lets Unity resume this coroutine on a later frame,
                        // and the loop checks isDone again before going on.
                        yield return www;
                    }
                    if (!string.IsNullOrEmpty(www.error))
                    {
                        if (www.error.Contains("429") || www.error.Contains("timed out"))
                        {
                            yield return new WaitForSeconds(1f);
                            continue;
                        }
                        onDataOrError(null, WWW_PREFIX + www.error);
                        yield break;
                    }
                    else
                    {
                        // These are the raw response bytes, compressed or not; the job below
                        // caches them exactly as received.
                        data = www.bytes;
                        break;
                    }
                }
                job = delegate ()
                {
                    byte[] bytes = Decompress(data);
                    List<TileFormat.GoLayer> meshes = BuildMeshes(map, tile, TileFormat.ParseTile(bytes));
                    // The cache file is written only after parsing and mesh building succeed, so a
                    // response that throws is never cached. The raw downloaded bytes are stored
                    // rather than the decompressed ones, which is why the cache-hit job also runs
                    // Decompress.
                    Directory.CreateDirectory(dir);
                    File.WriteAllBytes(filePath, data);
                    return meshes;
                };
            }
            // Both branches end here. The job runs on a pool thread, and onDataOrError is invoked
            // from this coroutine once the job has produced a result or thrown.
            yield return DoInThreadPool(job, onDataOrError);
        }

        /// <summary>
        /// Inflates gzip data, recognised by its two-byte magic header 0x1F 0x8B. Any other input,
        /// including arrays shorter than two bytes, comes back unchanged as the same array. ToArray
        /// trims the result to the decompressed length.
        /// </summary>
        private static byte[] Decompress(byte[] data)
        {
            if (data.Length >= 2 && data[0] == 0x1F && data[1] == 0x8B)
            {
                using (GZipStream gzip = new GZipStream(new MemoryStream(data), CompressionMode.Decompress, false))
                {
                    using (MemoryStream output = new MemoryStream(MemBuffer))
                    {
                        int count;
                        do
                        {
                            // The buffer grows by MemBuffer before every read so there is always
                            // free room past Length. GetBuffer exposes the raw array, so gzip
                            // writes straight into it. Writing those bytes onto themselves then
                            // moves Length past them; SetLength would zero them.
                            output.Capacity = (int)output.Length + MemBuffer;
                            count = gzip.Read(output.GetBuffer(), (int)output.Length, output.Capacity - (int)output.Length);
                            if (count > 0)
                                output.Write(output.GetBuffer(), (int)output.Length, count);
                        }
                        while (count > 0);
                        return output.ToArray();
                    }
                }
            }
            else
            {
                return data;
            }
        }

        /// <summary>
        /// Replaces features in place in each layer's Features list and returns that same list.
        /// Only polygon and linestring features that have both a layer config and rendering options
        /// are replaced; other geometry types and unstyled features stay as they were. Mesh names
        /// are the feature's kind property, or empty when it is missing, plus '#' and the id, so id
        /// 42 with no kind becomes '#42'.
        /// </summary>
        private static List<TileFormat.GoLayer> BuildMeshes(GoMap map, Tile tileCoords, List<TileFormat.GoLayer> layers)
        {
            // The metre size of a zoom-16 tile at the map centre's latitude is scaled by 2^(16 -
            // zoom). For a zoom-14 tile that gives baseTileSize*4. A zoom above 16 makes the
            // shift count negative, and C# masks the shift count.
            double baseTileSize = Tile.sizeMeters(LatLon.tileY(map.WorldCenter.latitude, Tile.BaseZoom), Tile.BaseZoom);
            double tileSize = baseTileSize * (1 << Tile.BaseZoom - tileCoords.zoom);
            foreach (TileFormat.GoLayer layer in layers)
            {
                GoLayerConfig layerConfig = map.FindLayerConfig(layer);
                if (layerConfig == null) continue;
                for (int j = 0; j < layer.Features.Count; j++)
                {
                    TileFormat.GoFeature feature = layer.Features[j];
                    GORenderingOptions renderingOptions = layerConfig.FindRenderingOptions(feature);
                    if (renderingOptions == null) continue;
                    if (feature.GeomType == TileFormat.GeomType.Polygon)
                    {
                        string name = Sharpen.Maps.GetOrDefault(feature.Properties, "kind", string.Empty) + "#" + feature.Id;
                        // A polygon gets a flat surface at baseY + wallHeight and a wall tape that
                        // rises from baseY by wallHeight, so the top of the wall meets the
                        // surface. With baseY 0 and wallHeight 10, both reach 10.
                        layer.Features[j] = new GoMapLoader.MeshGoFeature() {
                            Id = feature.Id,
                            GeomType = feature.GeomType,
                            Properties = feature.Properties,
                            Geometries = feature.Geometries,
                            Mesh = PolygonMesh(feature.Geometries, renderingOptions.baseY + renderingOptions.wallHeight, layer.Extent, tileSize, name, renderingOptions.material, renderingOptions.tag),
                            SecondaryMesh = WallMesh(feature.Geometries, renderingOptions.baseY, renderingOptions.wallHeight, layer.Extent, tileSize, "wall", renderingOptions.outlineOrWallMaterial, renderingOptions.tag)
                        };
                    }
                    else if (feature.GeomType == TileFormat.GeomType.Linestring)
                    {
                        string name = Sharpen.Maps.GetOrDefault(feature.Properties, "kind", string.Empty) + "#" + feature.Id;
                        bool bridge = KindUtil.IsBridge(feature);
                        // Each unit of the feature's KindUtil layer lifts the line by perLayerY,
                        // and its outline sits half a step lower. With baseY 1, perLayerY 0.5 and
                        // layer 2, y is 2 and outlineY is 1.75.
                        float y = renderingOptions.baseY + renderingOptions.perLayerY * KindUtil.GetLayer(feature);
                        float outlineY = y - renderingOptions.perLayerY / 2f;
                        // The outline is a second, wider strip of full width lineWidth +
                        // outlineWidth, drawn below the line. baseWidth only decides whether that
                        // strip is built at all, so an outlineWidth of 0 or less leaves
                        // SecondaryMesh null.
                        layer.Features[j] = new GoMapLoader.MeshGoFeature() {
                            Id = feature.Id,
                            GeomType = feature.GeomType,
                            Properties = feature.Properties,
                            Geometries = feature.Geometries,
                            Mesh = LineStringMesh(feature.Geometries, bridge, 0f, renderingOptions.lineWidth, y, layer.Extent, tileSize, name, renderingOptions.material, renderingOptions.tag),
                            SecondaryMesh = LineStringMesh(feature.Geometries, bridge, renderingOptions.lineWidth, renderingOptions.lineWidth + renderingOptions.outlineWidth, outlineY, layer.Extent, tileSize, "outline", renderingOptions.outlineOrWallMaterial, renderingOptions.tag)
                        };
                    }
                }
            }
            return layers;
        }

        /// <summary>
        /// Builds one mesh of vertical tapes, one per geometry line, all sharing one vertex list
        /// and one index list. Points map to x = px / extent and z = (extent - py) / extent, so
        /// tile y runs opposite to world z; with extent 4096, point (1024, 1024) lands at x 0.25, z
        /// 0.75. Heights are divided by tileSize to reach the same tile-relative scale, so 12 on a
        /// 600-metre tile becomes 0.02.
        /// </summary>
        private static GoMapLoader.GoMesh WallMesh(List<List<Vector2>> featureGeometries, float y, float wallHeight, int layerExtent, double tileSize, string name, Material material, string tag)
        {
            if (wallHeight <= 0f)
                return null;
            float extentScale = 1f / layerExtent;
            float heightScale = (float)(1.0 / tileSize);
            List<Vector3> vertices = new List<Vector3>();
            List<int> triangles = new List<int>();
            foreach (List<Vector2> line in featureGeometries)
            {
                List<Vector3> points = new List<Vector3>(line.Count);
                foreach (Vector2 point in line)
                    points.Add(new Vector3(point.x * extentScale, y * heightScale, (layerExtent - point.y) * extentScale));
                LinestringTriangulator.TriangulateTape(vertices, triangles, points, wallHeight * heightScale);
            }
            return new GoMapLoader.GoMesh() {
                Name = name,
                Material = material,
                Tag = tag,
                Vertices = vertices.ToArray(),
                Triangles = triangles.ToArray()
            };
        }

        /// <summary>
        /// Uses the same coordinate mapping as WallMesh, but each line becomes a flat strip at
        /// height y. The triangulator offsets each side by the full value it is given, so width /
        /// tileSize is the half-width. Returns null when width does not exceed baseWidth.
        /// </summary>
        private static GoMapLoader.GoMesh LineStringMesh(List<List<Vector2>> featureGeometries, bool bridge, float baseWidth, float width, float y, int layerExtent, double tileSize, string name, Material material, string tag)
        {
            if (width <= baseWidth)
                return null;
            float extentScale = 1f / layerExtent;
            float heightScale = (float)(1.0 / tileSize);
            List<Vector3> vertices = new List<Vector3>();
            List<int> triangles = new List<int>();
            foreach (List<Vector2> line in featureGeometries)
            {
                List<Vector3> points = new List<Vector3>(line.Count);
                foreach (Vector2 point in line)
                    points.Add(new Vector3(point.x * extentScale, y * heightScale, (layerExtent - point.y) * extentScale));
                LinestringTriangulator.Triangulate(vertices, triangles, points, bridge, width * heightScale);
            }
            return new GoMapLoader.GoMesh() {
                Name = name,
                Material = material,
                Tag = tag,
                Vertices = vertices.ToArray(),
                Triangles = triangles.ToArray()
            };
        }

        /// <summary>
        /// Splits the rings into polygons. The ring that starts a group is its outer ring, the
        /// clockwise rings directly after it are its holes, and the next non-clockwise ring starts
        /// a new group. Earcut works on the raw tile coordinates of one group at a time, and its
        /// local indices are shifted by vertexOffset so they point into the single vertex array
        /// built afterwards in the same ring order.
        /// </summary>
        private static GoMapLoader.GoMesh PolygonMesh(List<List<Vector2>> featureGeometries, float y, float layerExtent, double tileSize, string name, Material material, string tag)
        {
            List<int> triangles = new List<int>();
            int start = 0;
            int vertexOffset = 0;
            float extentScale = 1f / layerExtent;
            float heightScale = (float)(1.0 / tileSize);
            while (start < featureGeometries.Count)
            {
                int end = start + 1;
                while (end < featureGeometries.Count && GoMapLoader.IsClockwise(featureGeometries[end]))
                    end++;
                int vertexCount = 0;
                // holeIndices holds the start index, counted in points, of every ring after the
                // first in the group. For a 5-point outer ring followed by a 4-point hole it is
                // {5}, and vertexCount ends at 9, giving 18 coordinates.
                int[] holeIndices = new int[end - start - 1];
                for (int i = start; i < end; i++)
                {
                    vertexCount += featureGeometries[i].Count;
                    if (i - start < holeIndices.Length)
                        holeIndices[i - start] = vertexCount;
                }
                double[] coords = new double[vertexCount * 2];
                int coordIndex = 0;
                for (int j = start; j < end; j++)
                {
                    foreach (Vector2 point in featureGeometries[j])
                    {
                        coords[coordIndex++] = point.x;
                        coords[coordIndex++] = point.y;
                    }
                }
                foreach (int index in Earcut.earcut(coords, holeIndices, 2))
                    triangles.Add(index + vertexOffset);
                vertexOffset += vertexCount;
                start = end;
            }
            // vertexOffset now equals the total point count over all rings, so this array has one
            // slot per point, filled in the same order Earcut saw them.
            Vector3[] vertices = new Vector3[vertexOffset];
            int vertexIndex = 0;
            foreach (List<Vector2> ring in featureGeometries)
            {
                foreach (Vector2 point in ring)
                {
                    vertices[vertexIndex++] = new Vector3(point.x * extentScale, y * heightScale, (layerExtent - point.y) * extentScale);
                }
            }
            return new GoMapLoader.GoMesh() {
                Name = name,
                Material = material,
                Tag = tag,
                Vertices = vertices,
                Triangles = triangles.ToArray()
            };
        }

        /// <summary>
        /// Sums (x2 - x1)(y2 + y1) over every edge, wrapping from the last point back to the first,
        /// and returns true when the sum is positive. For (0,0), (0,1), (1,1), (1,0), only the edge
        /// from (0,1) to (1,1) contributes, 1 * 2 = 2, so the result is true. An empty list or a
        /// zero-area ring sums to 0 and returns false.
        /// </summary>
        public static bool IsClockwise(IList<Vector2> vertices)
        {
            double sum = 0.0;
            for (int i = 0; i < vertices.Count; i++)
            {
                Vector2 point = vertices[i];
                Vector2 next = vertices[(i + 1) % vertices.Count];
                sum += (next.x - point.x) * (next.y + point.y);
            }
            return sum > 0.0;
        }

        /// <summary>
        /// Runs job once on the .NET thread pool. The coroutine polls once per frame until the
        /// worker has stored either a result or exception text, then calls handler on the coroutine
        /// side. The lock guards the two captured variables, which the worker writes and the
        /// coroutine reads.
        /// </summary>
        private static IEnumerator DoInThreadPool<T>(Func<T> job, Action<T, string> handler)
        {
            object _lock = new object();
            T result = default(T);
            string exception = null;
            System.Threading.ThreadPool.QueueUserWorkItem(delegate (object v)
            {
                try
                {
                    T t = job();
                    lock (_lock)
                    {
                        result = t;
                    }
                }
                catch (Exception ex)
                {
                    lock (_lock)
                    {
                        exception = ex.ToString();
                    }
                }
            });
            // The check and the handler call both run in the coroutine, never on the worker
            // thread.
            while (true)
            {
                lock (_lock)
                {
                    if (result != null || exception != null)
                        break;
                }
                yield return null;
            }
            handler(result, exception);
        }

        /// <summary>
        /// Plain mesh data that BuildMeshes fills in on a pool thread; only CreateObject touches
        /// Unity scene objects. Triangles holds index triples into Vertices.
        /// </summary>
        public class GoMesh
        {
            public string Name;

            public Material Material;

            public string Tag;

            public Vector3[] Vertices;

            public int[] Triangles;

            /// <summary>
            /// Creates a static GameObject with a MeshRenderer using the shared Material and a
            /// MeshFilter holding a new Mesh. Each vertex gets one UV, ToXZ2 of the vertex
            /// multiplied by tileSize. Vertices are assigned before triangles so the indices refer
            /// to existing vertices, and normals are computed from those triangles. The tag is set
            /// only when it is non-empty.
            /// </summary>
            public GameObject CreateObject(float tileSize)
            {
                Vector2[] uv = new Vector2[Vertices.Length];
                for (int i = 0; i < Vertices.Length; i++)
                    uv[i] = Vertices[i].ToXZ2() * tileSize;
                GameObject gameObject = new GameObject(Name) {
                    isStatic = true
                };
                if (!string.IsNullOrEmpty(Tag))
                    gameObject.tag = Tag;
                gameObject.AddComponent<MeshRenderer>().sharedMaterial = Material;
                Mesh mesh = new Mesh() {
                    vertices = Vertices,
                    uv = uv,
                    triangles = Triangles
                };
                mesh.RecalculateBounds();
                mesh.RecalculateNormals();
                gameObject.AddComponent<MeshFilter>().sharedMesh = mesh;
                return gameObject;
            }
        }
    }

    /// <summary>
    /// Builds triangle geometry from polylines. Triangulate makes flat strips with mitred joints
    /// and optional round caps, and TriangulateTape makes vertical walls. Every builder appends to
    /// shared vertex and index lists, so several lines can share one mesh.
    /// </summary>
    public static class LinestringTriangulator
    {
        /// <summary>
        /// Appends a strip whose sides sit width to either side of the line, measured along the
        /// horizontal normal Cross(down, direction); for a segment heading +x that normal is +z. A
        /// line that repeats its first point at the end is treated as closed: it gets joints at
        /// every corner plus a closing quad. Fewer than two points adds nothing, and new indices
        /// start at the vertex list's current count.
        /// </summary>
        public static void Triangulate(List<Vector3> vertices, List<int> triangles, List<Vector3> geometry, bool bridge, float width)
        {
            if (geometry.Count < 2)
            {
                return;
            }
            int count = geometry.Count - 1;
            // Closed detection compares the first and last points with exact Vector3 equality.
            bool isClosed = geometry[0].Equals(geometry[count]);
            // Open lines process interior joints only, one per segment after the first. Closed
            // rings process every vertex as a joint. A 2-point open line gives 0 joints and takes
            // the jointCount == 0 path below.
            int jointCount = (!isClosed) ? (count - 1) : count;
            // For a closed ring the repeated last point is dropped, so the modulo below wraps
            // joint indices round the ring. For an open line pointCount is Count, and i + 2 never
            // reaches it. A closed square of 5 points gives 4 joints, at points 1, 2, 3 and 0.
            int pointCount = isClosed ? (geometry.Count - 1) : geometry.Count;
            int nextVertex = vertices.Count;
            int firstVertex = vertices.Count;
            int firstEntryA = -1;
            int firstEntryB = -1;
            for (int i = 0; i < jointCount; i++)
            {
                Vector3 p0 = geometry[i];
                Vector3 p1 = geometry[(i + 1) % pointCount];
                Vector3 p2 = geometry[(i + 2) % pointCount];
                // n0 and n1 are the side normals of the incoming segment p0-p1 and the outgoing
                // segment p1-p2. Offsetting each segment by plus and minus width gives the four
                // edge lines whose crossings are the mitre points.
                Vector3 n0 = Vector3.Cross(Vector3.down, (p1 - p0).normalized).normalized;
                Vector3 n1 = Vector3.Cross(Vector3.down, (p2 - p1).normalized).normalized;
                Vector3 start0Plus = p0 + n0 * width;
                Vector3 start0Minus = p0 - n0 * width;
                Vector3 end0Plus = p1 + n0 * width;
                Vector3 end0Minus = p1 - n0 * width;
                Vector3 start1Plus = p1 + n1 * width;
                Vector3 start1Minus = p1 - n1 * width;
                Vector3 end1Plus = p2 + n1 * width;
                Vector3 end1Minus = p2 - n1 * width;
                bool mitred = true;
                Vector3 mitrePlus;
                Vector3 mitreMinus;
                // If either pair of offset edges fails to intersect, as when the two segments run
                // in a straight line, no mitre is used. Both mitre points then fall back to the
                // incoming segment's end offsets.
                if (!LineLineIntersection(out mitrePlus, start0Plus, end0Plus - start0Plus, start1Plus, end1Plus - start1Plus) ||
                    !LineLineIntersection(out mitreMinus, start0Minus, end0Minus - start0Minus, start1Minus, end1Minus - start1Minus))
                {
                    mitred = false;
                    mitrePlus = end0Plus;
                    mitreMinus = end0Minus;
                }
                int entryB;
                int entryA;
                // The side whose mitre lies nearer to p0 is taken as the inner side of the turn.
                // This branch handles the plus side as inner, and the else branch mirrors it for
                // the minus side.
                if ((p0 - mitrePlus).sqrMagnitude < (p0 - mitreMinus).sqrMagnitude)
                {
                    if (mitred)
                    {
                        // The inner mitre is kept only when it lies within both offset edges. If
                        // it falls outside only the incoming edge, start1Plus is used; outside
                        // only the outgoing edge, end0Plus is used; outside both, their midpoint
                        // is used.
                        int side0 = LinestringTriangulator.PointOnWhichSideOfLineSegment(start0Plus, end0Plus, mitrePlus);
                        int side1 = LinestringTriangulator.PointOnWhichSideOfLineSegment(start1Plus, end1Plus, mitrePlus);
                        if (side0 != 0 && side1 == 0)
                        {
                            mitrePlus = start1Plus;
                        }
                        else if (side0 == 0 && side1 != 0)
                        {
                            mitrePlus = end0Plus;
                        }
                        else if (side0 != 0 && side1 != 0)
                        {
                            mitrePlus = (start1Plus + end0Plus) / 2f;
                        }
                    }
                    // The outer mitre point is never a vertex. Only its direction from p1 is used,
                    // which keeps the outer corner within width of p1.
                    Vector3 bevel = p1 + (mitreMinus - p1).normalized * width;
                    // Each joint adds exactly 4 vertices. The index math firstVertex + (i-1)*4 + 2
                    // and + 3 later depends on this fixed stride and on this slot order.
                    vertices.Insert(nextVertex++, bevel);
                    vertices.Insert(nextVertex++, end0Minus);
                    vertices.Insert(nextVertex++, mitrePlus);
                    vertices.Insert(nextVertex++, start1Minus);
                    // A fan over the bevel, the incoming outer edge end, the inner mitre and the
                    // outgoing outer edge start fills the corner. entryA is the plus-side point
                    // and entryB the minus-side point where the previous segment's quad attaches.
                    // In both branches, slots 2 and 3 are the plus and minus exit points.
                    LinestringTriangulator.addConvexPoly(triangles, new int[]
                    {
                        nextVertex - 4,
                        entryB = (nextVertex - 3),
                        entryA = (nextVertex - 2),
                        nextVertex - 1
                    });
                }
                else
                {
                    if (mitred)
                    {
                        int side0 = LinestringTriangulator.PointOnWhichSideOfLineSegment(start0Minus, end0Minus, mitreMinus);
                        int side1 = LinestringTriangulator.PointOnWhichSideOfLineSegment(start1Minus, end1Minus, mitreMinus);
                        if (side0 != 0 && side1 == 0)
                        {
                            mitreMinus = start1Minus;
                        }
                        else if (side0 == 0 && side1 != 0)
                        {
                            mitreMinus = end0Minus;
                        }
                        else if (side0 != 0 && side1 != 0)
                        {
                            mitreMinus = (start1Minus + end0Minus) / 2f;
                        }
                    }
                    Vector3 bevel = p1 + (mitrePlus - p1).normalized * width;
                    vertices.Insert(nextVertex++, end0Plus);
                    vertices.Insert(nextVertex++, bevel);
                    vertices.Insert(nextVertex++, start1Plus);
                    vertices.Insert(nextVertex++, mitreMinus);
                    LinestringTriangulator.addConvexPoly(triangles, new int[]
                    {
                        entryA = nextVertex - 4,
                        nextVertex - 3,
                        nextVertex - 2,
                        entryB = (nextVertex - 1)
                    });
                }
                // From the second joint on, the segment between the previous joint and this one
                // becomes a quad joining the previous joint's exit pair to this joint's entry
                // pair. The first joint's entries are saved for the closing quad or for the start
                // of the line.
                if (i != 0)
                {
                    LinestringTriangulator.addConvexPoly(triangles, new int[]
                    {
                        firstVertex + (i - 1) * 4 + 3,
                        firstVertex + (i - 1) * 4 + 2,
                        entryA,
                        entryB
                    });
                }
                else
                {
                    firstEntryA = entryA;
                    firstEntryB = entryB;
                }
            }
            // A closed ring's last segment joins the final joint's exit pair back to the first
            // joint's entry pair. Here count equals jointCount, so count - 1 is the last joint.
            if (isClosed)
            {
                LinestringTriangulator.addConvexPoly(triangles, new int[]
                {
                    firstVertex + (count - 1) * 4 + 3,
                    firstVertex + (count - 1) * 4 + 2,
                    firstEntryA,
                    firstEntryB
                });
            }
            if (!isClosed)
            {
                // A two-point line has no joints, so it is drawn as a single quad of four new
                // vertices.
                if (jointCount == 0)
                {
                    Vector3 start = geometry[0];
                    Vector3 end = geometry[1];
                    Vector3 normal = Vector3.Cross(Vector3.down, (end - start).normalized).normalized;
                    vertices.Insert(nextVertex++, start + normal * width);
                    vertices.Insert(nextVertex++, start - normal * width);
                    vertices.Insert(nextVertex++, end + normal * width);
                    vertices.Insert(nextVertex++, end - normal * width);
                    int endPlus = nextVertex - 2;
                    int endMinus = nextVertex - 1;
                    LinestringTriangulator.addConvexPoly(triangles, new int[]
                    {
                        nextVertex - 3,
                        nextVertex - 4,
                        nextVertex - 2,
                        nextVertex - 1
                    });
                    // Bridges get flat ends, and other lines get a half-disc cap at each end.
                    // Starting from the minus offset, seven points are each turned by
                    // BoundaryRotation about the end point, and the fan rooted at the first cap
                    // vertex spans the rest of the half-circle back to the plus side. For a line
                    // heading +x, the start cap begins at -z and swings toward -x, behind the
                    // start.
                    if (!bridge)
                    {
                        Vector3 offset = -normal * width;
                        List<int> startCap = new List<int>(9)
                        {
                            nextVertex - 4,
                            nextVertex - 3
                        };
                        for (int j = 0; j < 7; j++)
                        {
                            offset = LinestringTriangulator.BoundaryRotation * offset;
                            startCap.Add(nextVertex);
                            vertices.Insert(nextVertex++, start + offset);
                        }
                        LinestringTriangulator.addConvexPoly(triangles, startCap);
                        offset = normal * width;
                        List<int> endCap = new List<int>(9)
                        {
                            endMinus,
                            endPlus
                        };
                        for (int k = 0; k < 7; k++)
                        {
                            offset = LinestringTriangulator.BoundaryRotation * offset;
                            endCap.Add(nextVertex);
                            vertices.Insert(nextVertex++, end + offset);
                        }
                        LinestringTriangulator.addConvexPoly(triangles, endCap);
                    }
                }
                else
                {
                    // A line with joints gets a start pair at its first point, perpendicular to
                    // the first segment, plus a quad joining that pair to the first joint's entry
                    // pair. The end pair and the last quad mirror this at the last point.
                    Vector3 start = geometry[0];
                    Vector3 second = geometry[1];
                    Vector3 startNormal = Vector3.Cross(Vector3.down, (second - start).normalized).normalized;
                    vertices.Insert(nextVertex++, start + startNormal * width);
                    vertices.Insert(nextVertex++, start - startNormal * width);
                    int startPlus = nextVertex - 2;
                    int startMinus = nextVertex - 1;
                    LinestringTriangulator.addConvexPoly(triangles, new int[]
                    {
                        nextVertex - 1,
                        nextVertex - 2,
                        firstEntryA,
                        firstEntryB
                    });
                    Vector3 beforeLast = geometry[geometry.Count - 2];
                    Vector3 last = geometry[geometry.Count - 1];
                    Vector3 endNormal = Vector3.Cross(Vector3.down, (last - beforeLast).normalized).normalized;
                    // These are the exit pair (slots 2 and 3) of the last joint, count-2 of
                    // count-1, with firstVertex as base.
                    int lastExitA = firstVertex + (count - 2) * 4 + 2;
                    int lastExitB = firstVertex + (count - 2) * 4 + 3;
                    vertices.Insert(nextVertex++, last + endNormal * width);
                    vertices.Insert(nextVertex++, last - endNormal * width);
                    int endPlus = nextVertex - 2;
                    int endMinus = nextVertex - 1;
                    LinestringTriangulator.addConvexPoly(triangles, new int[]
                    {
                        lastExitB,
                        lastExitA,
                        nextVertex - 2,
                        nextVertex - 1
                    });
                    // These are the same round caps as in the two-point case, rooted at the start
                    // and end pairs added above.
                    if (!bridge)
                    {
                        Vector3 offset = -startNormal * width;
                        List<int> startCap = new List<int>(9)
                        {
                            startPlus,
                            startMinus
                        };
                        for (int l = 0; l < 7; l++)
                        {
                            offset = LinestringTriangulator.BoundaryRotation * offset;
                            startCap.Add(nextVertex);
                            vertices.Insert(nextVertex++, start + offset);
                        }
                        LinestringTriangulator.addConvexPoly(triangles, startCap);
                        offset = endNormal * width;
                        List<int> endCap = new List<int>(9)
                        {
                            endMinus,
                            endPlus
                        };
                        for (int m = 0; m < 7; m++)
                        {
                            offset = LinestringTriangulator.BoundaryRotation * offset;
                            endCap.Add(nextVertex);
                            vertices.Insert(nextVertex++, last + offset);
                        }
                        LinestringTriangulator.addConvexPoly(triangles, endCap);
                    }
                }
            }
        }

        /// <summary>
        /// Fan triangulation: a polygon of n indices gives n - 2 triangles that all share poly[0],
        /// which suits convex polygons listed in order around their edge. Fewer than three indices
        /// add nothing.
        /// </summary>
        private static void addConvexPoly(List<int> triangles, params int[] poly)
        {
            for (int i = 2; i < poly.Length; i++)
            {
                triangles.Add(poly[0]);
                triangles.Add(poly[i - 1]);
                triangles.Add(poly[i]);
            }
        }

        /// <summary>
        /// Builds the same fan as the array overload, for the cap index lists.
        /// </summary>
        private static void addConvexPoly(List<int> triangles, List<int> poly)
        {
            for (int i = 2; i < poly.Count; i++)
            {
                triangles.Add(poly[0]);
                triangles.Add(poly[i - 1]);
                triangles.Add(poly[i]);
            }
        }

        public static bool LineLineIntersection(out Vector3 intersection, Vector3 linePoint1, Vector3 lineVec1, Vector3 linePoint2, Vector3 lineVec2)
        {
            Vector3 rhs = linePoint2 - linePoint1;
            Vector3 lhs = Vector3.Cross(lineVec1, lineVec2);
            Vector3 crossLine2 = Vector3.Cross(rhs, lineVec2);
            float planarFactor = Vector3.Dot(rhs, lhs);
            if (Mathf.Abs(planarFactor) < 1E-07f && lhs.sqrMagnitude > 1E-07f)
            {
                // This is only valid when the lines are coplanar (planarFactor near 0) and not
                // parallel (cross product non-zero). The result is the point on line 1 that it
                // reaches at parameter d.
                float d = Vector3.Dot(crossLine2, lhs) / lhs.sqrMagnitude;
                intersection = linePoint1 + lineVec1 * d;
                return true;
            }
            intersection = Vector3.zero;
            return false;
        }

        /// <summary>
        /// Classifies point against the segment from linePoint1 to linePoint2. It returns 1 when
        /// the point is level with or behind linePoint1 (dot product 0 or less), 0 when it is ahead
        /// and no farther from linePoint1 than linePoint2 is, and 2 when it is ahead but farther.
        /// For segment (0,0,0)-(10,0,0), (5,0,3) gives 0, (12,0,0) gives 2 and (-1,0,0) gives 1.
        /// </summary>
        public static int PointOnWhichSideOfLineSegment(Vector3 linePoint1, Vector3 linePoint2, Vector3 point)
        {
            Vector3 lhs = linePoint2 - linePoint1;
            Vector3 rhs = point - linePoint1;
            float dot = Vector3.Dot(rhs, lhs);
            if (dot > 0f)
            {
                if (rhs.magnitude <= lhs.magnitude)
                {
                    return 0;
                }
                return 2;
            }

            return 1;
        }

        /// <summary>
        /// Builds a vertical wall along the points. Each point adds a base vertex and one raised by
        /// height on y, and each consecutive pair of points adds a quad of two triangles, so three
        /// points give six vertices and four triangles. The wall closes only if the input repeats
        /// its first point at the end.
        /// </summary>
        public static void TriangulateTape(List<Vector3> vertices, List<int> triangles, List<Vector3> geometry, float height)
        {
            if (geometry.Count < 2)
            {
                return;
            }
            int nextVertex = vertices.Count;
            vertices.Insert(nextVertex++, geometry[0]);
            vertices.Insert(nextVertex++, geometry[0] + new Vector3(0f, height, 0f));
            int prevBase = nextVertex - 2;
            int prevTop = nextVertex - 1;
            for (int i = 1; i < geometry.Count; i++)
            {
                vertices.Insert(nextVertex++, geometry[i]);
                vertices.Insert(nextVertex++, geometry[i] + new Vector3(0f, height, 0f));
                LinestringTriangulator.addConvexPoly(triangles, new int[]
                {
                    prevTop,
                    prevBase,
                    nextVertex - 2,
                    nextVertex - 1
                });
                prevBase = nextVertex - 2;
                prevTop = nextVertex - 1;
            }
        }

        /// <summary>
        /// Turns a quarter of the way, by normalized Lerp, from identity toward the 90-degree turn
        /// about y that takes +z to +x, which comes to about 21.6 degrees. Seven steps turn a cap
        /// offset about 151 degrees, and the fan closes the rest of the half-circle.
        /// </summary>
        private static readonly Quaternion BoundaryRotation = Quaternion.Lerp(Quaternion.identity, Quaternion.FromToRotation(new Vector3(0f, 0f, 1f), new Vector3(1f, 0f, 0f)), 0.25f);
    }
}

namespace GoMap.Scripts.MapObjects
{
    /// <summary>
    /// Read-only pairing of a LatLon with a float offset; the constructor sets both once and
    /// getters expose them.
    /// </summary>
    public class MapPosition
    {
        private LatLon pos;
        private float offset;
        
        public LatLon Pos { get { return pos; } }
        public float Offset { get { return offset; } }
        public MapPosition(LatLon pos, float offset)
        {
            this.pos = pos;
            this.offset = offset;
        }
    }
}
