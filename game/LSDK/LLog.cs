/*
 * Writes SDK debug messages to the Unity console with an "[LSDK]" prefix.
 */
using UnityEngine;

namespace LSDK
{
    public static class LLog
    {
        public static void d(string msg)
        {
            Debug.Log("[LSDK] " + msg);
        }
    }
}
