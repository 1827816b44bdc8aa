// Stand-in for the Facebook SDK's share (Facebook.Unity.FB.ShareLink): there is no Facebook
// here, so the link that would be shared shows as a log line.
using System;
using UnityEngine;

namespace Facebook.Unity
{
    public interface IShareResult
    {
    }

    public delegate void FacebookDelegate<T>(T result);

    public static class FB
    {
        public static void ShareLink(Uri contentURL, string contentTitle = "", string contentDescription = "", Uri photoURL = null, FacebookDelegate<IShareResult> callback = null)
        {
            Debug.Log("share: " + contentURL + " \"" + contentTitle + "\" " + contentDescription);
        }
    }
}
