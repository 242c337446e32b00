using Newtonsoft.Json;
using Symphony.Unity.Common.Networking;

/// <summary>
/// Turns objects into JSON text and back, through Json.NET.
/// </summary>
public class JSONSerializer : IDataSerializer
{
    public string Serialize(object data)
    {
        return Serialize(data, Formatting.None);
    }

    public string Serialize(object data, Formatting formatting)
    {
        return JsonConvert.SerializeObject(data, formatting);
    }

    public T Deserialize<T>(string data)
    {
        return JsonConvert.DeserializeObject<T>(data);
    }
}
