/*
 * Small Unity helpers that parent one GameObject under another and move vectors between 3D space
 * and the ground plane, with a Vector2's y standing for z.
 */
using UnityEngine;

namespace game.util
{
    public static class UnityExtensions
    {
        /// <summary>
        /// Parents child under parent; with worldPositionStays the child keeps its world position.
        /// </summary>
        public static void AddChild(this GameObject parent, GameObject child, bool worldPositionStays = true)
        {
            child.transform.SetParent(parent.transform, worldPositionStays);
        }

        public static Vector3 WithY(this Vector3 v, float y)
        {
            return new Vector3(v.x, y, v.z);
        }

        public static Vector2 ToXZ2(this Vector3 v)
        {
            return new Vector2(v.x, v.z);
        }

        /// <summary>
        /// Going through ToXZ2 and then ToXZ drops the height: (1, 7, 3) gives (1, 3), then (1, 0,
        /// 3).
        /// </summary>
        public static Vector3 ToXZ(this Vector2 v)
        {
            return new Vector3(v.x, 0, v.y);
        }
    }
}
