/*
 * Lazily builds one ad component for the whole run, chosen by platform, on a game object kept
 * across scene loads, and initializes it with ADGlobal.Ins.AppID before first returning it; later
 * reads return the same component.
 */
using UnityEngine;

namespace GardeTor.AD
{
    /// <summary>
    /// The platform's ad layer, made once: the Java bridge on Android, AdMob elsewhere.
    /// </summary>
    public static class ADManager
    {
        private static ADBase _instance;

        public static ADBase Instance
        {
            get
            {
                if (_instance == null)
                {
                    var go = new GameObject("ADManager");
                    Object.DontDestroyOnLoad(go);
                    if (Application.platform == RuntimePlatform.Android)
                    {
                        _instance = go.AddComponent<ADAndroidBase>();
                    }
                    else
                    {
                        _instance = go.AddComponent<ADAdMob>();
                    }
                    // ADGlobal.Ins must be set by the first read of Instance, or this line throws.
                    _instance.Init(ADGlobal.Ins.AppID);
                }
                return _instance;
            }
        }
    }
}
