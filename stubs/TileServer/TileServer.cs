// Stand-in for the vector tile server that the map loads its tiles from: serves /{z}/{x}/{y} as
// Mapbox Vector Tiles cut from the small map in map.json (buildings, landuse, water and roads
// layers of GeoJSON features with "id" and "kind"), on 127.0.0.1 only.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using NetTopologySuite.Features;
using NetTopologySuite.IO.Converters;
using NetTopologySuite.IO.VectorTiles;
using NetTopologySuite.IO.VectorTiles.Mapbox;

namespace Stubs.TileServer
{
    public class TileServer
    {
        public const uint Extent = 4096;

        private readonly Dictionary<string, FeatureCollection> _layers;
        private readonly Dictionary<int, VectorTileTree> _trees = new Dictionary<int, VectorTileTree>();
        private HttpListener _listener;

        public string Url { get; private set; }

        public TileServer()
        {
            var options = new JsonSerializerOptions();
            options.Converters.Add(new GeoJsonConverterFactory());
            using (var stream = typeof(TileServer).Assembly.GetManifestResourceStream("map.json"))
            {
                _layers = JsonSerializer.Deserialize<Dictionary<string, FeatureCollection>>(stream, options);
            }
        }

        public static TileServer Start(int port = 0)
        {
            if (port == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint) probe.LocalEndpoint).Port;
                probe.Stop();
            }
            var server = new TileServer();
            server.Url = "http://127.0.0.1:" + port + "/";
            server._listener = new HttpListener();
            server._listener.Prefixes.Add(server.Url);
            server._listener.Start();
            Task.Run(server.Serve);
            return server;
        }

        public void Stop()
        {
            _listener.Close();
        }

        /// <summary>The tile z/x/y as Mapbox Vector Tile bytes; no bytes for a tile with nothing in it.</summary>
        public byte[] Tile(int zoom, int x, int y)
        {
            VectorTileTree tree;
            lock (_trees)
            {
                if (!_trees.TryGetValue(zoom, out tree))
                {
                    tree = new VectorTileTree();
                    foreach (var layer in _layers)
                    {
                        tree.Add(layer.Value, zoom, layer.Key);
                    }
                    _trees.Add(zoom, tree);
                }
            }
            var output = new MemoryStream();
            VectorTile tile;
            if (tree.TryGet(new NetTopologySuite.IO.VectorTiles.Tiles.Tile(x, y, zoom).Id, out tile))
            {
                tile.Write(output, MapboxTileWriter.DefaultMinLinealExtent, MapboxTileWriter.DefaultMinPolygonalExtent, Extent, "id");
            }
            return output.ToArray();
        }

        private async Task Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await _listener.GetContextAsync();
                }
                catch (Exception)
                {
                    return;
                }
                var response = context.Response;
                var parts = context.Request.Url.AbsolutePath.Trim('/').Split('/');
                int z, x, y;
                if (parts.Length == 3 && int.TryParse(parts[0], out z) && int.TryParse(parts[1], out x) && int.TryParse(parts[2], out y))
                {
                    var body = Tile(z, x, y);
                    response.ContentType = "application/vnd.mapbox-vector-tile";
                    response.ContentLength64 = body.Length;
                    response.OutputStream.Write(body, 0, body.Length);
                }
                else
                {
                    response.StatusCode = 404;
                }
                response.Close();
            }
        }

        public static void Main(string[] args)
        {
            var server = Start(args.Length > 0 ? int.Parse(args[0]) : 0);
            Console.WriteLine("Tile server on " + server.Url);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
