// The host: plays the part of Unity, the device and the page around the client, with the stand-ins
// of stubs/. It starts the game server and tile server stand-ins on 127.0.0.1, builds the scene
// (Scene.Build) and plays commands, one a line, from the file named as its argument or from stdin:
//   js {json}                      a page call to GameContext.CallFromJS: {"method":"ShowMap","args":[]}
//   native <Method> [args...]      a device callback: OnAdvertisingIdLoaded, SetWebViewLoadingViewVisible,
//                                  CheckHashCallback, ImagePickerCallback, OnPhoneVerifiedFacebookCallback,
//                                  LogInfo (a callback of one parameter takes the rest of the line)
//   gps <lat> <lon>                the device's location service on, with this fix
//   push <event_type> <object_id>  a notification shown and tapped
//   tap tower|user|group <n>       a tap on the n-th one (from 1, as `state` lists them)
//   tap <x> <z>                    a tap at the map point x metres east, z north of the map's origin: on the
//                                  tower, player or group within 5 m, else on the move area (move mode)
//   drag <x> <z>                   the moved tower's platform dragged to that point
//   touch [<x> <y> ...]            fingers held at these screen pixels from now on; touch alone lifts them
//   save | cancel                  a tap on the move mode's Save or Cancel button
//   run <seconds>                  frames for that much game time, then frames with the game time standing
//                                  still until the HTTP answers have come and the tiles are built
//   state                          the map: tiles, meshes, towers, players, groups, move mode, web view
//   # text                         a comment (echoed, as blank lines are)
// After each command it prints what the web view ("js:"), the device ("device:", "notifications:") and
// the game server ("server:") were asked since the previous one. A mistyped or failing command is
// reported and the session goes on.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using DALRITRO.Controller;
using DALRITRO.Main;
using game.util;
using Stubs.Server;
using Stubs.TileServer;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Purchasing;
using UTNotifications;

namespace Example
{
    public static class Program
    {
        private static readonly string[] NativeCallbacks = ("OnAdvertisingIdLoaded SetWebViewLoadingViewVisible CheckHashCallback " +
                                                            "ImagePickerCallback OnPhoneVerifiedFacebookCallback LogInfo").Split(' ');

        private static readonly string[] Kinds = {"tower", "user", "group"};

        private static GameServer game;
        private static TileServer tiles;
        private static GameContext context;
        private static int printed;
        private static int answered;
        private static string notifications = "none shown, badge 0";
        private static string webView = "hidden";

        private static MapFeaturesController Map => MapFeaturesController.i;

        public static int Main(string[] args)
        {
            TextReader input;
            try
            {
                input = args.Length > 0 ? File.OpenText(args[0]) : Console.In;
                game = GameServer.Start();
                tiles = TileServer.Start();
                Console.WriteLine("game server " + game.Url + ", tile server " + tiles.Url);
                // The store sells the game's items at the prices its data gives them ("4.99 USD").
                game.Data.purchaseItems.ForEach(item =>
                    UnityPurchasing.Prices[item.productId] = decimal.Parse(item.price.Split(' ')[0], CultureInfo.InvariantCulture));

                context = Scene.Build(game.Url, tiles.Url);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("The session cannot run: " + e.GetType().Name + ": " + e.Message);
                return 1;
            }

            PrintAsked();
            string line;
            while ((line = input.ReadLine()) != null)
            {
                line = line.Trim();
                Console.WriteLine(line.Length == 0 || line.StartsWith("#") ? line : "> " + line);
                try
                {
                    Play(line);
                }
                catch (Exception e)
                {
                    e = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
                    Console.WriteLine("  error: " + e.GetType().Name + ": " + e.Message);
                }

                PrintAsked();
            }

            game.Stop();
            tiles.Stop();
            return 0;
        }

