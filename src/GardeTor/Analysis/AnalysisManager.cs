using GardeTor.SDK;
using UnityEngine;

namespace GardeTor.Analysis
{
    /// <summary>
    /// Sends the game's analytics. The analytics service is not here, so each event is logged.
    /// </summary>
    public class AnalysisManager
    {
        private static AnalysisManager _instance;

        public static AnalysisManager Instance
        {
            get { return _instance ?? (_instance = new AnalysisManager()); }
        }

        /// <summary>
        /// An event, with an optional label and value, counted count times.
        /// </summary>
        public void Event(string eventId, string label = null, object value = null, int count = 1)
        {
            var text = "analytics: " + eventId;
            if (label != null)
            {
                text += " " + label + "=" + value;
            }
            if (count != 1)
            {
                text += " x" + count;
            }
            Debug.Log(text);
        }

        public void Pay(SdkPayInfo info)
        {
            Debug.Log("analytics: pay " + info);
        }

        public void PaySuccess(string requestID)
        {
            Debug.Log("analytics: pay success " + requestID);
        }

        public void Reward(int amount, string reason)
        {
            Debug.Log("analytics: reward " + amount + " (" + reason + ")");
        }
    }
}
