// Stand-in for the game server: answers the UserClient's calls (one POST each, form field "call"
// holding the FOutputStream bytes in base64) on 127.0.0.1, computing them from its GameData.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using DALRITRO.Serializer;
using Gen;
using net.dalnotro.ssg.game.go;

namespace Stubs.Server
{
    public class GameServer
    {
        /// <summary>How far around a point the map calls see, in meters (GameContext's ranges).</summary>
        public const int VisibilityRangeMeters = 1000;

        public readonly GameData Data = GameData.Load();
        public readonly string Url;

        private readonly HttpListener _listener = new HttpListener();
        private readonly List<KeyValuePair<string, object[]>> _calls = new List<KeyValuePair<string, object[]>>();
        private int _transactions;

        private GameServer(int port)
        {
            Url = "http://127.0.0.1:" + port + "/";
            _listener.Prefixes.Add(Url);
            _listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        /// <summary>Port 0 takes a free one.</summary>
        public static GameServer Start(int port = 0)
        {
            if (port == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint) probe.LocalEndpoint).Port;
                probe.Stop();
            }
            return new GameServer(port);
        }

        /// <summary>The calls answered so far, in order: "Service.method" and the arguments.</summary>
        public List<KeyValuePair<string, object[]>> Calls()
        {
            lock (Data)
            {
                return new List<KeyValuePair<string, object[]>>(_calls);
            }
        }

        public void Stop()
        {
            _listener.Close();
        }

        private void Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = _listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                byte[] answer;
                try
                {
                    answer = Answer(ReadCall(context.Request));
                }
                catch (Exception e)
                {
                    Console.WriteLine("Bad request: " + e.Message);
                    context.Response.StatusCode = 400;
                    context.Response.Close();
                    continue;
                }
                context.Response.ContentType = "application/octet-stream";
                context.Response.Close(answer, false);
            }
        }

        private static byte[] ReadCall(HttpListenerRequest request)
        {
            string form = new StreamReader(request.InputStream).ReadToEnd();
            foreach (string field in form.Split('&'))
            {
                if (field.StartsWith("call="))
                {
                    return Convert.FromBase64String(Uri.UnescapeDataString(field.Substring(5)));
                }
            }
            throw new ArgumentException("No call field");
        }

        private byte[] Answer(byte[] call)
        {
            var input = new FInputStream(call, SerializerContext.PORTAL);
            uint protocolVersion = (uint) input.ReadInt32();
            input.ReadUtfString(); // token
            input.ReadUtfString(); // session id
            string name = input.ReadUtfString() + "." + input.ReadUtfString();
            var args = new object[input.ReadInt32()];
            for (int i = 0; i < args.Length; i++)
            {
                args[i] = input.ReadDynamicObject();
            }

            var output = new FOutputStream(SerializerContext.PORTAL);
            string error = null;
            object result = null;
            if (protocolVersion != SerializerContext.PORTAL.protocolVersion)
            {
                error = "Protocol version " + protocolVersion + " is not " + SerializerContext.PORTAL.protocolVersion;
            }
            else
            {
                lock (Data)
                {
                    _calls.Add(new KeyValuePair<string, object[]>(name, args));
                    error = Call(name, args, out result);
                    // A banned player's update answers (the map's, the push device's) hold only the ban.
                    if (Data.fullBan && result is FUpdate)
                    {
                        result = Update(new FBanUpdate { fullBan = true });
                    }
                }
            }
            output.WriteBoolean(error == null);
            if (error == null)
            {
                output.WriteDynamicObject(result);
            }
            else
            {
                output.WriteUtfString(error);
            }
            return output.ToArray();
        }

        /// <summary>Gives the error text, or null with the result set.</summary>
        private string Call(string name, object[] args, out object result)
        {
            result = null;
            switch (name)
            {
                case "TileService.findFeaturesForUser":
                    result = Update(Features((double) args[0], (double) args[1], VisibilityRangeMeters, VisibilityRangeMeters));
                    return null;
                case "TileService.findTowersForUser":
                    result = Update(Features((double) args[0], (double) args[1], VisibilityRangeMeters, -1));
                    return null;
                case "TileService.findFeaturesOnDistance":
                    result = Features((double) args[0], (double) args[1], (int) args[2], (int) args[3]);
                    return null;
                case "DevModeService.changePosition":
                    foreach (GameData.Player player in Data.players)
                    {
                        if (player.id == Data.currentPlayerId)
                        {
                            player.latitude = (double) args[0];
                            player.longitude = (double) args[1];
                            player.lastUpdate = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
                        }
                    }
                    return null;
                case "PushNotificationClientService.updatePushDevice":
                    result = new FUpdate { items = new List<FBaseItemUpdate>() };
                    return null;
                case "PurchaseService.getAllPurchases":
                    result = new FPurchaseItems { purchaseItems = Data.purchaseItems };
                    return null;
                case "PurchaseService.purchaseProduct":
                    var product = (FProduct) args[0];
                    foreach (FPurchaseItem item in Data.purchaseItems)
                    {
                        if (item.productId == product.productId)
                        {
                            result = new FPurchaseResult
                            {
                                currency = product.currency,
                                quantity = (int) item.gold,
                                revenue = (float) product.localizedPrice,
                                netRevenue = (float) product.localizedPrice,
                                transactionId = product.productId + "-" + (++_transactions)
                            };
                            return null;
                        }
                    }
                    return "Unknown product " + product.productId;
                case "PurchaseService.purchaseError":
                case "PurchaseService.generalPurchaseError":
                    Console.WriteLine(name + ": " + string.Join(", ", args));
                    return null;
                default:
                    return "Unknown call " + name;
            }
        }

        private static FUpdate Update(FBaseItemUpdate item)
        {
            return new FUpdate { items = new List<FBaseItemUpdate> { item } };
        }

        /// <summary>Towers and players (but the current one) within the ranges; a negative range leaves them out.</summary>
        private FMapFeatures Features(double latitude, double longitude, int towerRange, int userRange)
        {
            var features = new FMapFeatures { towers = new List<FMapTower>(), users = new List<FMapUser>() };
            foreach (GameData.Tower tower in Data.towers)
            {
                if (LatLon.distanceBetween(latitude, longitude, tower.latitude, tower.longitude) <= towerRange)
                {
                    features.towers.Add(new FMapTower
                    {
                        id = FUUIDUtils.toFUUID(tower.id),
                        latitude = tower.latitude,
                        longitude = tower.longitude,
                        isPrivate = tower.isPrivate,
                        skin = tower.skin
                    });
                }
            }
            foreach (GameData.Player player in Data.players)
            {
                if (player.id != Data.currentPlayerId
                    && LatLon.distanceBetween(latitude, longitude, player.latitude, player.longitude) <= userRange)
                {
                    features.users.Add(new FMapUser
                    {
                        id = FUUIDUtils.toFUUID(player.id),
                        imageId = FUUIDUtils.toFUUID(player.imageId),
                        latitude = player.latitude,
                        longitude = player.longitude,
                        lastUpdate = player.lastUpdate
                    });
                }
            }
            return features;
        }
    }
}
