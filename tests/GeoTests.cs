/*
 * Checks the map's tile scheme. A point maps to a zoom-16 Mercator tile, and its row band then
 * picks the zoom actually used: 16 near the equator, 15 and 14 further out. Columns wrap round the
 * globe, and distances are great-circle metres. A range query returns every tile its circle
 * touches, each at its own row's zoom.
 */
using System.Linq;
using net.dalnotro.ssg.game.go;
using net.dalnotro.ssg.util;
using Xunit;

namespace Dalritro.Tests
{
    public class GeoTests
    {
        [Fact]
        public void PointGivesItsZoom16TileAndTileCenterGivesItBack()
        {
            var tile = new LatLon(0, 0).toTile();
            // Zoom 16 has 65536 columns and rows, so latitude 0, longitude 0 falls at the middle,
            // 32768.
            Assert.Equal(new Tile(16, 32768, 32768), tile);
            var moscow = new LatLon(55.75, 37.62).toTile();
            Assert.Equal(16, moscow.zoom);
            Assert.Equal(moscow, moscow.center().toTile());
            // Rows grow southwards: the point lies between the tile's start latitude and that of
            // the next row down.
            Assert.InRange(55.75, LatLon.latitudeOfTileY(moscow.y + 1, 16), moscow.start().latitude);
        }

        [Fact]
        public void TileCoordinatesInvertAndWrapAroundTheGlobe()
        {
            Assert.Equal(-33.9, LatLon.latitudeOfTileY(LatLon.tileY(-33.9, 16), 16), 9);
            Assert.Equal(151.2, LatLon.longitudeOfTileX(LatLon.tileX(151.2, 16), 16), 9);
            // Zoom 1 has two columns, so -0.5 and 3.5 both wrap to 1.5, which gives 1.5 / 2 * 360
            // - 180 = 90 degrees.
            Assert.Equal(90, LatLon.longitudeOfTileX(-0.5, 1), 9);
            Assert.Equal(90, LatLon.longitudeOfTileX(3.5, 1), 9);
            // Columns wrap modulo 65536: 65541 becomes 5 and -1 becomes 65535.
            Assert.Equal(5, Tile.from16(65536 + 5, 32768).x);
            Assert.Equal(65535, new Tile(16, -1, 32768).x);
        }

        [Theory]
        [InlineData(18820, 16)]
        [InlineData(46715, 16)]
        [InlineData(18819, 15)]
        [InlineData(46716, 15)]
        [InlineData(11056, 15)]
        [InlineData(11055, 14)]
        [InlineData(54480, 14)]
        public void RowBandsSetTheZoom(int y16, int zoom)
        {
            // Zoom 16 covers rows 18820 to 46715. Zoom 15 covers the bands just outside it, and
            // zoom 14 covers the rest. Both x and y are shifted right by 16 - zoom, so row 18819
            // becomes 9409 at zoom 15.
            var tile = Tile.from16(1000, y16);
            Assert.Equal(zoom, tile.zoom);
            Assert.Equal(y16 >> (16 - zoom), tile.y);
            Assert.Equal(1000 >> (16 - zoom), tile.x);
        }

        [Fact]
        public void WrongZoomOrRowIsRejected()
        {
            // Row 100 lies in the zoom-14 band, so a zoom-16 tile there is refused.
            Assert.Throws<BadException>(() => new Tile(16, 0, 100));
            Assert.Throws<BadException>(() => Tile.calcZoom(65536));
            Assert.Equal(14, Tile.calcZoomNoDie(-1));
        }

        [Fact]
        public void DistancesAreGreatCircleMeters()
        {
            // One degree on a 6371 km sphere is 6371000 * pi / 180, about 111195 m. At latitude
            // 60, cos 60 halves a degree of longitude.
            Assert.Equal(111195, LatLon.distanceBetween(0, 0, 0, 1), 0);
            Assert.Equal(111195, new LatLon(0, 0).distanceTo(new LatLon(1, 0)), 0);
            Assert.Equal(111195 / 2.0, LatLon.distanceBetween(60, 0, 60, 1), 20.0);
            // The equator's tile is 2 * pi * 6371000 / 65536, about 610.8 m across, and the size
            // follows the row alone.
            Assert.Equal(610.8, Tile.sizeMeters(32768, 16), 1);
            Assert.Equal(Tile.sizeMeters(20488, 16), new Tile(16, 7, 20488).sizeMeters(), 6);
        }

        [Theory]
        [InlineData(85.0511, 180, true)]
        [InlineData(-85.0511, -180, true)]
        [InlineData(85.07, 0, false)]
        [InlineData(0, 180.5, false)]
        public void SupportedArea(double latitude, double longitude, bool supported)
        {
            // Outside the Mercator latitude limit or beyond 180 degrees of longitude, a point is
            // unsupported and a range query gives no tiles.
            Assert.Equal(supported, new LatLon(latitude, longitude).isSupported());
            if (!supported)
            {
                Assert.Empty(LatLon.tilesInRangeMeters(latitude, longitude, 100));
            }
        }

        [Fact]
        public void TilesInRangeAreThoseTouchingTheCircle()
        {
            var center = new Tile(16, 40000, 30000).center();
            Assert.Equal(new[] { new Tile(16, 40000, 30000) }, center.tilesInRangeMeters(100));
            // 400 m is under 0.707 tiles: the four side neighbours, no corners
            var plus = center.tilesInRangeMeters(400);
            Assert.Equal(5, plus.Count);
            Assert.Contains(new Tile(16, 40001, 30000), plus);
            Assert.Contains(new Tile(16, 40000, 29999), plus);
            Assert.DoesNotContain(new Tile(16, 40001, 30001), plus);
            // At 700 m the corner tiles, whose nearest points are about 0.707 tiles away, are
            // reached too, while 5000 m is rejected.
            Assert.Equal(9, center.tilesInRangeMeters(700).Count);
            Assert.Throws<BadException>(() => center.tilesInRangeMeters(5000));
        }

        [Fact]
        public void TilesInRangeTakeEachRowsOwnZoom()
        {
            // first zoom-16 row: the row above is zoom 15 and is coarsened
            var lat = LatLon.latitudeOfTileY(18820.5, 16);
            // 0.6 of a tile reaches the side neighbours but not the corners, which begin 0.707
            // tiles away.
            var fine = LatLon.tilesInRangeMeters(lat, LatLon.longitudeOfTileX(1000.5, 16), 0.6 * Tile.sizeMeters(18820.5, 16));
            // The row above, 18819, is zoom 15, so it yields tile (500, 9409) from 1000 >> 1 and
            // 18819 >> 1.
            Assert.Equal(new[] { new Tile(15, 500, 9409), new Tile(16, 999, 18820), new Tile(16, 1000, 18820), new Tile(16, 1000, 18821), new Tile(16, 1001, 18820) },
                fine.OrderBy(t => t));
            // last zoom-15 row: the row below is zoom 16 and is split into its halves
            lat = LatLon.latitudeOfTileY(9409.5, 15);
            var coarse = LatLon.tilesInRangeMeters(lat, LatLon.longitudeOfTileX(500.5, 15), 0.6 * Tile.sizeMeters(9409.5, 15));
            // The row below, zoom-16 row 18820, touches both halves of column 500, which are
            // columns 1000 and 1001.
            Assert.Equal(new[] { new Tile(15, 499, 9409), new Tile(15, 500, 9408), new Tile(15, 500, 9409), new Tile(15, 501, 9409), new Tile(16, 1000, 18820), new Tile(16, 1001, 18820) },
                coarse.OrderBy(t => t));
        }
    }
}
