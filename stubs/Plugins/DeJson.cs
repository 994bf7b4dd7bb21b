// Stand-in for DeJson (greggman's JSON deserializer): hands the work on to LitJson.
using LitJson;

namespace DeJson
{
    public class Deserializer
    {
        public T Deserialize<T>(string json)
        {
            return JsonMapper.ToObject<T>(json);
        }
    }
}
