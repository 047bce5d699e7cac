/*
 * Drives MapFeaturesController through the page bridge, fake device input and map snapshots, then
 * checks what is drawn and what JavaScript the page is asked to run. Positions are laid out in
 * metres around a fixed origin: north goes to world +z, east to world +x, towers stand at height 5
 * and players at height 10. The class fixture's servers and scene are shared by every test, so a
 * test that changes server data puts it back. Several tests step EngineLoop so coroutines and
 * server answers can complete before asserting.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using DALRITRO.Controller;
using DALRITRO.Main;
using Gen;
using GoMap.Scripts;
using GoMap.Scripts.MapObjects;
using net.dalnotro.ssg.game.go;
using UnityEngine;
using Xunit;
using Scene = Example.Scene;

namespace Dalritro.Tests
{
    public class MapFeaturesTests : IClassFixture<StandInServers>
    {
        /// <summary>
        /// The origin every offset is measured from, and the map's world centre until a rebase.
        /// </summary>
        private const double Lat = 50.452686, Lon = 30.597583;
        private readonly StandInServers servers;
        private readonly MapFeaturesController map;

        public MapFeaturesTests(StandInServers servers)
        {
            this.servers = servers;
            servers.Scene();
            // Taken after servers.Scene() has built the scene that holds the controller.
            map = MapFeaturesController.i;
        }

        private static FUUID Id(int n)
        {
            // "x32" pads to 32 hex digits, so 11 becomes 31 zeros followed by "b", one digit
            // string per test id.
            return FUUIDUtils.toFUUID(n.ToString("x32"));
        }

        /// <summary>
        /// About 111320 metres per degree of latitude, so North(100) ≈ Lat + 0.000898.
        /// </summary>
        private static double North(double metres) => Lat + metres / 111320.0;

        /// <summary>
        /// A degree of longitude shrinks with cos(latitude); at about 50.45° that is about 0.637,
        /// so one metre east ≈ 1/70900 degree.
        /// </summary>
        private static double East(double metres) => Lon + metres / (111320.0 * Math.Cos(Lat * Math.PI / 180));

        private static FMapTower Tower(int n, double north, double east) =>
            new FMapTower {id = Id(n), latitude = North(north), longitude = East(east), skin = n % 3};

        private static FMapUser User(int n, double north, double east) =>
            new FMapUser {id = Id(n), latitude = North(north), longitude = East(east)};

        private static FMapFeatures Snapshot(FMapTower[] towers, params FMapUser[] users) =>
            new FMapFeatures {towers = towers.ToList(), users = users.ToList()};

        /// <summary>
        /// Direct children only, in sibling order.
        /// </summary>
        private static GameObject[] Children(GameObject parent) =>
            parent.transform.Cast<Transform>().Select(t => t.gameObject).ToArray();

        private static void Near(Vector3 expected, Vector3 actual) =>
            Assert.True((expected - actual).magnitude < 1f, expected + " != " + actual);

        /// <summary>Logged in, with the device's location service enabled and this fix.</summary>
        private static void LoggedInAt(double latitude, double longitude)
        {
            // Each Page.Call goes through the same entry point the web page uses.
            Page.Call("UserLoggedIn", "true");
            Page.Call("ClientSettings.SetToken", "tok");
            Input.location.isEnabledByUser = true;
            // LocationInfo holds float degrees, which near 50° keeps only about 0.4 m of
            // precision.
            Input.location.lastData = new LocationInfo {latitude = (float) latitude, longitude = (float) longitude};
        }

        [Fact]
        public void AGpsFixMovesTheAvatarAndOnePast500MetresRebasesTheMapOnIt()
        {
            LoggedInAt(North(100), Lon);
            Page.Call("ShowMap");
            EngineLoop.RunFor(2);
            // A 100 m offset stays under the 500 m limit, so only the avatar moves and the world
            // centre stays at Lat.
            Near(new Vector3(0, 0, 100), map.GoAvatar.transform.position);
            Assert.Equal(Lat, map.Map.WorldCenter.latitude);

            Input.location.lastData = new LocationInfo {latitude = (float) North(700), longitude = (float) Lon};
            EngineLoop.RunFor(2);
            // 700 m is past the limit, so the map re-centres on the fix; the ±1 m range absorbs
            // the float cast.
            Assert.InRange(map.Map.WorldCenter.latitude, North(699), North(701));
            // After the rebase the avatar sits at the new origin.
            Near(Vector3.zero, map.GoAvatar.transform.position);
        }

        [Fact]
        public void ADevModeHoldMovesTheAvatarAlongTheCamerasFacingAndSendsItsPosition()
        {
            Page.Call("DevMode", "true");
            Page.Call("ClientSettings.SetDevTouchMoveMap", "true");
            LoggedInAt(Lat, Lon);
            Page.Call("ShowMap");
            // A 90° turn about the up axis points the camera's forward at world +x, which is east.
            Camera.main.transform.rotation = Quaternion.AngleAxis(90, Vector3.up);
            // Two fingers held at once make the dev-mode hold; both are released after 4.5 seconds
            // of simulated frames.
            Input.SetTouches(new Touch {position = new Vector2(500, 900)}, new Touch {position = new Vector2(580, 900)});
            EngineLoop.RunFor(4.5f);
            Input.SetTouches();

            // The avatar has gone about 10 m east with no change north.
            Near(new Vector3(10, 0, 0), map.GoAvatar.transform.position);
            var latLon = map.GoAvatar.CurrentLatLon;
            Assert.InRange(latLon.longitude, East(9), East(11));
            // The speed stays after the fingers are lifted, so the avatar goes on while the answer comes.
            Assert.True(EngineLoop.RunUntil(() => servers.Game.Calls().Any(c =>
                c.Key == "DevModeService.changePosition" && c.Value.SequenceEqual(new object[] {latLon.latitude, latLon.longitude}))));
        }

        [Fact]
        public void ABannedPlayersMapCallsTellThePageAndDrawNothing()
        {
            // Shared fixture data, so it is reset in finally even when an assertion fails.
            servers.Game.Data.fullBan = true;
            try
            {
                LoggedInAt(Lat, Lon);
                Page.Call("ShowMap");
                // The first ban answer is sent to the page and the web view is left showing
                // instead of the map.
                Assert.True(Page.Asked("WebViewBridge.onFullBan();"));
                Assert.True(GameContext.i.IsWebViewVisible());

                Page.Call("ShowMoveTowerMap", "7e000000-0000-0000-0000-000000000002", "50.4509", "30.595", "300", "50");
                // Two onFullBan calls in total: one for ShowMap, one for the move-tower request.
                Assert.True(EngineLoop.RunUntil(() => AndroidDevice.EvaluatedJS().Count(js => js == "WebViewBridge.onFullBan();") == 2));
                Assert.False(map.IsMoveTowerMode());
                Assert.Empty(Children(map.towers));
                Assert.Empty(Children(map.users));
            }
            finally
            {
                servers.Game.Data.fullBan = false;
            }
        }

        [Fact]
        public void SnapshotsAddRemoveAndMoveTowersAndPlayers()
        {
            // Tower 1 at 100 m north, tower 2 at 200 m west, player 11 at 50 m east, player 12 at
            // 300 m south, all far enough apart to be drawn singly.
            map.UpdateMapFeatures(Snapshot(new[] {Tower(1, 100, 0), Tower(2, 0, -200)}, User(11, 0, 50), User(12, -300, 0)));
            Assert.Equal(2, Children(map.towers).Length);
            Near(new Vector3(0, 5, 100), map.objectPosMap[FUUIDUtils.toString(Id(1))] is MapTower t1 ? t1.GetPos() : default);
            // objectPosMap keys are id strings for towers and players alike: 2 + 2 = 4.
            Assert.Equal(4, map.objectPosMap.Count);

            // Anything missing from a later snapshot is removed, and anything present is moved to
            // its new spot.
            map.UpdateMapFeatures(Snapshot(new[] {Tower(2, 0, -200)}, User(11, 40, 50)));
            Assert.Single(Children(map.towers));
            GameObject user = Assert.Single(Children(map.users));
            Near(new Vector3(50, 10, 40), user.transform.position);
            // Only the ids of this snapshot remain as keys.
            Assert.Equal(new[] {Id(2), Id(11)}.Select(FUUIDUtils.toString).OrderBy(k => k), map.objectPosMap.Keys.OrderBy(k => k));

            // The underlying map is re-centred 100 m north first; the controller's own Rebase then
            // re-places every drawn object against the new centre.
            map.Map.Rebase(North(100), Lon);
            map.Rebase();
            // Each object's z drops by 100: the player goes from 40 to -60 and tower 2 from 0 to
            // -100.
            Near(new Vector3(50, 10, -60), user.transform.position);
            Near(new Vector3(-200, 5, -100), Children(map.towers)[0].transform.position);
        }

        [Fact]
        public void NearbyPlayersAreDrawnAsOneGroupAndSplitWhenOneWalksAway()
        {
            // Players 11 and 12 are about 7 m apart and are drawn as one group; player 13 is 500 m
            // away and drawn alone.
            map.UpdateMapFeatures(Snapshot(new FMapTower[0], User(11, 0, 0), User(12, 5, 5), User(13, 500, 0)));
            GameObject[] drawn = Children(map.users);
            Assert.Equal(2, drawn.Length);
            string ids = FUUIDUtils.toString(Id(11)) + "," + FUUIDUtils.toString(Id(12));
            // The group lists its members' ids joined by commas, in snapshot order.
            Assert.Equal(ids, drawn[0].GetComponent<OpenAggregatedUsersScreenController>().UserIds);
            // One key for the group and one for player 13.
            Assert.Equal(2, map.objectPosMap.Count);

            map.UpdateMapFeatures(Snapshot(new FMapTower[0], User(11, 1, 0), User(12, 5, 5), User(13, 500, 0)));
            // A small move inside the group reuses the same GameObject rather than redrawing it.
            Assert.Same(drawn[0], Children(map.users)[0]);
            // The group stands at its first member's spot here, 1 m north of the origin.
            Near(new Vector3(0, 10, 1), drawn[0].transform.position);

            map.UpdateMapFeatures(Snapshot(new FMapTower[0], User(11, 0, 0), User(12, 200, 0)));
            // Both old objects are destroyed; Unity's == null is true for destroyed objects.
            // Player 13 is gone because it is missing from the snapshot.
            Assert.True(drawn[0] == null && drawn[1] == null);
            Assert.Equal(new[] {Id(11), Id(12)}.Select(FUUIDUtils.toString),
                Children(map.users).Select(u => u.GetComponent<OpenUserScreenController>().UserId).OrderBy(k => k));
            Assert.Equal(2, map.objectPosMap.Count);
        }

        [Fact]
        public void TapsOnATowerAPlayerAndAGroupReachTheBridge()
        {
            // Player 11 is 300 m east and stays single; players 12 and 13 are 3 m apart and form a
            // group.
            map.UpdateMapFeatures(Snapshot(new[] {Tower(1, 100, 0)}, User(11, 0, 300), User(12, 0, 0), User(13, 3, 0)));
            Scene.Tap(Children(map.towers)[0]);
            // Each tap ends in one evaluated JavaScript call, and the last one is checked.
            Assert.Equal("WebViewBridge.openTower('" + FUUIDUtils.toString(Id(1)) + "');", AndroidDevice.EvaluatedJS().Last());

            Scene.Tap(Children(map.users).Single(u => u.GetComponent<OpenUserScreenController>() != null));
            Assert.Equal("WebViewBridge.openUser('" + FUUIDUtils.toString(Id(11)) + "');", AndroidDevice.EvaluatedJS().Last());

            Scene.Tap(Children(map.users).Single(u => u.GetComponent<OpenAggregatedUsersScreenController>() != null));
            Assert.Equal("WebViewBridge.openAggregatedUsers('" + FUUIDUtils.toString(Id(12)) + "," + FUUIDUtils.toString(Id(13)) + "');",
                AndroidDevice.EvaluatedJS().Last());
        }

        [Fact]
        public void MoveModePlacesTheTowerWithinTheRadiusThenSavesCancelsAndLeaves()
        {
            // Passed as text along with the tower's latitude, longitude, "300" and the move radius
            // in metres, "50".
            const string towerId = "7e000000-0000-0000-0000-000000000002";
            LoggedInAt(Lat, Lon);
            // The count of server calls before the request, so the waits below can tell when new
            // calls have arrived.
            int calls = servers.Game.Calls().Count;
            Page.Call("ShowMoveTowerMap", towerId, "50.4509", "30.595", "300", "50");
            // A rebase's refresh that is answered after the move request leaves move mode as it is.
            SpinWait.SpinUntil(() => servers.Game.Calls().Count > calls);
            map.Rebase();
            SpinWait.SpinUntil(() => servers.Game.Calls().Count > calls + 1);
            Thread.Sleep(100);
            Assert.True(EngineLoop.RunUntil(map.IsMoveTowerMode));

            GameObject tower = ((MapTower) map.objectPosMap[towerId]).GetGameObject();
            Transform buttons = GameContext.i.GetMapScreen().transform.Find("TowerMoveButtonsCanvas(Clone)");
            GameObject area = map.Map.transform.Find("TowerMoveArea(Clone)").gameObject;
            // In move mode the map shows the towers the server returned and no players.
            Assert.Equal(3, Children(map.towers).Length);
            Assert.Empty(Children(map.users));
            // The tower being moved starts at the world origin, so the map is centred on it.
            Near(new Vector3(0, 5, 0), tower.transform.position);
            int asked = AndroidDevice.EvaluatedJS().Count();
            Scene.Tap(buttons.Find("ButtonSave").gameObject);
            Scene.Tap(Children(map.towers).First(t => t != tower));
            // Before the tower has moved, Save asks nothing of the page and taps on other towers
            // are ignored.
            Assert.Equal(asked, AndroidDevice.EvaluatedJS().Count());

            // Tapping the move area moves the tower to the tapped point while it is within the
            // radius: (30, 40) is exactly 50 m away, so it is kept.
            Input.mousePosition = Scene.ScreenPoint(new Vector3(30, 0, 40));
            Scene.Tap(area);
            Near(new Vector3(30, 5, 40), tower.transform.position);
            // A drag to 80 m south is clamped to the 50 m radius, which gives (0, 5, -50).
            Input.mousePosition = Scene.ScreenPoint(new Vector3(0, 0, -80));
            Scene.Drag(tower.transform.Find("TowerMovePlatform(Clone)").gameObject);
            Near(new Vector3(0, 5, -50), tower.transform.position);

            Scene.Tap(buttons.Find("ButtonSave").gameObject);
            // Splitting on '(', ',' and ')' leaves the function name, the quoted id, the original
            // latitude and longitude, the new latitude and longitude, and " 300".
            string[] move = AndroidDevice.EvaluatedJS().Last().Split('(', ',', ')');
            Assert.Equal(new[] {"WebViewBridge.movePrivateTower", "'" + towerId + "'", " 50.4509", " 30.595"}, move.Take(4));
            // 50 m south lowers the latitude by 50 / 111320 ≈ 0.000449 degrees; the longitude is
            // unchanged.
            Assert.Equal(50.4509 - 50 / 111320.0, double.Parse(move[4], CultureInfo.InvariantCulture), 5);
            Assert.Equal(30.595, double.Parse(move[5], CultureInfo.InvariantCulture), 5);
            Assert.Equal(" 300", move[6]);
            Scene.Tap(buttons.Find("ButtonCancel").gameObject);
            // Cancel sends the page back to the tower's move tab instead of saving.
            Assert.Equal("WebViewBridge.openPrivateTowerMoveTab('" + towerId + "');", AndroidDevice.EvaluatedJS().Last());

            // Leaving move mode destroys the move buttons, the area and the moved tower's object,
            // then redraws the normal map with the current user and players.
            Page.Call("ShowMap");
            Assert.True(EngineLoop.RunUntil(() => !map.IsMoveTowerMode()));
            Assert.True(buttons == null && area == null && tower == null);
            Assert.NotNull(map.transform.Find("CurrentUser"));
            Assert.NotEmpty(Children(map.users));
            // The tower is drawn again as a new object, and a tap now opens it as usual.
            Scene.Tap(((MapTower) map.objectPosMap[towerId]).GetGameObject());
            Assert.Equal("WebViewBridge.openTower('" + towerId + "');", AndroidDevice.EvaluatedJS().Last());
        }
    }
}
