/*
 * Wraps one JSON reply from the SDK. It exposes the integer code, success as code 0, a failure
 * reason and string lookups of other keys, and keeps the raw text for ToString.
 */
using Dorrimex.Data.Json;

namespace GardeTor.SDK
{
    public class SdkResult
    {
        /// <summary>
        /// Each access builds a new result from fixed JSON. Its ToString gives that text, which can
        /// be fed back to a handler as a reply.
        /// </summary>
        public static SdkResult Success
        {
            get { return new SdkResult("{\"code\":\"0\"}"); }
        }

        public static SdkResult Error
        {
            get { return new SdkResult("{\"code\":\"-1\"}"); }
        }

        public int Code { private set; get; }

        public bool IsSuccess
        {
            get { return Code == 0; }
        }

        public string Reason { private set; get; }

        protected string _info;
        private JObject json;

        /// <summary>
        /// Every reply must carry an integer "code". A non-zero code without "reason" gets an
        /// empty one.
        /// </summary>
        public SdkResult(string result)
        {
            _info = result;
            json = JObject.Parse(result);
            Code = System.Convert.ToInt32(json["code"].ToString());
            this.Reason = IsSuccess ? string.Empty : Get("reason", string.Empty);
        }

        public string this[string key, string def = null]
        {
            get { return Get(key, def); }
        }

        public string Get(string key, string def = null)
        {
            var o = json[key];
            // A missing key yields def, which is null unless one is given.
            return o != null ? o.ToString() : def;
        }

        public override string ToString()
        {
            return _info;
        }
    }
}
