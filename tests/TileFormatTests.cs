using System.Collections.Generic;
using System.Linq;
using GoMap.Scripts;
using net.dalnotro.ssg.game.go;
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

            foreach (var feature in byId.Values.Where(f => f.GeomType == TileFormat.GeomType.Polygon))
            {
                Assert.All(feature.Geometries, ring => Assert.Equal(ring[0], ring[ring.Count - 1]));
            }
            // Building 102 has a courtyard: its hole is wound the other way, as GoMapLoader tells
            // holes from outer rings.
            var courtyard = byId[102].Geometries;
            Assert.Equal(2, courtyard.Count);
            Assert.False(GoMapLoader.IsClockwise(courtyard[0]));
            Assert.True(GoMapLoader.IsClockwise(courtyard[1]));
        }

        [Fact]
        public void ParseTileOfAnEmptyTileHasNoLayers()
        {
            // Not null: the loader waits for a non-null result.
            Assert.Empty(TileFormat.ParseTile(new byte[0]));
        }
    }
}
