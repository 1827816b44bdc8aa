/*
 * Lazily builds one SDK component for the whole run on a game object kept across scene loads: the
 * Android one on Android, the iOS one on iPhone, and the editor one on every other platform. Later
 * reads return the same component, and unlike the ad layer, nothing is initialized after creation.
 * Log prefixes SDK messages with [SDK].
 */
using UnityEngine;

namespace GardeTor.SDK
{
    /// <summary>
    /// The platform's SDK layer, made once: Android, iOS, or the editor's elsewhere.
    /// </summary>
    public static class SdkManager
    {
        private static SdkBase _instance;

        public static SdkBase Instance
        {
            get
            {
                if (_instance == null)
                {
                    var go = new GameObject("SdkManager");
                    Object.DontDestroyOnLoad(go);
                    if (Application.platform == RuntimePlatform.Android)
                    {
                        _instance = go.AddComponent<SdkAndroidBase>();
                    }
                    else if (Application.platform == RuntimePlatform.IPhonePlayer)
                    {
                        _instance = go.AddComponent<SdkIosBase>();
                    }
                    else
                    {
                        _instance = go.AddComponent<SdkEditorBase>();
                    }
                }
                return _instance;
            }
        }

        public static void Log(string message)
        {
            Debug.Log("[SDK] " + message);
        }
    }
}
