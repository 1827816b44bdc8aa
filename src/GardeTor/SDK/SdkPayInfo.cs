using Newtonsoft.Json;

namespace GardeTor.SDK
{
    /// <summary>
    /// One order: Pay sends it to the platform as JSON text.
    /// </summary>
    public class SdkPayInfo
    {
        public string RequestID;
        public int Amount;
        public int Reward;

        public override string ToString()
        {
            return JsonConvert.SerializeObject(this);
        }
    }
}
