using System.Collections.Generic;
using System.Linq;
using GoMap.Scripts;
using net.dalnotro.ssg.game.go;
using UnityEngine;
using Xunit;

namespace Dalritro.Tests
{
    public class TileFormatTests
    {
        [Fact]
        public void ParseTileReadsLayersKindsAndRings()
        {
            // The tile under GoMap's default WorldCenter, cut by the tile server stand-in's writer.
            int x = (int) LatLon.tileX(30.597583, 16);
            int y = (int) LatLon.tileY(50.452686, 16);
            List<TileFormat.GoLayer> layers = TileFormat.ParseTile(new Stubs.TileServer.TileServer().Tile(16, x, y));

            Assert.Equal(new[] { "buildings", "landuse", "roads", "water" }, layers.Select(l => l.Name).OrderBy(n => n));
            Assert.All(layers, l => Assert.Equal(4096, l.Extent));
            var byId = layers.SelectMany(l => l.Features).ToDictionary(f => f.Id);
            Assert.Equal(GOFeatureKind.water, KindUtil.ParseKind(byId[301]));
            Assert.Equal(TileFormat.GeomType.Polygon, byId[301].GeomType);
            Assert.Equal("minor_road", byId[402].Properties["kind"]);
            Assert.Equal(TileFormat.GeomType.Linestring, byId[402].GeomType);
            Assert.Equal(2, byId[402].Geometries[0].Count);

            foreach (var feature in byId.Values.Where(f => f.GeomType == TileFormat.GeomType.Polygon))
            {
                Assert.All(feature.Geometries, ring => Assert.Equal(ring[0], ring[ring.Count - 1]));
            }
            // Building 102 has a courtyard: the outer ring has a positive area in tile coordinates
            // (y down), the hole a negative one.
            var courtyard = byId[102].Geometries;
            Assert.Equal(2, courtyard.Count);
            Assert.True(Area(courtyard[0]) > 0);
            Assert.True(Area(courtyard[1]) < 0);
        }

        [Fact]
        public void ParseTileOfAnEmptyTileHasNoLayers()
        {
            Assert.Empty(TileFormat.ParseTile(new Stubs.TileServer.TileServer().Tile(16, 0, 0)));
        }

        private static double Area(List<Vector2> ring)
        {
            double sum = 0;
            for (int i = 0; i + 1 < ring.Count; i++)
                sum += ring[i].x * ring[i + 1].y - ring[i + 1].x * ring[i].y;
            return sum / 2;
        }
    }
}