        private static void Play(string line)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            string rest = words.Length > 1 ? line.Substring(line.IndexOf(' ')).Trim() : "";
            switch (words.Length == 0 || line.StartsWith("#") ? "#" : words[0])
            {
                case "#":
                    break;
                case "js":
                    context.CallFromJS(rest);
                    break;
                case "native":
                    MethodInfo callback = NativeCallbacks.Contains(Arg(words, 1))
                        ? typeof(GameContext).GetMethod(words[1])
                        : throw new ArgumentException("no device callback " + words[1]);
                    string text = rest.Substring(words[1].Length).Trim();
                    callback.Invoke(context, callback.GetParameters().Length == 1 ? new object[] {text} : text.Split(' '));
                    break;
                case "gps":
                    Input.location.isEnabledByUser = true;
                    Input.location.status = LocationServiceStatus.Running;
                    Input.location.lastData = new LocationInfo {latitude = Number(words, 1), longitude = Number(words, 2)};
                    break;
                case "push":
                    Manager.Instance.Click(Manager.Instance.Post(new Dictionary<string, string>
                        {{"event_type", Arg(words, 1)}, {"object_id", Arg(words, 2)}}));
                    break;
                case "tap":
                    Tap(Kinds.Contains(Arg(words, 1))
                        ? Nth(words[1], int.Parse(Arg(words, 2)))
                        : Under(new Vector3(Number(words, 1), 0, Number(words, 2))));
                    break;
                case "drag":
                    PrivateTowerDragController platform = Map.towers.GetComponentInChildren<PrivateTowerDragController>()
                                                          ?? throw new InvalidOperationException("no tower is being moved");
                    Input.mousePosition = Scene.ScreenPoint(new Vector3(Number(words, 1), 0, Number(words, 2)));
                    Scene.Drag(platform.gameObject);
                    break;
                case "touch":
                    Input.SetTouches(Enumerable.Range(0, words.Length / 2)
                        .Select(k => new Touch {position = new Vector2(Number(words, 2 * k + 1), Number(words, 2 * k + 2))}).ToArray());
                    break;
                case "save":
                case "cancel":
                    Transform buttons = context.GetMapScreen().transform.Find("TowerMoveButtonsCanvas(Clone)")
                                        ?? throw new InvalidOperationException("the move mode's buttons are not shown");
                    Tap(buttons.Find(words[0] == "save" ? "ButtonSave" : "ButtonCancel").gameObject);
                    break;
                case "run":
                    Run(Number(words, 1));
                    break;
                case "state":
                    State();
                    break;
                default:
                    throw new ArgumentException("unknown command '" + words[0] +
                                                "' (the commands: js, native, gps, push, tap, drag, touch, save, cancel, run, state, #)");
            }
        }

        private static string Arg(string[] words, int i) =>
            i < words.Length ? words[i] : throw new ArgumentException("'" + words[0] + "' needs " + i + " argument(s)");

        private static float Number(string[] words, int i) => float.Parse(Arg(words, i), CultureInfo.InvariantCulture);

        private static GameObject[] Children(GameObject parent) =>
            parent.transform.Cast<Transform>().Select(t => t.gameObject).ToArray();

        /// <summary>The towers, the single players or the groups, in the order they were drawn.</summary>
        private static GameObject[] Drawn(string kind) =>
            Children(kind == "tower" ? Map.towers : Map.users)
                .Where(o => kind == "tower" || (o.GetComponent<OpenUserScreenController>() != null) == (kind == "user")).ToArray();

        private static GameObject Nth(string kind, int n)
        {
            GameObject[] drawn = Drawn(kind);
            GameObject target = n >= 1 && n <= drawn.Length
                ? drawn[n - 1]
                : throw new ArgumentException("the map has " + drawn.Length + " " + kind + "(s)");
            Input.mousePosition = Scene.ScreenPoint(target.transform.position);
            return target;
        }

        /// <summary>What a tap at a ground point hits: a tower, player or group within 5 m, else the move area.</summary>
        private static GameObject Under(Vector3 point)
        {
            Input.mousePosition = Scene.ScreenPoint(point);
            return Children(Map.towers).Concat(Children(Map.users))
                       .FirstOrDefault(o => (o.transform.position.ToXZ2() - point.ToXZ2()).magnitude <= 5)
                   ?? Map.Map.transform.Find("TowerMoveArea(Clone)")?.gameObject
                   ?? throw new ArgumentException("nothing to tap at " + point.x + ", " + point.z);
        }

        private static void Tap(GameObject target)
        {
            Behaviour handler = target.GetComponent<IPointerClickHandler>() as Behaviour;
            Console.WriteLine("  tap on " + Name(target) + (handler != null && handler.isActiveAndEnabled ? "" : " (it takes no tap now)"));
            Scene.Tap(target);
        }

        private static string Name(GameObject o) =>
            o.GetComponent<OpenTowerScreenController>()?.TowerId ?? o.GetComponent<OpenUserScreenController>()?.UserId
            ?? o.GetComponent<OpenAggregatedUsersScreenController>()?.UserIds ?? o.name;

        private static string Place(Vector3 position) =>
            string.Format(CultureInfo.InvariantCulture, "({0:0.0}, {1:0.0})", position.x, position.z);

