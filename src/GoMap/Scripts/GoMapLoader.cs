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
        public static string WWW_PREFIX = "WWW:";

        private static readonly int MemBuffer = 0x1000;

        public class MeshGoFeature : TileFormat.GoFeature
        {
            public GoMapLoader.GoMesh Mesh;

            public GoMapLoader.GoMesh SecondaryMesh;
        }

        public static IEnumerator Load(GoMap map, net.dalnotro.ssg.game.go.Tile tile, string url, string fileName, Action<List<TileFormat.GoLayer>, string> onDataOrError)
        {
            string dir = Application.temporaryCachePath + "/TileCache/";
            string filePath = dir + fileName;
            Func<List<TileFormat.GoLayer>> job;
            if (File.Exists(filePath))
            {
                job = delegate ()
                {
                    try
                    {
                        // Runs on a pool thread. A cached file that fails to decompress, parse or
                        // mesh is deleted, so the next load fetches it again. The exception still
                        // surfaces to the handler as an error string.
                        List<TileFormat.GoLayer> tile2 = TileFormat.ParseTile(Decompreess(File.ReadAllBytes(filePath)));
                        return BuildMeshes(map, tile, tile2);
                    }
                    catch (Exception)
                    {
                        File.Delete(filePath);
                        throw;
                    }
                };
            }
            else
            {
                byte[] data = null;
                while (true)
                {
                    WWW www = new WWW(url);
                    while (!www.isDone)
                    {
                        yield return www;
                    }
                    if (!string.IsNullOrEmpty(www.error))
                    {
                        // Rate-limit and timeout errors are retried every second with no upper
                        // bound. Any other error is reported once with the WWW: prefix, and the
                        // coroutine stops.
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
                        data = www.bytes;
                        break;
                    }
                }
                job = delegate ()
                {
                    byte[] tile3 = Decompreess(data);
                    List<TileFormat.GoLayer> meshes = BuildMeshes(map, tile, TileFormat.ParseTile(tile3));
                    Directory.CreateDirectory(dir);
                    // The raw downloaded bytes are cached, possibly still gzipped, and only after
                    // parsing and meshing succeed. A bad payload is never written to disk.
                    File.WriteAllBytes(filePath, data);
                    return meshes;
                };
            }
            yield return DoInThreadPool(job, onDataOrError);
        }

        private static byte[] Decompreess(byte[] data)
        {
            // 0x1F 0x8B is the gzip magic header. Any other payload is taken as already
            // uncompressed and passed through unchanged.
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

        private static List<TileFormat.GoLayer> BuildMeshes(GoMap map, Tile tileCoords, List<TileFormat.GoLayer> tile)
        {
            // The metre size of a zoom-16 tile at the map centre's latitude is scaled by 2^(16 -
            // zoom). For a zoom-14 tile that gives a*4. A zoom above 16 makes the shift count
            // negative, and C# masks the shift count.
            double a = (double)Tile.sizeMeters(LatLon.tileY(map.WorldCenter.latitude, 16), 16);
            double b = a * (double)(1 << 16 - tileCoords.zoom);
            foreach (TileFormat.GoLayer layer in tile)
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
                        // Features that get meshes are replaced in place with a MeshGoFeature. The
                        // rest stay as they are. Returning the same list means the caller gets the
                        // parsed layers with meshes attached.
                        layer.Features[j] = new GoMapLoader.MeshGoFeature() {
                            Id = feature.Id,
                            GeomType = feature.GeomType,
                            Properties = feature.Properties,
                            Geometries = feature.Geometries,
                            Mesh = PolygonMesh(feature.Geometries, renderingOptions.baseY + renderingOptions.wallHeight, layer.Extent, b, name, renderingOptions.material, renderingOptions.tag),
                            SecondaryMesh = WallMesh(feature.Geometries, renderingOptions.baseY, renderingOptions.wallHeight, layer.Extent, b, "wall", renderingOptions.outlineOrWallMaterial, renderingOptions.tag)
                        };
                    }
                    else if (feature.GeomType == TileFormat.GeomType.Linestring)
                    {
                        string name2 = Sharpen.Maps.GetOrDefault(feature.Properties, "kind", string.Empty) + "#" + feature.Id;
                        bool flag = KindUtil.IsBridge(feature);
                        // Each layer value shifts the road by perLayerY. The outline is drawn half
                        // a step lower so it stays under the fill of the same layer.
                        float y = renderingOptions.baseY + renderingOptions.perLayerY * (float)KindUtil.GetLayer(feature);
                        float y2 = y - renderingOptions.perLayerY / 2f;
                        layer.Features[j] = new GoMapLoader.MeshGoFeature() {
                            Id = feature.Id,
                            GeomType = feature.GeomType,
                            Properties = feature.Properties,
                            Geometries = feature.Geometries,
                            Mesh = LineStringMesh(feature.Geometries, flag, 0f, renderingOptions.lineWidth, y, layer.Extent, b, name2, renderingOptions.material, renderingOptions.tag),
                            SecondaryMesh = LineStringMesh(feature.Geometries, flag, renderingOptions.lineWidth, renderingOptions.lineWidth + renderingOptions.outlineWidth, y2, layer.Extent, b, "outline", renderingOptions.outlineOrWallMaterial, renderingOptions.tag)
                        };
                    }
                }
            }
            return tile;
        }

        private static GoMapLoader.GoMesh WallMesh(List<List<Vector2>> featureGeometries, float y, float wallHeight, int layerExtent, double tileSize, string name, Material material, string tag)
        {
            if (wallHeight <= 0f)
                return null;
            float num = 1f / (float)layerExtent;
            float num2 = (float)(1.0 / tileSize);
            List<Vector3> v = new List<Vector3>();
            List<int> list = new List<int>();
            foreach (List<Vector2> list2 in featureGeometries)
            {
                List<Vector3> list3 = new List<Vector3>(list2.Count);
                foreach (Vector2 vector in list2)
                    list3.Add(new Vector3(vector.x * num, y * num2, ((float)layerExtent - vector.y) * num));
                // Each ring becomes a separate vertical strip. Strips are not welded together, and
                // closing a ring relies on its last point repeating the first.
                LinestringTriangulator.TriangulateTape(v, list, list3, wallHeight * num2);
            }
            return new GoMapLoader.GoMesh() {
                Name = name,
                Material = material,
                Tag = tag,
                Vertices = v.ToArray(),
                Triangles = list.ToArray()
            };
        }

        private static GoMapLoader.GoMesh LineStringMesh(List<List<Vector2>> featureGeometries, bool bridge, float baseWidth, float width, float y, int layerExtent, double tileSize, string name, Material material, string tag)
        {
            // Returns null when width <= baseWidth. baseWidth is only used for this check and does
            // not change the geometry.
            if (width <= baseWidth)
                return null;
            float num = 1f / (float)layerExtent;
            float num2 = (float)(1.0 / tileSize);
            List<Vector3> v = new List<Vector3>();
            List<int> list = new List<int>();
            foreach (List<Vector2> list2 in featureGeometries)
            {
                List<Vector3> list3 = new List<Vector3>(list2.Count);
                foreach (Vector2 vector in list2)
                    list3.Add(new Vector3(vector.x * num, y * num2, ((float)layerExtent - vector.y) * num));
                LinestringTriangulator.Triangulate(v, list, list3, bridge, width * num2);
            }
            return new GoMapLoader.GoMesh() {
                Name = name,
                Material = material,
                Tag = tag,
                Vertices = v.ToArray(),
                Triangles = list.ToArray()
            };
        }

        private static GoMapLoader.GoMesh PolygonMesh(List<List<Vector2>> featureGeometries, float y, float layerExtent, double tileSize, string name, Material material, string tag)
        {
            List<int> list = new List<int>();
            int num = 0;
            int num2 = 0;
            float num3 = 1f / layerExtent;
            float num4 = (float)(1.0 / tileSize);
            while (num < featureGeometries.Count)
            {
                int num5 = num + 1;
                // Groups an outer ring with the holes that follow it. A ring that IsClockwise
                // reports as clockwise counts as a hole of the current polygon, and the next ring
                // that does not starts a new polygon. Earcut is then run once for each group.
                while (num5 < featureGeometries.Count && GoMapLoader.IsClockwise(featureGeometries[num5]))
                    num5++;
                int num6 = 0;
                // Earcut takes hole start offsets, counted in vertices, relative to this group.
                // With rings of 5, 4 and 3 points the offsets are {5, 9}, and the total of 12 is
                // not stored.
                int[] array = new int[num5 - num - 1];
                for (int i = num; i < num5; i++)
                {
                    num6 += featureGeometries[i].Count;
                    if (i - num < array.Length)
                        array[i - num] = num6;
                }
                double[] array2 = new double[num6 * 2];
                int num7 = 0;
                for (int j = num; j < num5; j++)
                {
                    foreach (Vector2 vector in featureGeometries[j])
                    {
                        array2[num7++] = (double)vector.x;
                        array2[num7++] = (double)vector.y;
                    }
                }
                foreach (int num8 in Earcut.earcut(array2, array, 2))
                    list.Add(num8 + num2);
                num2 += num6;
                num = num5;
            }
            Vector3[] array3 = new Vector3[num2];
            int num9 = 0;
            // Vertices are emitted in the same ring order used to build the earcut input, so the
            // shifted indices line up. This loop and the grouping loop must visit the rings
            // identically.
            foreach (List<Vector2> list2 in featureGeometries)
            {
                foreach (Vector2 vector2 in list2)
                {
                    // Y is flipped as extent - y, so tile-space rows that grow downward become +Z.
                    // X and Z are scaled to 0..1 of the tile, and height is divided by the tile
                    // size so it shares that unit.
                    Vector3 vector3 = new Vector3(vector2.x * num3, y * num4, (layerExtent - vector2.y) * num3);
                    array3[num9++] = vector3;
                }
            }
            return new GoMapLoader.GoMesh() {
                Name = name,
                Material = material,
                Tag = tag,
                Vertices = array3,
                Triangles = list.ToArray()
            };
        }

        public static bool IsClockwise(IList<Vector2> vertices)
        {
            double num = 0.0;
            for (int i = 0; i < vertices.Count; i++)
            {
                Vector2 v = vertices[i];
                Vector2 v2 = vertices[(i + 1) % vertices.Count];
                // This is the shoelace sum in its (x2 - x1)(y2 + y1) form. A positive result means
                // clockwise in a y-up frame. Degenerate or empty rings give 0, which counts as not
                // clockwise.
                num += (double)((v2.x - v.x) * (v2.y + v.y));
            }
            return num > 0.0;
        }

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
            while (true)
            {
                lock (_lock)
                {
                    // Completion is detected by a non-null result or an error string. If a job
                    // finishes but returns null with no exception, this loop never ends. The lock
                    // gives a memory barrier, so the main thread sees the worker's write.
                    if ((object)result != null || exception != null)
                        break;
                }
                yield return null;
            }
            // The handler runs on the coroutine's thread, which is the Unity main thread, never on
            // the pool thread.
            handler(result, exception);
        }

        public class GoMesh
        {
            public string Name;

            public Material Material;

            public string Tag;

            public Vector3[] Vertices;

            public int[] Triangles;

            public GameObject CreateObject(float tileSize)
            {
                // UVs are the XZ position scaled to metres. A material tiles in world units, not
                // per tile.
                Vector2[] array = new Vector2[Vertices.Length];
                for (int i = 0; i < Vertices.Length; i++)
                    array[i] = Vertices[i].ToXZ2() * tileSize;
                GameObject gameObject = new GameObject(Name) {
                    isStatic = true
                };
                if (!string.IsNullOrEmpty(Tag))
                    gameObject.tag = Tag;
                gameObject.AddComponent<MeshRenderer>().sharedMaterial = Material;
                Mesh mesh = new Mesh() {
                    vertices = Vertices,
                    uv = array,
                    triangles = Triangles
                };
                mesh.RecalculateBounds();
                mesh.RecalculateNormals();
                gameObject.AddComponent<MeshFilter>().sharedMesh = mesh;
                return gameObject;
            }
        }
    }

    public static class LinestringTriangulator
    {
        public static void Triangulate(List<Vector3> vertices, List<int> triangles, List<Vector3> geometry, bool bridge, float width)
        {
            if (geometry.Count < 2)
            {
                return;
            }
            int count = geometry.Count - 1;
            // A ring counts as closed when its first and last points are equal. The wrap-around
            // then uses modulo Count-1, so the duplicate end point is skipped.
            bool isClosed = geometry[0].Equals(geometry[count]);
            // Open lines process interior joints only, one per segment after the first. Closed
            // rings process every vertex as a joint. A 2-point open line gives 0 joints and takes
            // the num == 0 path below.
            int num = (!isClosed) ? (count - 1) : count;
            int num2 = isClosed ? (geometry.Count - 1) : geometry.Count;
            int num3 = vertices.Count;
            int num4 = vertices.Count;
            int num5 = -1;
            int num6 = -1;
            for (int i = 0; i < num; i++)
            {
                Vector3 vector = geometry[i];
                Vector3 vector2 = geometry[(i + 1) % num2];
                Vector3 vector3 = geometry[(i + 2) % num2];
                Vector3 vector4 = Vector3.Cross(Vector3.down, (vector2 - vector).normalized).normalized;
                Vector3 vector5 = Vector3.Cross(Vector3.down, (vector3 - vector2).normalized).normalized;
                Vector3 vector6 = vector + vector4 * width;
                Vector3 vector7 = vector - vector4 * width;
                Vector3 vector8 = vector2 + vector4 * width;
                Vector3 vector9 = vector2 - vector4 * width;
                Vector3 vector10 = vector2 + vector5 * width;
                Vector3 vector11 = vector2 - vector5 * width;
                Vector3 vector12 = vector3 + vector5 * width;
                Vector3 vector13 = vector3 - vector5 * width;
                bool flag = true;
                Vector3 vector14;
                Vector3 vector15;
                // Both offset edges are intersected across the joint. Parallel or non-coplanar
                // segments fall back to the segment end offsets, with no mitre.
                if (!LineLineIntersection(out vector14, vector6, vector8 - vector6, vector10, vector12 - vector10) ||
                    !LineLineIntersection(out vector15, vector7, vector9 - vector7, vector11, vector13 - vector11))
                {
                    flag = false;
                    vector14 = vector8;
                    vector15 = vector9;
                }
                Vector3 vector16;
                int item;
                int item2;
                // Whichever side's intersection lies closer to the segment start is the inner side
                // of the bend. The outer side gets a bevel instead.
                if ((vector - vector14).sqrMagnitude < (vector - vector15).sqrMagnitude)
                {
                    if (flag)
                    {
                        int num7 = LinestringTriangulator.PointOnWhichSideOfLineSegment(vector6, vector8, vector14);
                        int num8 = LinestringTriangulator.PointOnWhichSideOfLineSegment(vector10, vector12, vector14);
                        // Side code 0 means the intersection lies inside that segment. When it
                        // overshoots one or both offset segments, the mitre point is clamped to an
                        // end point or their midpoint, to avoid spikes on sharp turns.
                        if (num7 != 0 && num8 == 0)
                        {
                            vector14 = vector10;
                        }
                        else if (num7 == 0 && num8 != 0)
                        {
                            vector14 = vector8;
                        }
                        else if (num7 != 0 && num8 != 0)
                        {
                            vector14 = (vector10 + vector8) / 2f;
                        }
                    }
                    Vector3 item3 = vector2 + (vector15 - vector2).normalized * width;
                    // Each joint adds exactly 4 vertices. The index math num4 + (i-1)*4 + 2 and +
                    // 3 later depends on this fixed stride and on this slot order.
                    vertices.Insert(num3++, item3);
                    vertices.Insert(num3++, vector9);
                    vertices.Insert(num3++, vector14);
                    vertices.Insert(num3++, vector11);
                    LinestringTriangulator.addConvexPoly(triangles, new int[]
                    {
                        num3 - 4,
                        item = (num3 - 3),
                        item2 = (num3 - 2),
                        num3 - 1
                    });
                    vector16 = item3;
                }
                else
                {
                    if (flag)
                    {
                        int num9 = LinestringTriangulator.PointOnWhichSideOfLineSegment(vector7, vector9, vector15);
                        int num10 = LinestringTriangulator.PointOnWhichSideOfLineSegment(vector11, vector13, vector15);
                        if (num9 != 0 && num10 == 0)
                        {
                            vector15 = vector11;
                        }
                        else if (num9 == 0 && num10 != 0)
                        {
                            vector15 = vector9;
                        }
                        else if (num9 != 0 && num10 != 0)
                        {
                            vector15 = (vector11 + vector9) / 2f;
                        }
                    }
                    Vector3 item4 = vector2 + (vector14 - vector2).normalized * width;
                    vertices.Insert(num3++, vector8);
                    vertices.Insert(num3++, item4);
                    vertices.Insert(num3++, vector10);
                    vertices.Insert(num3++, vector15);
                    LinestringTriangulator.addConvexPoly(triangles, new int[]
                    {
                        item2 = num3 - 4,
                        num3 - 3,
                        num3 - 2,
                        item = (num3 - 1)
                    });
                    vector16 = item4;
                }
                if (i != 0)
                {
                    // The previous joint's exit pair (slots 2 and 3) is joined to this joint's
                    // entry pair, which forms the segment quad between them.
                    LinestringTriangulator.addConvexPoly(triangles, new int[]
                    {
                        num4 + (i - 1) * 4 + 3,
                        num4 + (i - 1) * 4 + 2,
                        item2,
                        item
                    });
                }
                else
                {
                    // The first joint's entry pair is kept so the closing quad, or the start cap
                    // for open lines, can attach to it.
                    num5 = item2;
                    num6 = item;
                }
            }
            if (isClosed)
            {
                LinestringTriangulator.addConvexPoly(triangles, new int[]
                {
                    num4 + (count - 1) * 4 + 3,
                    num4 + (count - 1) * 4 + 2,
                    num5,
                    num6
                });
            }
            if (!isClosed)
            {
                if (num == 0)
                {
                    Vector3 vector17 = geometry[0];
                    Vector3 vector18 = geometry[1];
                    Vector3 vector19 = Vector3.Cross(Vector3.down, (vector18 - vector17).normalized).normalized;
                    vertices.Insert(num3++, vector17 + vector19 * width);
                    vertices.Insert(num3++, vector17 - vector19 * width);
                    vertices.Insert(num3++, vector18 + vector19 * width);
                    vertices.Insert(num3++, vector18 - vector19 * width);
                    int item7 = num3 - 2;
                    int item8 = num3 - 1;
                    LinestringTriangulator.addConvexPoly(triangles, new int[]
                    {
                        num3 - 3,
                        num3 - 4,
                        num3 - 2,
                        num3 - 1
                    });
                    // Non-bridge ends get round caps: a fan of 7 points rotated in 22.5° steps,
                    // covering 157.5°, between the two side vertices. Bridges keep square ends.
                    if (!bridge)
                    {
                        Vector3 vector20 = -vector19 * width;
                        List<int> list = new List<int>(9)
                        {
                            num3 - 4,
                            num3 - 3
                        };
                        for (int j = 0; j < 7; j++)
                        {
                            vector20 = LinestringTriangulator.BoundaryRotation * vector20;
                            list.Add(num3);
                            vertices.Insert(num3++, vector17 + vector20);
                        }
                        LinestringTriangulator.addConvexPoly(triangles, list);
                        vector20 = vector19 * width;
                        List<int> list2 = new List<int>(9)
                        {
                            item8,
                            item7
                        };
                        for (int k = 0; k < 7; k++)
                        {
                            vector20 = LinestringTriangulator.BoundaryRotation * vector20;
                            list2.Add(num3);
                            vertices.Insert(num3++, vector18 + vector20);
                        }
                        LinestringTriangulator.addConvexPoly(triangles, list2);
                    }
                }
                else
                {
                    Vector3 vector21 = geometry[0];
                    Vector3 vector22 = geometry[1];
                    Vector3 vector23 = Vector3.Cross(Vector3.down, (vector22 - vector21).normalized).normalized;
                    vertices.Insert(num3++, vector21 + vector23 * width);
                    vertices.Insert(num3++, vector21 - vector23 * width);
                    int item7 = num3 - 2;
                    int item8 = num3 - 1;
                    LinestringTriangulator.addConvexPoly(triangles, new int[]
                    {
                        num3 - 1,
                        num3 - 2,
                        num5,
                        num6
                    });
                    Vector3 vector24 = geometry[geometry.Count - 2];
                    Vector3 vector25 = geometry[geometry.Count - 1];
                    Vector3 vector26 = Vector3.Cross(Vector3.down, (vector25 - vector24).normalized).normalized;
                    // These are the exit pair (slots 2 and 3) of the last joint, count-2 of
                    // count-1, with num4 as base.
                    int item5 = num4 + (count - 2) * 4 + 2;
                    int item6 = num4 + (count - 2) * 4 + 3;
                    vertices.Insert(num3++, vector25 + vector26 * width);
                    vertices.Insert(num3++, vector25 - vector26 * width);
                    int item9 = num3 - 2;
                    int item10 = num3 - 1;
                    LinestringTriangulator.addConvexPoly(triangles, new int[]
                    {
                        item6,
                        item5,
                        num3 - 2,
                        num3 - 1
                    });
                    if (!bridge)
                    {
                        Vector3 vector27 = -vector23 * width;
                        List<int> list3 = new List<int>(9)
                        {
                            item7,
                            item8
                        };
                        for (int l = 0; l < 7; l++)
                        {
                            vector27 = LinestringTriangulator.BoundaryRotation * vector27;
                            list3.Add(num3);
                            vertices.Insert(num3++, vector21 + vector27);
                        }
                        LinestringTriangulator.addConvexPoly(triangles, list3);
                        vector27 = vector26 * width;
                        List<int> list4 = new List<int>(9)
                        {
                            item10,
                            item9
                        };
                        for (int m = 0; m < 7; m++)
                        {
                            vector27 = LinestringTriangulator.BoundaryRotation * vector27;
                            list4.Add(num3);
                            vertices.Insert(num3++, vector25 + vector27);
                        }
                        LinestringTriangulator.addConvexPoly(triangles, list4);
                    }
                }
            }
        }

        private static void addConvexPoly(List<int> triangles, params int[] poly)
        {
            for (int i = 2; i < poly.Length; i++)
            {
                triangles.Add(poly[0]);
                triangles.Add(poly[i - 1]);
                triangles.Add(poly[i]);
            }
        }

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
            Vector3 vector = Vector3.Cross(rhs, lineVec2);
            float num = Vector3.Dot(rhs, lhs);
            if (Mathf.Abs(num) < 1E-07f && lhs.sqrMagnitude > 1E-07f)
            {
                // This is only valid when the lines are coplanar (num near 0) and not parallel
                // (cross product non-zero). The result is the point on line 1 that it reaches at
                // parameter d.
                float d = Vector3.Dot(vector, lhs) / lhs.sqrMagnitude;
                intersection = linePoint1 + lineVec1 * d;
                return true;
            }
            intersection = Vector3.zero;
            return false;
        }

        public static int PointOnWhichSideOfLineSegment(Vector3 linePoint1, Vector3 linePoint2, Vector3 point)
        {
            Vector3 lhs = linePoint2 - linePoint1;
            Vector3 rhs = point - linePoint1;
            float num = Vector3.Dot(rhs, lhs);
            // Returns 0 when the point lies between the segment ends. It returns 1 when it is
            // behind the start, and 2 when it is past the end.
            if (num > 0f)
            {
                if (rhs.magnitude <= lhs.magnitude)
                {
                    return 0;
                }
                return 2;
            }

            return 1;
        }

        public static void TriangulateTape(List<Vector3> vertices, List<int> triangles, List<Vector3> geometry, float height)
        {
            if (geometry.Count < 2)
            {
                return;
            }
            // Two vertices are added per point, one at the base and one lifted by height.
            // Consecutive pairs form quads, with no reuse across calls.
            int num = vertices.Count;
            vertices.Insert(num++, geometry[0]);
            vertices.Insert(num++, geometry[0] + new Vector3(0f, height, 0f));
            int num2 = num - 2;
            int idx = num - 1;
            for (int i = 1; i < geometry.Count; i++)
            {
                vertices.Insert(num++, geometry[i]);
                vertices.Insert(num++, geometry[i] + new Vector3(0f, height, 0f));
                LinestringTriangulator.addConvexPoly(triangles, new int[]
                {
                    idx,
                    num2,
                    num - 2,
                    num - 1
                });
                num2 = num - 2;
                idx = num - 1;
            }
        }

        /// <summary>
        /// This is a quarter of a 90° turn about Y, so 22.5° per step.
        /// </summary>
        private static readonly Quaternion BoundaryRotation = Quaternion.Lerp(Quaternion.identity, Quaternion.FromToRotation(new Vector3(0f, 0f, 1f), new Vector3(1f, 0f, 0f)), 0.25f);
    }
}

namespace GoMap.Scripts.MapObjects
{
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
