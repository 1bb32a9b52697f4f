// Stand-in for UnityEngine.JsonUtility (Unity core), headless: Unity's field rules; an Object field given as a string is loaded with Resources.Load.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Turns serializable fields into JSON and back through Newtonsoft's token tree. Reading
    /// overwrites only the fields that appear in the JSON, and it fills nested objects that already
    /// exist instead of replacing them.
    /// </summary>
    public static class JsonUtility
    {
        private const int MaxDepth = 10;

        public static string ToJson(object obj)
        {
            return ToJson(obj, false);
        }

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null)
            {
                return "";
            }
            return WriteObject(obj, 0).ToString(prettyPrint ? Formatting.Indented : Formatting.None);
        }

        public static T FromJson<T>(string json)
        {
            return (T)FromJson(json, typeof(T));
        }

        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json))
            {
                return null;
            }
            object obj = TypeData.Create(type);
            FromJsonOverwrite(json, obj);
            return obj;
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            var reader = new JsonTextReader(new StringReader(json)) { DateParseHandling = DateParseHandling.None, FloatParseHandling = FloatParseHandling.Double };
            if (JToken.ReadFrom(reader) is JObject jo)
            {
                ReadObject(jo, objectToOverwrite, 0);
            }
        }

        private static JObject WriteObject(object obj, int depth)
        {
            var jo = new JObject();
            foreach (FieldInfo f in TypeData.Get(obj.GetType()).Fields)
            {
                if (TypeData.IsSerializable(f.FieldType))
                {
                    jo[f.Name] = WriteValue(f.GetValue(obj), f.FieldType, depth);
                }
            }
            return jo;
        }

        private static JToken WriteValue(object v, Type type, int depth)
        {
            if (type == typeof(string))
            {
                return new JValue((string)v ?? "");
            }
            if (type.IsEnum)
            {
                return new JValue(Convert.ToInt64(v, CultureInfo.InvariantCulture));
            }
            if (type.IsPrimitive)
            {
                return new JValue(v);
            }
            // Unity writes an Object reference as its instance ID. This stub writes the path the
            // object was loaded from with Resources.Load, or null when it has no such path.
            if (typeof(Object).IsAssignableFrom(type))
            {
                var o = (Object)v;
                return Object.IsNull(o) || o.resourcePath == null ? JValue.CreateNull() : new JValue(o.resourcePath);
            }
            if (type.IsArray || typeof(IList).IsAssignableFrom(type))
            {
                Type elem = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                var ja = new JArray();
                if (v != null)
                {
                    foreach (object item in (IEnumerable)v)
                    {
                        ja.Add(WriteValue(item, elem, depth));
                    }
                }
                return ja;
            }
            if (depth >= MaxDepth)
            {
                return new JObject();
            }
            return WriteObject(v ?? TypeData.Create(type), depth + 1);
        }

        private static void ReadObject(JObject jo, object obj, int depth)
        {
            foreach (FieldInfo f in TypeData.Get(obj.GetType()).Fields)
            {
                if (jo.TryGetValue(f.Name, out JToken tok) && TypeData.IsSerializable(f.FieldType))
                {
                    f.SetValue(obj, ReadValue(tok, f.FieldType, f.GetValue(obj), depth));
                }
            }
        }

        private static object ReadValue(JToken tok, Type type, object existing, int depth)
        {
            if (tok.Type == JTokenType.Null)
            {
                return type.IsValueType ? existing ?? Activator.CreateInstance(type) : null;
            }
            if (type == typeof(string))
            {
                return tok.Type == JTokenType.String ? (string)tok : tok.ToString(Formatting.None);
            }
            if (type.IsEnum)
            {
                return tok.Type == JTokenType.String ? Enum.Parse(type, (string)tok, true) : Enum.ToObject(type, tok.ToObject<long>());
            }
            if (type.IsPrimitive)
            {
                return Convert.ChangeType(((JValue)tok).Value, type, CultureInfo.InvariantCulture);
            }
            // A string is loaded back as a resource path. Any other token gives null here,
            // including an object holding an instance ID as Unity writes it.
            if (typeof(Object).IsAssignableFrom(type))
            {
                return tok.Type == JTokenType.String ? Resources.Load((string)tok, type) : null;
            }
            if (type.IsArray || typeof(IList).IsAssignableFrom(type))
            {
                Type elem = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                var items = new List<object>();
                if (tok is JArray ja)
                {
                    foreach (JToken item in ja)
                    {
                        items.Add(ReadValue(item, elem, null, depth));
                    }
                }
                if (type.IsArray)
                {
                    Array arr = Array.CreateInstance(elem, items.Count);
                    for (int i = 0; i < items.Count; i++)
                    {
                        arr.SetValue(items[i], i);
                    }
                    return arr;
                }
                var list = (IList)Activator.CreateInstance(type);
                foreach (object item in items)
                {
                    list.Add(item);
                }
                return list;
            }
            if (!(tok is JObject jo) || depth >= MaxDepth)
            {
                return existing;
            }
            object target = existing ?? TypeData.Create(type);
            ReadObject(jo, target, depth + 1);
            return target;
        }
    }
}
