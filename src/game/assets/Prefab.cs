/*
 * Wraps a path under Unity's Resources folder and loads that asset on first use, then caches it.
 * The cached asset is handed out as a sprite or as fresh GameObject copies. The static helpers
 * build lists or enum-keyed dictionaries of Prefab from a format pattern, and none of them loads
 * anything until Get is called.
 */
using System;
using System.Collections.Generic;
using Sharpen;
using UnityEngine;
using Object = UnityEngine.Object;

namespace game.assets {

    public class Prefab {
        public readonly string resource;

        /// <summary>
        /// Filled by the first Get. Unity's == also treats a destroyed asset as null, so Get would
        /// load it again.
        /// </summary>
        Object resourceObject;

        // ReSharper disable once MemberCanBePrivate.Global
        public Prefab(string resource) {
            this.resource = resource;
        }

        public GameObject Spawn(Vector3 position, string name) {
            var prefab = Get<GameObject>();
            // Instantiate clones the cached asset, so each call yields a new object.
            var go = Object.Instantiate(prefab);
            go.name = name;
            go.transform.position = position;
            return go;
        }

        public GameObject Spawn(string name = null) {
            var prefab = Get<GameObject>();
            var go = Object.Instantiate(prefab);
            if (null != name) {
                go.name = name;
            }

            return go;
        }

        public Sprite Sprite() {
            return Get<Sprite>();
        }

        public T Get<T>() where T : Object {
            if (resourceObject == null) {
                // Loads with whatever T the first caller passes. Later calls cast that same cached
                // object to their own T.
                resourceObject = Load<T>(resource);
            }
            return (T)resourceObject;
        }

        public static T Load<T>(string path) where T : Object {
            var go = Resources.Load<T>(path);
            if (go == null) {
                // Resources.Load gives null when no asset of type T is at the path, so a missing
                // asset fails here rather than later.
                throw new Exception("Could not load prefab: " + path);
            }
            return go;
        }

        public static List<Prefab> declare(string pattern, int fromInclusive, int toInclusive) {
            var prefabs = new List<Prefab>();
            for (var i = fromInclusive; i < (fromInclusive + toInclusive); ++i) {
                // string.Format fills {0} with the index; for example, pattern "fx/hit{0}" and i =
                // 3 give "fx/hit3".
                prefabs.Add(new Prefab(string.Format(pattern, i)));
            }
            return prefabs;
        }
        public static Dictionary<T, Prefab> declareEnumMap<T>(string pattern) where T : EnumBase {
            var prefabs = new Dictionary<T, Prefab>();
            foreach (EnumBase e in EnumBase.GetEnumValues(typeof(T))) {
                // A value named Fire with pattern "icons/{0}" maps to "icons/fire". Dictionary.Add
                // throws on an equal key.
                prefabs.Add((T)e, new Prefab(string.Format(pattern, e.name().ToLowerInvariant())));
            }
            return prefabs;
        }
        public static Dictionary<T, Prefab> declareEnumMap<T, T1, T2>(string pattern)
            where T : class
            where T1 : EnumBase, T
            where T2 : EnumBase, T {
            var prefabs = new Dictionary<T, Prefab>();
            foreach (EnumBase e in EnumBase.GetEnumValues(typeof(T1))) {
                prefabs.Add((T1)e, new Prefab(string.Format(pattern, e.name().ToLowerInvariant())));
            }
            foreach (EnumBase e in EnumBase.GetEnumValues(typeof(T2))) {
                prefabs.Add((T2)e, new Prefab(string.Format(pattern, e.name().ToLowerInvariant())));
            }
            return prefabs;
        }
    }
}
