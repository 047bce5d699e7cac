/*
 * Converts between latitude/longitude in degrees and Web Mercator tile coordinates, and measures
 * great-circle distance. It also picks the tiles that a range in meters touches around a point.
 * Tile rows use zoom 16 near the equator and the coarser zoom 15 or 14 further north and south,
 * chosen from the row's zoom-16 y value. tilesInRangeMeters therefore works at the point's own
 * zoom and merges or splits cells where a row uses another zoom. y values grow southward, with the
 * equator at half the range, and Tile maps back to LatLon through latitudeOfTileY and
 * longitudeOfTileX.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace net.dalnotro.ssg.game.go {

    /// <summary>
    /// https://en.wikipedia.org/wiki/Geographic_coordinate_system
    /// https://en.wikipedia.org/wiki/Web_Mercator_projection
    /// https://en.wikipedia.org/wiki/Mercator_projection
    /// constant latitude: equator
    /// constant longitude: meridian
    /// </summary>
    public sealed class LatLon {
        /// <summary>
        /// Serves as the 2R factor of the haversine formula (12742000 = 2 × 6371000), so
        /// distanceBetween gives meters.
        /// </summary>
        public const double EarthRadius2 = 12742000;

        public const double Deg2Rad = Math.PI / 180.0;

        public const double RadToDeg = 180.0 / Math.PI;

        public readonly double latitude;

        public readonly double longitude;

        public LatLon(double latitude, double longitude) {
            this.latitude = latitude;
            this.longitude = longitude;
        }

        public double distanceTo(LatLon other) {
            return distanceBetween(latitude, longitude, other.latitude, other.longitude);
        }

        public double tileX(int zoom) {
            return tileX(longitude, zoom);
        }

        public static double tileX(double longitude, int zoom) {
            // Maps −180..180 onto 0..2^zoom; for example, longitude 0 at zoom 16 gives 32768.
            return (longitude + 180) / 360 * (1 << zoom);
        }

        public double tileY(int zoom) {
            return tileY(latitude, zoom);
        }

        public static double tileY(double latitude, int zoom) {
            // https://en.wikipedia.org/wiki/Geographic_coordinate_system#Expressing_latitude_and_longitude_as_linear_units
            var lat = latitude * Deg2Rad;
            // Shift binds more loosely than minus, so the factor is 2^(zoom−1), which absorbs the
            // halving in the Web Mercator formula. The equator gives 2^(zoom−1), or 32768 at zoom
            // 16, and northern latitudes give smaller values.
            return (1 - Math.Log(Math.Tan(lat) + 1 / Math.Cos(lat)) / Math.PI) * (1 << zoom - 1);
        }

        public bool isSupported() {
            return isSupported(latitude, longitude);
        }

        public static bool isSupported(double latitude, double longitude) {
            // Limited to about ±85.0511 degrees, the Web Mercator cutoff where tileY stays
            // finite and within range.
            return latitude >= -85.0511 && latitude <= 85.0511 && longitude >= -180 && longitude <= 180;
        }

        public static double distanceBetween(double aLatitude, double aLongitude, double bLatitude, double bLongitude) {
            // http://www.cs.nyu.edu/visual/home/proj/tiger/gisfaq.html
            var dLat = Deg2Rad * (bLatitude - aLatitude);
            var dLon = Deg2Rad * (bLongitude - aLongitude);
            var sinDLat = Math.Sin(dLat / 2);
            var sinDLon = Math.Sin(dLon / 2);
            // a is the haversine of the central angle; identical points give a = 0 and a distance
            // of 0.
            var a = sinDLat * sinDLat + sinDLon * sinDLon * Math.Cos(Deg2Rad * aLatitude) * Math.Cos(Deg2Rad * bLatitude);
            // atan2(√a, √(1−a)) is half the central angle, and multiplying by the doubled radius
            // turns it into arc length.
            return EarthRadius2 * Math.Atan2(Math.Sqrt(a), Math.Sqrt(1 - a));
        }

        public static double longitudeOfTileX(double x, int zoom) {
            // Inverse of tileX, with wrap-around outside 0..360: x = −16384 at zoom 16 gives −90,
            // which wraps to 270, that is, longitude 90.
            var tileValue = 360.0 * x / (1 << zoom);
            if (tileValue < 0) {
                tileValue = tileValue % 360 + 360;
            }
            else if (tileValue >= 360) {
                tileValue = tileValue % 360;
            }
            return tileValue - 180;
        }

        public static double latitudeOfTileY(double y, int zoom) {
            // http://gis.stackexchange.com/a/57082
            var n = Math.PI - Math.PI * y / (1 << zoom - 1);
            return RadToDeg * Math.Atan(Math.Sinh(n));
        }

        public Tile toTile() {
            // from16 derives the zoom from the zoom-16 row, so the point lands in a tile of
            // whatever zoom its latitude uses.
            return Tile.from16((int) Math.Floor(tileX(16)), (int) Math.Floor(tileY(16)));
        }


        /**
         * Return the most appropriate tiles considering the following criterion:
         * - For the given latitude derive its zoom level from `y16`
         * - Include all the tiles with the same zoom level
         * - Include all the tiles with zoom level - 1, that are the same height or smaller
         * - Include all the tiles with zoom level + 1, that are the same height or bigger
         * That are fully/partially needed for for the sights evaluation.
         */

        public HashSet<Tile> tilesInRangeMeters(double range) {
            return tilesInRangeMeters(latitude, longitude, range);
        }

        public static HashSet<Tile> tilesInRangeMeters(double latitude, double longitude, double range) {
            // Outside the supported band the result is an empty set, not an exception.
            if (!isSupported(latitude, longitude)) {
                return new HashSet<Tile>();
            }
            // The point's own row sets the working zoom, and x, y and size below are all in tiles
            // of that zoom.
            var baseZoom = Tile.calcZoomNoDie((int) Math.Floor(tileY(latitude, 16)));
            var x = tileX(longitude, baseZoom);
            var y = tileY(latitude, baseZoom);
            var size = Tile.sizeMeters(y, baseZoom);
            // size is the tile width in meters at the point's row; for example, a 700 m range over
            // 100 m tiles is 7 tiles, the most allowed.
            var rangeInTiles = range / size;
            if (rangeInTiles > 7) { // too big for 100m tiles
                throw net.dalnotro.ssg.util.BadException.die("range too big:" + range + " in tiles (max 7):" + rangeInTiles);
            }
            // Bounding box of candidate cells; with rangeInTiles ≤ 7 it spans at most 15 cells per
            // axis.
            var x1 = (int) Math.Floor(x - rangeInTiles);
            var x2 = (int) Math.Floor(x + rangeInTiles);
            var y1 = (int) Math.Floor(y - rangeInTiles);
            var y2 = (int) Math.Floor(y + rangeInTiles);
            var rangeInTilesSq = rangeInTiles * rangeInTiles;
            var ans = new HashSet<Tile>();
            for (var yi = y1; yi <= y2; ++yi) {
                // Rescales the row to zoom 16 so its own zoom can be looked up. Rows beyond either
                // pole fall outside 0..65535 and are skipped.
                var y16 = yi << (16 - baseZoom);
                if (y16 < 0 || y16 > 65535) {
                    continue;
                }
                var zoom = Tile.calcZoom(y16); // ordinary tile
                if (zoom > baseZoom + 1) { // smaller than 4 of the next tiles
                    throw net.dalnotro.ssg.util.BadException.die("wrong zoom: " + zoom + " baseZoom:" + baseZoom + " LatLon:" + latitude + ", " + longitude + " range:" + range);
                }
                // Rows at the working zoom or coarser are tested cell by cell at the working zoom.
                // from16 turns each cell into the coarser tile holding it, the HashSet drops
                // repeats, and the masking in from16 wraps x across the 180° meridian.
                if (zoom <= baseZoom) { // everything else
                    for (var xi = x1; xi <= x2; ++xi) {
                        // A cell is taken when its nearest point lies strictly inside the range
                        // circle.
                        if (distanceSqToNearestPointInSquare(x, y, xi, yi) < rangeInTilesSq) {
                            ans.Add(Tile.from16(xi << (16 - baseZoom), y16));
                        }
                    }
                }
                else { // tile smaller than the minimal
                    // In a row one zoom finer, each working cell splits into four half-size tiles.
                    // The point and the indices are therefore doubled and the squared range is
                    // multiplied by 4 to test the tiles in finer units.
                    for (var xi = x1; xi <= x2; ++xi) {
                        var rangeInTilesSq4 = rangeInTilesSq * 4;
                        var x2Val = x * 2;
                        var y2Val = y * 2;
                        var yi2 = yi * 2;
                        var yi2x = yi2 + 1;
                        var xi2 = xi * 2;
                        var xi2x = xi2 + 1;
                        if (distanceSqToNearestPointInSquare(x2Val, y2Val, xi2, yi2) < rangeInTilesSq4) {
                            ans.Add(new Tile(zoom, xi2, yi2));
                        }
                        if (distanceSqToNearestPointInSquare(x2Val, y2Val, xi2x, yi2) < rangeInTilesSq4) {
                            ans.Add(new Tile(zoom, xi2x, yi2));
                        }
                        if (distanceSqToNearestPointInSquare(x2Val, y2Val, xi2x, yi2x) < rangeInTilesSq4) {
                            ans.Add(new Tile(zoom, xi2x, yi2x));
                        }
                        if (distanceSqToNearestPointInSquare(x2Val, y2Val, xi2, yi2x) < rangeInTilesSq4) {
                            ans.Add(new Tile(zoom, xi2, yi2x));
                        }
                    }
                }
            }

            return ans;
        }

        public static double distanceSqToNearestPointInSquare(double fromX, double fromY, int squareX, int squareY) {
            double dx;
            // Distance per axis from the point to the unit square [square, square+1], zero inside
            // it. From (2.5, 0.5) to square (0,0) this gives dx 1.5, dy 0 and a result of 2.25.
            if (fromX < squareX) {
                dx = squareX - fromX;
            }
            else if (fromX <= squareX + 1) {
                dx = 0;
            }
            else {
                dx = fromX - squareX - 1;
            }
            double dy;
            if (fromY < squareY) {
                dy = squareY - fromY;
            }
            else if (fromY <= squareY + 1) {
                dy = 0;
            }
            else {
                dy = fromY - squareY - 1;
            }
            return dx * dx + dy * dy;
        }

        public override bool Equals(object o) {
            if (this == o) {
                return true;
            }
            if (o == null || GetType() != o.GetType()) {
                return false;
            }

            var latLon = (LatLon) o;

            // CompareTo, unlike ==, counts NaN equal to NaN, and it treats 0.0 and −0.0 as equal.
            if (latitude.CompareTo(latLon.latitude) != 0) {
                return false;
            }
            if (longitude.CompareTo(latLon.longitude) != 0) {
                return false;
            }

            return true;
        }

        public override int GetHashCode() {
            var result = 0;
            // -0.0 hashes as 0.0, as Equals counts them equal.
            var temp = BitConverter.DoubleToInt64Bits(latitude == 0 ? 0.0 : latitude);
            // Folds the 64 bits into 32 by XOR of the two halves; the ulong cast makes the shift
            // fill with zeros.
            result = (int) (temp ^ (long) ((ulong) temp >> 32));
            temp = BitConverter.DoubleToInt64Bits(longitude == 0 ? 0.0 : longitude);
            result = 31 * result + (int) (temp ^ (long) ((ulong) temp >> 32));
            return result;
        }

        public override string ToString() {
            return "LatLon{" +
                   "latitude=" + latitude +
                   ", longitude=" + longitude +
                   '}';
        }
    }

    /// <summary>
    /// A tile in the mixed-zoom scheme: the zoom is fixed by the row, x wraps around the globe, and
    /// ordering, equality and hashing use zoom, x and y. Coarser zooms toward the poles keep the
    /// ground size of tiles from shrinking as fast as the projection would make it.
    /// </summary>
    public class Tile : IComparable<Tile> {
        public const int BaseZoom = 16;

        /// Number between 14 and 16
        /// calculated by latitude through `calcZoom`
        public readonly int zoom;

        /// x-offset between current tile size
        /// number between 0 .. 2^(zoom - 1) exclusive
        public readonly int x;

        /// y-offset between current tile size
        /// number between 0 .. 2^(zoom - 1) exclusive
        public readonly int y;

        // tile size == 1 << (16 - zoom)
        public Tile(int zoom, int x, int y) {
            // Rejects a zoom that the row would not use; for example, zoom 15 with y 10000
            // rescales to y16 20000, whose zoom is 16, so construction dies.
            if (zoom != calcZoom(y << (16 - zoom))) {
                throw net.dalnotro.ssg.util.BadException.die("wrong data: x=" + x + " y=" + y + " zoom=" + zoom + " expected_zoom=" + calcZoom(y << (16 - zoom)));
            }
            this.zoom = zoom;
            // x is masked into 0..2^zoom−1, so x −1 at zoom 16 becomes 65535, while y is kept as
            // given.
            this.x = x & ((1 << zoom) - 1);
            this.y = y;
        }

        public virtual int CompareTo(Tile o) {
            // Orders by zoom first, then by x, then by y.
            var result = zoom - o.zoom;
            if (result == 0) {
                result = x - o.x;
                if (result == 0) {
                    result = y - o.y;
                }
            }
            return result;
        }

        public virtual double sizeMeters() {
            // latitudeOfTileY(y) is the tile's northern edge, so this is the width along that edge
            // between columns x and x+1.
            var latitude = LatLon.latitudeOfTileY(y, zoom);
            var longitude = LatLon.longitudeOfTileX(x, zoom);
            var longitude2 = LatLon.longitudeOfTileX(x + 1, zoom);
            return LatLon.distanceBetween(latitude, longitude, latitude, longitude2);
        }

        public virtual LatLon center() {
            // Adds half a tile to both indices to reach the middle of the tile.
            return new LatLon(LatLon.latitudeOfTileY(y + 0.5, zoom), LatLon.longitudeOfTileX(x + 0.5, zoom));
        }

        public virtual LatLon start() {
            return new LatLon(LatLon.latitudeOfTileY(y, zoom), LatLon.longitudeOfTileX(x, zoom));
        }

        public static int calcZoom(int y16) {
            // Out-of-range values die here; calcZoomNoDie would return 14 for them, since they
            // miss both bands.
            if (y16 < 0 || y16 > 65535) {
                throw net.dalnotro.ssg.util.BadException.die("wrong data: y16=" + y16);
            }
            return calcZoomNoDie(y16);
        }

        public static int calcZoomNoDie(int y16) {
            // Bands of zoom-16 rows: 18820..46715 use zoom 16, the rest of 11056..54479 use 15,
            // and everything else uses 14. For example, y16 15000 gives 15.
            if (y16 >= 18820 && y16 < 46716) {
                return 16;
            }
            if (y16 >= 11056 && y16 < 54480) {
                return 15;
            }
            return 14;
        }

        public static Tile from16(int x16, int y16) {
            var zoom = calcZoom(y16);
            // Masks x so it wraps around the 180° meridian, then shifts both values down by
            // 16−zoom. For example, (70000, 15000) becomes zoom 15, x 2232, y 7500.
            x16 &= 0xFFFF;
            return new Tile(zoom, x16 >> (16 - zoom), y16 >> (16 - zoom));
        }

        public static double sizeMeters(double y, int zoom) {
            var latitude = LatLon.latitudeOfTileY(y, zoom);
            // Tile width does not depend on the column, so columns 0 and 1 give the width for any
            // column; y may be fractional here.
            var longitude = LatLon.longitudeOfTileX(0, zoom);
            var longitude2 = LatLon.longitudeOfTileX(1, zoom);
            return LatLon.distanceBetween(latitude, longitude, latitude, longitude2);
        }

        public override bool Equals(object o) {
            if (this == o) {
                return true;
            }
            if (o == null || GetType() != o.GetType()) {
                return false;
            }

            var tile = (Tile) o;

            if (zoom != tile.zoom) {
                return false;
            }
            if (x != tile.x) {
                return false;
            }
            if (y != tile.y) {
                return false;
            }

            return true;
        }

        public override int GetHashCode() {
            var result = zoom;
            result = 31 * result + x;
            result = 31 * result + y;
            return result;
        }

        public override string ToString() {
            return "Tile{" +
                   "zoom=" + zoom +
                   ", x=" + x +
                   ", y=" + y +
                   '}';
        }
    }
}
