using System;
using System.Reflection;
using DALRITRO.Controller;
using DALRITRO.Main;
using GoMap.Scripts;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using GoMapComponent = GoMap.Scripts.GoMap;

namespace Example
{
    /// <summary>
    /// Builds what the Unity scene and its assets would hold: the "Screens/MapView" prefab with its
    /// templates, and the GameContext object, started as the engine starts it. Art is a blank
    /// placeholder: the objects carry no meshes or materials.
    /// </summary>
    public static class Scene
    {
        // Built once: GameContext's prefab asset holder keeps the first one it loads.
        private static GameObject mapView;

        public static GameContext Build(string portalHost, string mapServerHost)
        {
            EngineLoop.Reset();
            AndroidDevice.Reset();
            Environment.SetEnvironmentVariable("DALRITRO_PORTAL_HOST", portalHost);

            Resources.Register("Screens/MapView", mapView ?? (mapView = MapView()));

            foreach (Type type in typeof(GameContext).Assembly.GetTypes())
            {
                foreach (MethodInfo method in type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    RuntimeInitializeOnLoadMethodAttribute attribute = method.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>();
                    if (attribute != null && attribute.loadType == RuntimeInitializeLoadType.BeforeSceneLoad)
                    {
                        method.Invoke(null, null);
                    }
                }
            }

            // Inactive until its serialized fields are set, so Awake sees them as it does in Unity.
            GameObject contextObject = new GameObject("GameContext");
            contextObject.SetActive(false);
            GameContext context = contextObject.AddComponent<GameContext>();
            context.MapServerHost = mapServerHost;
            contextObject.SetActive(true);
            return context;
        }

        /// <summary>
        /// The screen point above a ground point, for the main camera, which looks straight down.
        /// </summary>
        public static Vector3 ScreenPoint(Vector3 ground)
        {
            Vector3 eye = Camera.main.transform.position;
            float metresPerPixel = eye.y * (float) Math.Tan(Camera.main.fieldOfView * 0.5f * Mathf.Deg2Rad) / (Screen.height * 0.5f);
            return new Vector3(Screen.width * 0.5f + (ground.x - eye.x) / metresPerPixel, Screen.height * 0.5f + (ground.z - eye.z) / metresPerPixel, 0);
        }

        /// <summary>
        /// What the event system does with a tap on an object at Input.mousePosition: its click
        /// handler gets it if its behaviour is active and enabled.
        /// </summary>
        public static void Tap(GameObject target)
        {
            Send<IPointerClickHandler>(target, (handler, data) => handler.OnPointerClick(data));
        }

        /// <summary>
        /// A drag on an object that ends at Input.mousePosition.
        /// </summary>
        public static void Drag(GameObject target)
        {
            Send<IBeginDragHandler>(target, (handler, data) => handler.OnBeginDrag(data));
            Send<IDragHandler>(target, (handler, data) => handler.OnDrag(data));
            Send<IEndDragHandler>(target, (handler, data) => handler.OnEndDrag(data));
        }

        private static void Send<T>(GameObject target, Action<T, PointerEventData> handle)
        {
            T handler = target.GetComponent<T>();
            if (handler is Behaviour behaviour && behaviour.isActiveAndEnabled)
            {
                handle(handler, new PointerEventData(null) {position = Input.mousePosition});
            }
        }

