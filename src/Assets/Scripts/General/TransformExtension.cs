/*
 * Extension methods that change one world or local coordinate of a transform, plus two that read a
 * single axis.
 */
using UnityEngine;

namespace Assets.Scripts.General
{
    /// <summary>
    /// Sets or reads one coordinate of a transform.
    /// </summary>
    public static class TransformExtension
    {
        public static void SetX(this Transform transform, float x)
        {
            // Vector3 is a struct, so this is a copy; the new x reaches the transform only when
            // the copy is assigned back below.
            Vector3 position = transform.position;
            position.x = x;
            transform.position = position;
        }

        /// <summary>
        /// Same copy, change and write-back as SetX, on y.
        /// </summary>
        public static void SetY(this Transform transform, float y)
        {
            Vector3 position = transform.position;
            position.y = y;
            transform.position = position;
        }

        public static void SetZ(this Transform transform, float z)
        {
            Vector3 position = transform.position;
            position.z = z;
            transform.position = position;
        }

        public static float GetY(this Transform transform)
        {
            return transform.position.y;
        }

        /// <summary>
        /// Works on localPosition, so x is relative to the parent rather than the world.
        /// </summary>
        public static void SetLocalX(this Transform transform, float x)
        {
            Vector3 position = transform.localPosition;
            position.x = x;
            transform.localPosition = position;
        }

        public static float GetLocalX(this Transform transform)
        {
            return transform.localPosition.x;
        }
    }
}
