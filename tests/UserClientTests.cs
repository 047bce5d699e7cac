/*
 * Drives UserClient against a game server started per test and, where exact HTTP answers are
 * needed, a loopback endpoint whose answers are set per path. Every call is asynchronous:
 * callbacks are registered with OnSuccess and OnFail, and the engine loop runs until one of them
 * fires. The tests cover map-feature lookups by position, failure text from unknown calls and HTTP
 * errors, decoding of a list answer written with the portal serializer, the static instant-fail
 * switch, and translations kept per locale in the client settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DALRITRO.Client;
using DALRITRO.Serializer;
using Gen;
using Service;
using Stubs.Server;
using UnityEngine;
using Util;
using Xunit;

namespace Dalritro.Tests
{
    [Collection("Engine")]
    public class UserClientTests : IDisposable
    {
        private class Ticker : MonoBehaviour
        {
        }

        /// <summary>
        /// Field initializers run before the constructor body, so the server's Url is ready when
        /// the settings are filled.
        /// </summary>
        private readonly GameServer server = GameServer.Start();
        private readonly UserClientSettingsImpl settings = new UserClientSettingsImpl();
        private readonly UserClient client;

        public UserClientTests()
        {
            EngineLoop.Reset();
            // as GameContext.Awake does
            settings.SetString("portalHost", server.Url);
            SmartCoroutine.Setup(new GameObject("ticker").AddComponent<Ticker>());
            client = new UserClient(settings);
        }

        /// <summary>
        /// xUnit calls Dispose after each test. InstantFail is static, so it is cleared here to
        /// keep it from reaching later tests. Stop is called here even when a test has already
        /// stopped the server.
        /// </summary>
        public void Dispose()
        {
            AsyncParams.InstantFail = false;
            server.Stop();
        }

        /// <summary>
        /// Turns one call into a plain value. Any failure fails the test through Assert.Fail, and a
        /// false result from RunUntil means no answer came before the loop gave up.
        /// </summary>
        private T Answer<T>(Async<T> call)
        {
            T result = default(T);
            bool got = false;
            call.OnSuccess(r => { result = r; got = true; }).OnFail(e => Assert.Fail(e));
            Assert.True(EngineLoop.RunUntil(() => got));
            return result;
        }

        /// <summary>
        /// Keeps the id's string form from character 35 on. For the ids used here that is one
        /// character, so three towers concatenate to "123".
        /// </summary>
        private static string Last(FUUID id)
        {
            return FUUIDUtils.toString(id).Substring(35);
        }

        [Fact]
        public void MapCallsAnswerWhatLiesWithinRangeOfThePoint()
        {
            // Around the centre point, three towers and four users are in range, and the second
            // tower is private with its own coordinates. The far point sees only tower 4 and user
            // 5.
            var atCenter = (FMapFeatures) Answer(client.tileService.FindFeaturesForUser(50.452686, 30.597583)).items.Single();
            Assert.Equal("123", string.Concat(atCenter.towers.Select(t => Last(t.id))));
            Assert.Equal("1234", string.Concat(atCenter.users.Select(u => Last(u.id))));
            Assert.True(atCenter.towers[1].isPrivate);
            Assert.Equal((50.4509, 30.595), (atCenter.towers[1].latitude, atCenter.towers[1].longitude));

            var farAway = (FMapFeatures) Answer(client.tileService.FindFeaturesForUser(50.468, 30.616)).items.Single();
            Assert.Equal("4", string.Concat(farAway.towers.Select(t => Last(t.id))));
            Assert.Equal("5", string.Concat(farAway.users.Select(u => Last(u.id))));

            // The towers-only query returns the same three towers and an empty user list.
            var towersOnly = (FMapFeatures) Answer(client.tileService.FindTowersForUser(50.452686, 30.597583)).items.Single();
            Assert.Equal(3, towersOnly.towers.Count);
            Assert.Empty(towersOnly.users);
        }

        [Fact]
        public void ErrorsReachOnFailOnly()
        {
            var fails = new List<string>();
            bool succeeded = false;
            // The server has no handler for AuthService.ping, so the call fails with that name in
            // the message and OnSuccess never runs.
            var call = client.authService.Ping().OnSuccess(r => succeeded = true).OnFail(fails.Add);
            Assert.True(EngineLoop.RunUntil(() => fails.Count == 1));
            Assert.Equal("Unknown call AuthService.ping", fails[0]);
            // registered after the answer: runs at once
            call.OnFail(fails.Add);
            Assert.Equal(2, fails.Count);

            using (var endpoint = new LoopbackEndpoint())
            {
                // Pointing the portal at a path the endpoint does not answer makes the HTTP status
                // line itself the failure text.
                settings.setPortal(endpoint.Url + "/missing");
                client.authService.Ping().OnSuccess(r => succeeded = true).OnFail(fails.Add);
                Assert.True(EngineLoop.RunUntil(() => fails.Count == 3));
                Assert.Equal("HTTP/1.1 404 Not Found", fails[2]);
            }
            // Neither failing call may ever have reached OnSuccess.
            Assert.False(succeeded);
        }

        [Fact]
        public void ListResultsReachOnSuccessAsTheListTheCallNames()
        {
            // The answer is a true flag followed by the list as a dynamic object, written with the
            // PORTAL serializer context. The null element must come back as null.
            var answer = new FOutputStream(SerializerContext.PORTAL);
            answer.WriteBoolean(true);
            answer.WriteDynamicObject(new List<FSimpleUser> { new FSimpleUser { username = "ann" }, null });
            using (var endpoint = new LoopbackEndpoint())
            {
                // The bytes are turned into a string through ASCII for the endpoint's answer map
                // and paired with status 200.
                endpoint.Answers["/users"] = (200, Encoding.ASCII.GetString(answer.ToArray()));
                settings.setPortal(endpoint.Url + "/users");
                List<FSimpleUser> users = Answer(client.socialService.GetUsers(new FUUIDList()));
                Assert.Equal(new[] { "ann", null }, users.Select(u => u?.username));
            }
        }

        [Fact]
        public void InstantFailFailsAtOnceWithoutTheNetwork()
        {
            // With InstantFail set and the server stopped, OnFail must run synchronously, before
            // any frame, and the message names the service and method.
            AsyncParams.InstantFail = true;
            server.Stop();
            string error = null;
            client.tileService.FindFeaturesForUser(0, 0).OnFail(e => error = e);
            Assert.Equal("Instant fail: TileService.findFeaturesForUser", error);
        }

        [Fact]
        public void SettingsKeepTranslationsPerLocale()
        {
            // A new settings object has no token.
            Assert.Null(settings.GetToken());
            settings.SaveTranslation(new Dictionary<string, object> { { "hi", "Hello" } }, "v1", "en");
            settings.SaveTranslation(new Dictionary<string, object> { { "hi", "Привіт" } }, "v7", "uk");
            // A second save for en replaces both its map and its version and leaves uk at v7. A
            // locale that was never saved, such as de, gives null.
            settings.SaveTranslation(new Dictionary<string, object> { { "hi", "Hi" } }, "v2", "en");
            Assert.Equal("Привіт", settings.GetTranslationMap("uk")["hi"]);
            Assert.Equal(new Dictionary<string, object> { { "en", "v2" }, { "uk", "v7" } }, settings.GetTranslateVersions());
            Assert.Equal("Hi", ((Dictionary<string, object>) settings.GetTranslateMaps()["en"])["hi"]);
            Assert.Null(settings.GetTranslationMap("de"));
        }
    }
}
