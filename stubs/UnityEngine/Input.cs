// Stand-in for the Unity engine: Input (pointer, touches and the location service, all set by a host)
// and Camera with a plain camera model.
using System;

namespace UnityEngine
{
    public struct Touch
    {
        public Vector2 position { get; set; }
    }

    public enum LocationServiceStatus
    {
        Stopped,
        Initializing,
        Running,
        Failed
    }

    public struct LocationInfo
    {
        public float latitude { get; set; }
        public float longitude { get; set; }
    }

    /// <summary>The host sets isEnabledByUser, status and lastData; Start runs it only when the user enabled it.</summary>
    public class LocationService
    {
        public bool isEnabledByUser { get; set; }
        public LocationServiceStatus status { get; set; }
        public LocationInfo lastData { get; set; }

        public void Start(float desiredAccuracyInMeters = 10f, float updateDistanceInMeters = 10f)
        {
            status = isEnabledByUser ? LocationServiceStatus.Running : LocationServiceStatus.Failed;
        }

        public void Stop()
        {
            status = LocationServiceStatus.Stopped;
        }
    }

    public static class Input
    {
        private static Touch[] current = new Touch[0];

        public static Vector3 mousePosition { get; set; }
        public static LocationService location { get; private set; } = new LocationService();
        public static Touch[] touches => (Touch[])current.Clone();
        public static int touchCount => current.Length;

        /// <summary>Host API: the touches now on the screen.</summary>
        public static void SetTouches(params Touch[] touches)
        {
            current = touches ?? new Touch[0];
        }

        internal static void Reset()
        {
            mousePosition = Vector3.zero;
            current = new Touch[0];
            location = new LocationService();
        }
    }

    /// <summary>
    /// A plain pinhole camera at its transform's position looking straight down (-Y), whatever its
    /// rotation. fieldOfView is the vertical angle in degrees over Screen.height; the screen centre looks
    /// straight down, screen x goes to world +x and screen y to world +z.
    /// Camera.main is the first active, enabled camera whose game object is tagged "MainCamera".
    /// </summary>
    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;

        public static Camera main
        {
            get
            {
                foreach (Camera c in EngineLoop.cameras)
                {
                    if (c != null && c.isActiveAndEnabled && !c.go.asset && c.go.tag == "MainCamera")
                    {
                        return c;
                    }
                }
                return null;
            }
        }

        public Ray ScreenPointToRay(Vector3 pos)
        {
            float perPixel = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) / (Screen.height * 0.5f);
            var direction = new Vector3((pos.x - Screen.width * 0.5f) * perPixel, -1f, (pos.y - Screen.height * 0.5f) * perPixel);
            return new Ray(transform.position, direction);
        }
    }
}