        private static GameObject MapView()
        {
            // Built inactive so no component wakes before the prefab becomes an asset.
            GameObject root = new GameObject("MapView");
            root.SetActive(false);

            GoMapComponent map = Child(root, "Map").AddComponent<GoMapComponent>();
            map.Layers = new[]
            {
                Layer(GoLayerConfig.GOLayerType.buildings, Look(GOFeatureKind.unknown, 0f, 0f, 12f)),
                Layer(GoLayerConfig.GOLayerType.landuse, Look(GOFeatureKind.unknown, 0.01f)),
                Layer(GoLayerConfig.GOLayerType.water, Look(GOFeatureKind.unknown, 0.02f, 2f),
                    Look(GOFeatureKind.water, 0.02f, 2f), Look(GOFeatureKind.river, 0.02f, 6f),
                    Look(GOFeatureKind.canal, 0.02f, 4f), Look(GOFeatureKind.stream, 0.02f, 2f),
                    Look(GOFeatureKind.drain, 0.02f, 1f)),
                Layer(GoLayerConfig.GOLayerType.roads, Look(GOFeatureKind.unknown, 0.1f, 2f),
                    Look(GOFeatureKind.highway, 0.1f, 8f), Look(GOFeatureKind.major_road, 0.1f, 6f),
                    Look(GOFeatureKind.minor_road, 0.1f, 4f), Look(GOFeatureKind.path, 0.1f, 1.5f),
                    Look(GOFeatureKind.pedestrian, 0.1f, 2f), Look(GOFeatureKind.pier, 0.1f, 3f),
                    Look(GOFeatureKind.rail, 0.1f, 1.5f), Look(GOFeatureKind.rail_bridge, 0.1f, 1.5f)),
            };

            MapFeaturesController features = Child(root, "MapFeatures").AddComponent<MapFeaturesController>();
            GoAvatar avatar = Child(root, "Avatar").AddComponent<GoAvatar>();
            GameObject camera = Child(root, "MainCamera");
            camera.tag = "MainCamera";
            camera.AddComponent<Camera>();
            camera.AddComponent<GOOrbit>();
            camera.transform.position = new Vector3(0, 300, 0);

            features.Map = map;
            features.GoAvatar = avatar;
            features.MainCamera = camera;
            // One template for each tower skin the server sends.
            features.towerTemplates = new[]
            {
                Template<OpenTowerScreenController>("Tower0"),
                Template<OpenTowerScreenController>("Tower1"),
                Template<OpenTowerScreenController>("Tower2"),
            };
            features.UserAvatarTemplate = Template<OpenUserScreenController>("UserAvatar");
            features.AggregatedUserTemplate = Template<OpenAggregatedUsersScreenController>("AggregatedUsers");
            features.CurrentUserTemplate = Asset(new GameObject("CurrentUser"));

            GameObject buttons = new GameObject("TowerMoveButtonsCanvas");
            Button<PrivateTowerMoveButtonSaveController>(buttons, "ButtonSave");
            Button<PrivateTowerMoveButtonCancelController>(buttons, "ButtonCancel");
            features.TowerMoveButtonsCanvasTemplate = Asset(buttons);
            features.TowerMoveAreaTemplate = Template<PrivateTowerMoveOnMapController>("TowerMoveArea");
            features.TowerMovePlatformTemplate = Template<PrivateTowerDragController>("TowerMovePlatform");

            avatar.MapFeaturesController = features;
            avatar.CurrentLatLon = map.WorldCenter;
            return root;
        }

        private static GameObject Child(GameObject parent, string name)
        {
            GameObject child = new GameObject(name);
            child.transform.SetParent(parent.transform, false);
            return child;
        }

        private static GameObject Template<T>(string name) where T : Component
        {
            GameObject template = new GameObject(name);
            template.AddComponent<T>();
            return Asset(template);
        }

        /// <summary>
        /// A prefab asset is out of the live scene; the Resources registry is where the engine
        /// stand-in keeps assets.
        /// </summary>
        private static GameObject Asset(GameObject template)
        {
            Resources.Register("Prefabs/" + template.name, template);
            return template;
        }

        private static void Button<T>(GameObject canvas, string name) where T : Component
        {
            GameObject button = Child(canvas, name);
            button.AddComponent<Button>();
            button.AddComponent<T>();
            Child(button, "Text").AddComponent<Text>();
        }

        private static GoLayerConfig Layer(GoLayerConfig.GOLayerType type, GORenderingOptions defaultRendering, params GORenderingOptions[] kinds)
        {
            return new GoLayerConfig {layerType = type, defaultRendering = defaultRendering, renderingOptions = kinds};
        }

        private static GORenderingOptions Look(GOFeatureKind kind, float baseY, float lineWidth = 0f, float wallHeight = 0f)
        {
            return new GORenderingOptions
            {
                kind = kind, baseY = baseY, lineWidth = lineWidth, outlineWidth = lineWidth > 0f ? 1f : 0f, wallHeight = wallHeight
            };
        }
    }
}
