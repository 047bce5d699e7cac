/*
 * Decodes vector tile bytes into layers of features, each with its properties and point lists. It
 * uses a small protobuf cursor that works over slices of one shared array without copying.
 * ParseTile reads top-level layer messages. ParseLayer collects the layer's name, extent, key and
 * value tables and features, then resolves each feature's tag pairs into its property map.
 * ParseFeature turns the command stream into absolute coordinates. Unknown fields are skipped by
 * their wire type, so extra fields do not break parsing.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace GoMap.Scripts
{
    /// <summary>
    /// Reads a Mapbox Vector Tile (protobuf). Runs on a pool thread, so it calls no engine member.
    /// </summary>
    public class TileFormat
    {
        /// <summary>
        /// The numbering matches the tile's geometry type field, so the varint casts straight to
        /// this enum.
        /// </summary>
        public enum GeomType
        {
            Unknown,
            Point,
            Linestring,
            Polygon,
        }

        public class GoLayer
        {
            public string Name;
            /// <summary>
            /// This value stays when the layer omits its extent field.
            /// </summary>
            public int Extent = 4096;
            public List<GoFeature> Features = new List<GoFeature>();
        }

        public class GoFeature
        {
            public long Id;
            public GeomType GeomType;
            public Dictionary<string, object> Properties;
            /// <summary>
            /// In tile extent units, y down. A polygon's rings are closed (the last point repeats
            /// the first) and wound as the tile gives them: outer rings, each followed by its holes.
            /// </summary>
            public List<List<Vector2>> Geometries;
        }

        public static List<TileFormat.GoLayer> ParseTile(byte[] data)
        {
            var layers = new List<TileFormat.GoLayer>();
            var tile = new Reader(data, 0, data.Length);
            while (tile.More())
            {
                // Field 3 of the tile is a layer; every other field is skipped.
                if (tile.Tag() == 3)
                    layers.Add(ParseLayer(tile.Message()));
                else
                    tile.Skip();
            }
            return layers;
        }

        private static GoLayer ParseLayer(Reader reader)
        {
            var layer = new GoLayer();
            var keys = new List<string>();
            var values = new List<object>();
            // One list of raw key and value indexes per feature, in feature order, so tags[i]
            // belongs to Features[i].
            var tags = new List<List<int>>();
            while (reader.More())
            {
                switch (reader.Tag())
                {
                    case 1:
                        layer.Name = reader.String();
                        break;
                    case 2:
                        var featureTags = new List<int>();
                        layer.Features.Add(ParseFeature(reader.Message(), featureTags));
                        tags.Add(featureTags);
                        break;
                    case 3:
                        keys.Add(reader.String());
                        break;
                    case 4:
                        values.Add(ParseValue(reader.Message()));
                        break;
                    case 5:
                        layer.Extent = (int) reader.Varint();
                        break;
                    default:
                        reader.Skip();
                        break;
                }
            }
            // Keys and values may follow the features, so the tags are resolved last.
            for (int i = 0; i < layer.Features.Count; i++)
            {
                // Tags are index pairs; for example, [0, 2] sets Properties[keys[0]] to values[2].
                // An odd trailing index is ignored, and a repeated key keeps its last value.
                for (int j = 0; j + 1 < tags[i].Count; j += 2)
                    layer.Features[i].Properties[keys[tags[i][j]]] = values[tags[i][j + 1]];
            }
            return layer;
        }

        private static GoFeature ParseFeature(Reader reader, List<int> tags)
        {
            var feature = new GoFeature() {
                Properties = new Dictionary<string, object>(),
                Geometries = new List<List<Vector2>>()
            };
            var commands = new List<int>();
            while (reader.More())
            {
                int field = reader.Tag();
                // Fields: 1 is the id, 2 the tag indexes, 3 the geometry type and 4 the geometry
                // commands; tags and commands accept both packed and unpacked encodings.
                if (field == 1)
                    feature.Id = (long) reader.Varint();
                else if (field == 2)
                    reader.Packed(tags);
                else if (field == 3)
                    feature.GeomType = (GeomType) reader.Varint();
                else if (field == 4)
                    reader.Packed(commands);
                else
                    reader.Skip();
            }
            // Commands: MoveTo (1) starts a new part, LineTo (2) extends it, ClosePath (7) repeats
            // its first point. Parameters are zigzag deltas from the previous point.
            int x = 0;
            // The cursor carries over between commands and parts, because each delta is relative
            // to the previous point even across a MoveTo.
            int y = 0;
            List<Vector2> part = null;
            for (int i = 0; i < commands.Count;)
            {
                // The low 3 bits are the command and the rest its repeat count: 9 is MoveTo once
                // (9 & 7 = 1, 9 >> 3 = 1), and 18 is LineTo twice.
                int command = commands[i] & 7;
                int count = commands[i++] >> 3;
                if (command == 7)
                {
                    // ClosePath takes no parameters, so only its command word is consumed.
                    part.Add(part[0]);
                    continue;
                }
                for (int k = 0; k < count; k++)
                {
                    // Zigzag decoding: 3 becomes -2 and 4 becomes 2, added to the running
                    // position.
                    x += (commands[i] >> 1) ^ -(commands[i] & 1);
                    y += (commands[i + 1] >> 1) ^ -(commands[i + 1] & 1);
                    i += 2;
                    // Every MoveTo point starts its own part, so a MoveTo with count 3 yields
                    // three one-point parts.
                    if (command == 1)
                    {
                        part = new List<Vector2>();
                        feature.Geometries.Add(part);
                    }
                    part.Add(new Vector2(x, y));
                }
            }
            return feature;
        }

        private static object ParseValue(Reader reader)
        {
            // Stays null for a value message with no known field; with several fields, the last
            // one read wins.
            object value = null;
            while (reader.More())
            {
                switch (reader.Tag())
                {
                    case 1:
                        value = reader.String();
                        break;
                    case 2:
                        // Fixed assembles the little-endian bytes into an integer whose bits are
                        // the float's, whatever the machine's byte order.
                        value = System.BitConverter.Int32BitsToSingle((int) reader.Fixed(4));
                        break;
                    case 3:
                        value = System.BitConverter.Int64BitsToDouble((long) reader.Fixed(8));
                        break;
                    case 4:
                    case 5:
                        // Int and uint share this branch; a negative int64 arrives as a ten-byte
                        // varint, and the cast restores its sign.
                        value = (long) reader.Varint();
                        break;
                    case 6:
                        ulong n = reader.Varint();
                        // sint values are zigzag-encoded: 1 becomes -1 and 2 becomes 1.
                        value = (long) (n >> 1) ^ -(long) (n & 1);
                        break;
                    case 7:
                        value = reader.Varint() != 0;
                        break;
                    default:
                        reader.Skip();
                        break;
                }
            }
            return value;
        }

        /// <summary>
        /// The few protobuf wire types a vector tile uses: varint (0), 64-bit (1), length-delimited
        /// (2) and 32-bit (5).
        /// </summary>
        private class Reader
        {
            private readonly byte[] _data;
            private int _pos;
            private readonly int _end;
            /// <summary>
            /// Wire type of the last tag read; Skip and Packed depend on it, so they must follow
            /// Tag.
            /// </summary>
            private int _wireType;

            /// <summary>
            /// end is exclusive; nested readers share the array and see only their own slice.
            /// </summary>
            public Reader(byte[] data, int start, int end)
            {
                _data = data;
                _pos = start;
                _end = end;
            }

            public bool More()
            {
                return _pos < _end;
            }

            public int Tag()
            {
                // The key packs field number and wire type: 0x1A gives field 3 with wire type 2.
                ulong key = Varint();
                _wireType = (int) (key & 7);
                return (int) (key >> 3);
            }

            public ulong Varint()
            {
                ulong value = 0;
                // Seven payload bits per byte, lowest group first, high bit set while more bytes
                // follow: 0xAC 0x02 gives 44 + 2 * 128 = 300.
                for (int shift = 0; ; shift += 7)
                {
                    byte b = _data[_pos++];
                    value |= (ulong) (b & 0x7F) << shift;
                    if (b < 0x80)
                        return value;
                }
            }

            public ulong Fixed(int size)
            {
                ulong value = 0;
                for (int i = 0; i < size; i++)
                    value |= (ulong) _data[_pos++] << (8 * i);
                return value;
            }

            public Reader Message()
            {
                int length = (int) Varint();
                // The parent moves past the embedded message at once, so it continues with the
                // next field whether or not the child is read fully.
                _pos += length;
                return new Reader(_data, _pos - length, _pos);
            }

            public string String()
            {
                int length = (int) Varint();
                _pos += length;
                return Encoding.UTF8.GetString(_data, _pos - length, length);
            }

            public void Packed(List<int> into)
            {
                // An unpacked repeated field brings one varint per tag; a packed one is a
                // length-delimited run of varints.
                if (_wireType == 0)
                {
                    into.Add((int) Varint());
                    return;
                }
                var packed = Message();
                while (packed.More())
                    into.Add((int) packed.Varint());
            }

            public void Skip()
            {
                // Length-delimited fields are skipped by their length without being decoded, so
                // unknown nested messages cost only one varint read.
                if (_wireType == 0)
                    Varint();
                else if (_wireType == 1)
                    _pos += 8;
                else if (_wireType == 2)
                    _pos += (int) Varint();
                else if (_wireType == 5)
                    _pos += 4;
            }
        }
    }
}
