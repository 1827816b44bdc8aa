/*
 * Writes ad-layer messages to the Unity console with an [AD] prefix, as plain logs or as errors.
 */
using UnityEngine;

namespace GardeTor.AD
{
    public static class ADDebug
    {
        public static void Log(string message)
        {
            Debug.Log("[AD] " + message);
        }

        public static void Error(string message)
        {
            Debug.LogError("[AD] " + message);
        }
    }
}
