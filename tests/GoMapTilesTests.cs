using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using DALRITRO.Controller;
using GoMap.Scripts;
using net.dalnotro.ssg.game.go;
using UnityEngine;
using Xunit;
using GoMapComponent = GoMap.Scripts.GoMap;

namespace Dalritro.Tests
{
    public class GoMapTilesTests : IClassFixture<StandInServers>
    {
        // GoMap's default WorldCenter and the zoom-16 tile it lies in.
        private const double Lat = 50.452686, Lon = 30.597583;
        private static readonly Tile Centre = Tile.from16((int) LatLon.tileX(Lon, 16), (int) LatLon.tileY(Lat, 16));

        private readonly StandInServers servers;

        public GoMapTilesTests(StandInServers servers)
        {
            this.servers = servers;
        }

        private static string Name(Tile tile) => TileBuilder.FormatTile(TileBuilder.nameFormat, tile);

        private static GameObject[] TileObjects(GoMapComponent map) =>
            map.transform.Cast<Transform>().Select(t => t.gameObject).ToArray();

        /// <summary>A scene whose map has built every tile in range that has something in it.</summary>
        private GoMapComponent Load(string tilesUrl)
        {
            Example.Scene.Build(servers.Game.Url, tilesUrl);
            EngineLoop.Frame();
            GoMapComponent map = MapFeaturesController.i.Map;
            Assert.True(EngineLoop.RunUntil(() => TileObjects(map).All(o =>
            {
                string[] zxy = o.name.Split('-');
                return o.transform.Cast<Transform>().Any() || servers.Tiles.Tile(int.Parse(zxy[0]), int.Parse(zxy[1]), int.Parse(zxy[2])).Length == 0;
            })));
            return map;
        }

        private static void AssertMeshes(GoMapComponent map)
        {
            Transform centre = map.transform.Find(Name(Centre));
            Transform courtyard = centre.Find("buildings").Find("building#102");
            // 8 corners and one hole: 8 triangles, with the walls under the roof.
            Assert.Equal(24, courtyard.GetComponent<MeshFilter>().sharedMesh.triangles.Length);
            Assert.NotEmpty(courtyard.Find("wall").GetComponent<MeshFilter>().sharedMesh.triangles);
            Transform road = centre.Find("roads").Find("minor_road#402");
            Assert.NotEmpty(road.GetComponent<MeshFilter>().sharedMesh.triangles);
            Assert.NotNull(road.Find("outline"));
        }

        [Fact]
        public void MapLoadsTheTilesAroundItsCentreIntoMeshesAndReloadsThemFromTheCache()
        {
            string cache = Path.Combine(Application.temporaryCachePath, "TileCache");
            if (Directory.Exists(cache))
                Directory.Delete(cache, true);
            GoMapComponent map = Load(servers.Tiles.Url);

            string[] names = LatLon.tilesInRangeMeters(Lat, Lon, 1000).Select(Name).OrderBy(n => n).ToArray();
            Assert.Equal(names, TileObjects(map).Select(o => o.name).OrderBy(n => n));
            AssertMeshes(map);
            // Empty tiles count as built before their download ends, so their files may come later.
            Assert.True(EngineLoop.RunUntil(() => names.All(n => File.Exists(Path.Combine(cache, n + ".mvt")))));

            // Nothing listens there: the tiles come from the cache, gzipped as a server may send them.
            foreach (string file in Directory.GetFiles(cache))
            {
                byte[] tile = File.ReadAllBytes(file);
                using (var gzip = new GZipStream(File.Create(file), CompressionMode.Compress))
                    gzip.Write(tile, 0, tile.Length);
            }
            AssertMeshes(Load("http://127.0.0.1:9/"));
        }

        [Fact]
        public void ABuildingAcrossATileEdgeIsOwnedOnceAndRehomedWhenItsTileIsDropped()
        {
            GoMapComponent map = Load(servers.Tiles.Url);
            // Building 101 straddles the west edge of the centre tile.
            GameObject owner = Assert.Single(TileObjects(map), o => o.transform.Find("buildings")?.Find("building#101") != null);
            bool westOwns = owner.name == Name(new Tile(16, Centre.x - 1, Centre.y));
            string other = Name(westOwns ? Centre : new Tile(16, Centre.x - 1, Centre.y));
            GameObject building = owner.transform.Find("buildings").Find("building#101").gameObject;
            Vector3 position = building.transform.position;

            // 4.5 tiles away from the owner: past 1.5 times the range from it, within it from the other.
            map.OnAvatarMoved(new Vector3((westOwns ? 4.5f : -4.5f) * owner.transform.localScale.x, 0, 0));

            Assert.True(owner == null);
            Assert.True(building != null);
            Assert.Equal(other, building.transform.parent.parent.name);
            Assert.True((position - building.transform.position).magnitude < 0.01f);
        }

        [Fact]
        public void RebasePlacesTheTilesAroundTheNewOrigin()
        {
            Example.Scene.Build(servers.Game.Url, servers.Tiles.Url);
            EngineLoop.Frame();
            GoMapComponent map = MapFeaturesController.i.Map;
            LatLon corner = Centre.start();

            map.Rebase(corner.latitude, corner.longitude);

            // The north-west corner of the centre tile is the origin; a tile's origin is its
            // south-west corner.
            Transform centre = map.transform.Find(Name(Centre));
            float size = centre.localScale.x;
            Assert.True((centre.localPosition - new Vector3(0, 0, -size)).magnitude < 0.01f);
            Transform east = map.transform.Find(Name(new Tile(16, Centre.x + 1, Centre.y + 1)));
            Assert.True((east.localPosition - new Vector3(size, 0, -2 * size)).magnitude < 0.01f);
        }

        [Fact]
        public void AnOpenLineIsWidenedAlongEverySegment()
        {
            var vertices = new List<Vector3>();
            var triangles = new List<int>();
            LinestringTriangulator.Triangulate(vertices, triangles,
                new List<Vector3> { new Vector3(0, 0, 0), new Vector3(0, 0, 10), new Vector3(0, 0, 20) }, true, 1);

            float area = 0;
            for (int i = 0; i < triangles.Count; i += 3)
                area += Vector3.Cross(vertices[triangles[i + 1]] - vertices[triangles[i]], vertices[triangles[i + 2]] - vertices[triangles[i]]).magnitude / 2;
            // 20 long and 2 wide, with square ends.
            Assert.Equal(40, area, 3);
        }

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
