/*
 * Wraps Json.NET with camel-case property names, turning objects into compact JSON strings, UTF-8
 * bytes or files, and strings back into objects of a requested type.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System.IO;
using System.Text;
public static class JsonUtils
{
    static readonly JsonSerializerSettings settings = new JsonSerializerSettings()
    {
        ContractResolver = new CamelCasePropertyNamesContractResolver()
    };

    public static string ToDataString(object obj)
    {
        return JsonConvert.SerializeObject(obj, Formatting.None, settings);
    }

    public static T ToObject<T>(string data)
    {
        // A null or empty string yields default(T), which is null for reference types, instead of
        // a parser error.
        return string.IsNullOrEmpty(data) ? default(T) : JsonConvert.DeserializeObject<T>(data, settings);
    }

    public static byte[] ToRawData(object obj)
    {
        return Encoding.UTF8.GetBytes(ToDataString(obj));
    }

    public static void SerializeToFile(string filename, object data)
    {
        // FileMode.Create overwrites an existing file; GetSerializer builds a new serializer with
        // the same camel-case resolver as settings.
        using (FileStream file = File.Open(filename, FileMode.Create))
        using (StreamWriter sw = new StreamWriter(file))
        using (JsonWriter writer = new JsonTextWriter(sw))
        {
            GetSerializer().Serialize(writer, data);
        }
    }

    static JsonSerializer GetSerializer()
    {
        return new JsonSerializer()
        {
            ContractResolver = new CamelCasePropertyNamesContractResolver()
        };
    }
}