        private static void Run(float seconds)
        {
            EngineLoop.RunFor(seconds);
            float step = EngineLoop.DeltaTime;
            EngineLoop.DeltaTime = 0;
            string last = null;
            Stopwatch quiet = Stopwatch.StartNew();
            // Nothing new for 300 ms of wall-clock time, and every tile built or empty at the server.
            bool done = EngineLoop.RunUntil(() =>
            {
                string now = AndroidDevice.Calls.Count + " " + game.Calls().Count + " " + Tiles().Count(o => Children(o).Length > 0) +
                             " " + Children(Map.towers).Length + " " + Children(Map.users).Length;
                if (now != last)
                {
                    last = now;
                    quiet.Restart();
                }

                return quiet.ElapsedMilliseconds > 300 && Tiles().All(o => Children(o).Length > 0 || Empty(Coordinates(o)));
            }, 20);
            EngineLoop.DeltaTime = step;
            Console.WriteLine("  game time " + Time.time.ToString("0.0", CultureInfo.InvariantCulture) + " s" +
                              (done ? "" : ", still waiting for answers after 20 s"));
        }

        private static GameObject[] Tiles() =>
            Children(Map.Map.gameObject).Where(o => o.name.Split('-').Length == 3).ToArray();

        private static int[] Coordinates(GameObject tile) => tile.name.Split('-').Select(int.Parse).ToArray();

        /// <summary>Whether the tile server has nothing in that tile.</summary>
        private static bool Empty(int[] zxy) => tiles.Tile(zxy[0], zxy[1], zxy[2]).Length == 0;

        private static void State()
        {
            PrintAsked();
            Transform marker = Map.transform.Find("CurrentUser");
            Console.WriteLine(string.Format(CultureInfo.InvariantCulture,
                "  map centre {0:0.000000}, {1:0.000000}; avatar at {2} = {3:0.000000}, {4:0.000000}; current user marker {5}",
                Map.Map.WorldCenter.latitude, Map.Map.WorldCenter.longitude, Place(Map.GoAvatar.transform.position),
                Map.GoAvatar.CurrentLatLon.latitude, Map.GoAvatar.CurrentLatLon.longitude,
                marker == null ? "none" : "at " + Place(marker.position)));
            GameObject[] tileObjects = Tiles();
            int[][] zxy = tileObjects.Select(Coordinates).ToArray();
            Console.WriteLine(zxy.Length == 0 ? "  tiles 0" : string.Format(
                "  tiles {0} (zoom {1}, x {2}..{3}, y {4}..{5}), {6} with features, {7} meshes", zxy.Length,
                string.Join("/", zxy.Select(t => t[0]).Distinct()), zxy.Min(t => t[1]), zxy.Max(t => t[1]),
                zxy.Min(t => t[2]), zxy.Max(t => t[2]), tileObjects.Count(o => Children(o).Length > 0),
                Map.Map.GetComponentsInChildren<MeshFilter>().Count(f => f.sharedMesh != null)));
            foreach (string kind in Kinds)
            {
                GameObject[] drawn = Drawn(kind);
                for (int i = 0; i < drawn.Length; i++)
                {
                    Console.WriteLine("  " + kind + " " + (i + 1) + " " + Name(drawn[i]) + " at " + Place(drawn[i].transform.position));
                }
            }

            Console.WriteLine("  move mode " + (Map.IsMoveTowerMode() ? "on" : "off") + ", web view " + webView);
        }

        private static void PrintAsked()
        {
            lock (AndroidDevice.Calls)
            {
                for (; printed < AndroidDevice.Calls.Count; printed++)
                {
                    AndroidCall call = AndroidDevice.Calls[printed];
                    webView = call.Method == "showWebView" ? "shown" : call.Method == "hideWebView" ? "hidden" : webView;
                    Console.WriteLine(call.Method == "evaluateJS"
                        ? "  js: " + call.Args[0]
                        : "  device: " + call.Method + "(" + string.Join(", ", call.Args) + ")");
                }
            }

            string shown = (Manager.Instance.Shown.Count == 0 ? "none" : string.Join(", ", Manager.Instance.Shown.Select(n => "#" + n.id)))
                           + " shown, badge " + Manager.Instance.Badge;
            if (shown != notifications)
            {
                Console.WriteLine("  notifications: " + (notifications = shown));
            }

            foreach (KeyValuePair<string, object[]> call in game.Calls().Skip(answered))
            {
                answered++;
                Console.WriteLine("  server: " + call.Key + "(" +
                                  string.Join(", ", call.Value.Select(a => Convert.ToString(a, CultureInfo.InvariantCulture))) + ")");
            }
        }
    }
}
