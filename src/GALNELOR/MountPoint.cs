/*
 * Finds the mount points (child transforms under "Point") where effects and projectiles start.
 */
using UnityEngine;

namespace GALNELOR
{
    public static class MountPoint
    {
        /// <summary>
        /// The child at the given path, or null when the object has none.
        /// </summary>
        public static Transform GetMountPoint(GameObject go, string name)
        {
            if (go == null || string.IsNullOrEmpty(name))
                return null;
            return go.transform.FindChild(name);
        }

        /// <summary>
        /// The path of a mount point type, e.g. "Point/Positive".
        /// </summary>
        public static string GetMountPointName(MountPointType type)
        {
            return "Point/" + type.ToString();
        }
    }
}
