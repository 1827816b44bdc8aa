namespace Dorrimex.Data.Json
{
    /// <summary>
    /// Json.NET's JObject under the framework's name; Parse returns this type.
    /// </summary>
    public class JObject : Newtonsoft.Json.Linq.JObject
    {
        public JObject()
        {
        }

        public JObject(Newtonsoft.Json.Linq.JObject other) : base(other)
        {
        }

        public new static JObject Parse(string json)
        {
            return new JObject(Newtonsoft.Json.Linq.JObject.Parse(json));
        }
    }
}
