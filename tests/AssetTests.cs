/*
 * Checks how prefabs and game-object assets load resources registered in Resources. A Prefab loads
 * its resource once, caches it and spawns clones of it. The declare helpers build batches of
 * prefabs from a name format. A GameObjectAsset keeps retrying while its resource is missing and
 * then keeps the first one it got. Engine state is static, so each test starts from
 * EngineLoop.Reset, and the class sits in the Engine collection so it never runs in parallel with
 * other tests there.
 */
using System;
using System.Reflection;
using DALRITRO.Main;
using game.assets;
using net.dalnotro.ssg.game.util;
using Sharpen;
using UnityEngine;
using Xunit;

namespace Dalritro.Tests
{
    [Collection("Engine")]
    public class AssetTests
    {
        public AssetTests()
        {
            EngineLoop.Reset();
        }

        [Fact]
        public void PrefabSpawnsClonesOfTheCachedResource()
        {
            var tower = new GameObject("tower");
            new GameObject("flag").transform.SetParent(tower.transform);
            Resources.Register("Towers/tower", tower);
            var prefab = new Prefab("Towers/tower");
            var go = prefab.Spawn(new Vector3(1, 2, 3), "t1");
            Assert.NotSame(tower, go);
            Assert.Equal("t1", go.name);
            Assert.Equal(new Vector3(1, 2, 3), go.transform.position);
            Assert.NotNull(go.transform.Find("flag"));
            // The prefab kept the "tower" it loaded on the first spawn, so a new registration
            // under the same path changes nothing, and an unnamed spawn gets the "(Clone)" suffix.
            Resources.Register("Towers/tower", new GameObject("other"));
            Assert.Equal("tower(Clone)", prefab.Spawn().name);
            // The cached resource is a GameObject, so asking for it as a sprite fails on the cast.
            Assert.Throws<InvalidCastException>(() => prefab.Sprite());
        }

        [Fact]
        public void PrefabOfAMissingResourceThrows()
        {
            Assert.Equal("Could not load prefab: Towers/none", Assert.Throws<Exception>(() => new Prefab("Towers/none").Spawn()).Message);
        }

        [Fact]
        public void PrefabDeclarations()
        {
            // A start of 2 and a count of 3 give the names u2, u3 and u4.
            Assert.Equal(new[] { "u2", "u3", "u4" }, Prefab.declare("u{0}", 2, 3).ConvertAll(p => p.resource));
            var walls = Prefab.declareEnumMap<ObstacleType>("o/{0}");
            Assert.Equal(8, walls.Count);
            Assert.Equal("o/wall_t", walls[ObstacleType.WALL_T].resource);
            // The 8 obstacle entries and the path actions add up to 12, and each value's
            // lower-cased name fills the format.
            var both = Prefab.declareEnumMap<EnumBase, ObstacleType, PathAction>("p/{0}");
            Assert.Equal(12, both.Count);
            Assert.Equal("p/move", both[PathAction.MOVE].resource);
        }

        [Fact]
        public void GameObjectAssetLoadsOnFirstUseAndRetriesWhileMissing()
        {
            var asset = (GameObjectAsset) Activator.CreateInstance(typeof(GameObjectAsset), BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { "Screens/MapView" }, null);
            GameObject loaded = asset;
            Assert.Null(loaded);
            var map = new GameObject("map");
            Resources.Register("Screens/MapView", map);
            loaded = asset;
            Assert.Same(map, loaded);
            Resources.Register("Screens/MapView", new GameObject("other"));
            loaded = asset;
            Assert.Same(map, loaded);
        }
    }
}
