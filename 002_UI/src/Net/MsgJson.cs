/*
 * Reads JSON into message objects by walking LitJson's parsed tree with reflection, while writing
 * goes straight to LitJson. JsonDeserializeObject parses the text once and passes the root node to
 * Read. Read branches on the kind of node: arrays go to ReadList, objects go to ReadObject, and
 * scalars go through Value and then Scalar. ReadList and ReadObject call Read again for each
 * element or member, using that slot's declared type, so nesting resolves depth first. The class
 * keeps no state between calls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using LitJson;

namespace Net
{
    /// <summary>
    /// JSON reading and writing of the message classes, over LitJson. Writing is LitJson's
    /// (public properties and fields by name). Reading parses with LitJson and fills T by name the
    /// same way, and also converts object keys to the dictionary's key type (the messages key
    /// dictionaries by int, long or byte ids, which LitJson's own mapper cannot do); members the
    /// JSON does not name keep their defaults, names T does not have are skipped.
    /// </summary>
    public static class MsgJson
    {
        public static T JsonDeserializeObject<T>(string json)
        {
            return (T)Read(JsonMapper.ToObject(json), typeof(T));
        }

        public static string JsonSerializeObject<T>(T obj)
        {
            return JsonMapper.ToJson(obj);
        }

        static object Read(JsonData data, Type type)
        {
            Type underlying = Nullable.GetUnderlyingType(type);
            // A missing or JSON-null node gives the type's default: 0 for int, but null for int?
            // and for classes.
            if (data == null)
            {
                return type.IsValueType && underlying == null ? Activator.CreateInstance(type) : null;
            }
            if (underlying != null)
            {
                // Once unwrapped, an int? reads like an int, and reflection assigns the boxed int
                // to the nullable slot.
                type = underlying;
            }
            if (type == typeof(object) || type == typeof(JsonData))
            {
                // A target declared as object or JsonData keeps the raw LitJson node, unconverted.
                return data;
            }
            if (data.IsArray)
            {
                return ReadList(data, type);
            }
            if (data.IsObject)
            {
                return ReadObject(data, type);
            }
            return Scalar(Value(data), type);
        }

        static object Value(JsonData data)
        {
            if (data.IsString) return (string)data;
            if (data.IsInt) return (int)data;
            if (data.IsLong) return (long)data;
            if (data.IsDouble) return (double)data;
            if (data.IsBoolean) return (bool)data;
            // Arrays and objects never reach this method, so null here stands for a JSON null.
            return null;
        }

        static object Scalar(object value, Type type)
        {
            if (value == null)
            {
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }
            if (type.IsEnum)
            {
                string text = value as string;
                // A string that starts with neither a digit nor '-' is matched by enum name,
                // ignoring case ("hard" matches Hard). A number or a numeric string such as "2"
                // goes through Enum.ToObject. An empty string takes the numeric path.
                return text != null && !char.IsDigit(text.Length > 0 ? text[0] : '0') && !text.StartsWith("-")
                    ? Enum.Parse(type, text, true)
                    : Enum.ToObject(type, System.Convert.ToInt64(value, CultureInfo.InvariantCulture));
            }
            // Converts with the invariant culture, so the key "1001" becomes the int 1001 and the
            // JSON number 3 becomes a byte or long as needed.
            return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        static object ReadList(JsonData data, Type type)
        {
            if (type.IsArray)
            {
                Type item = type.GetElementType();
                Array array = Array.CreateInstance(item, data.Count);
                for (int i = 0; i < data.Count; i++)
                {
                    array.SetValue(Read(data[i], item), i);
                }
                return array;
            }
            // A non-array list type needs a parameterless constructor and must implement IList; a
            // non-generic list receives raw JsonData items.
            IList list = (IList)Activator.CreateInstance(type);
            Type itemType = type.IsGenericType ? type.GetGenericArguments()[0] : typeof(object);
            for (int i = 0; i < data.Count; i++)
            {
                list.Add(Read(data[i], itemType));
            }
            return list;
        }

        static object ReadObject(JsonData data, Type type)
        {
            object obj = Create(data, type);
            IDictionary dictionary = obj as IDictionary;
            if (dictionary != null)
            {
                // A non-generic dictionary keeps string keys and raw JsonData values.
                Type[] args = type.IsGenericType ? type.GetGenericArguments() : new Type[] { typeof(string), typeof(object) };
                foreach (string key in data.Keys)
                {
                    dictionary[Scalar(key, args[0])] = Read(data[key], args[1]);
                }
                return obj;
            }
            foreach (string key in data.Keys)
            {
                // Names must match exactly, case included, and a property takes precedence over a
                // field of the same name. Read-only properties, indexers and readonly fields are
                // skipped silently.
                PropertyInfo property = type.GetProperty(key, BindingFlags.Public | BindingFlags.Instance);
                if (property != null && property.CanWrite && property.GetIndexParameters().Length == 0)
                {
                    property.SetValue(obj, Read(data[key], property.PropertyType), null);
                    continue;
                }
                FieldInfo field = type.GetField(key, BindingFlags.Public | BindingFlags.Instance);
                if (field != null && !field.IsInitOnly)
                {
                    field.SetValue(obj, Read(data[key], field.FieldType));
                }
            }
            return obj;
        }

        /// <summary>
        /// A new T: by its parameterless constructor, or (for a class without one, such as the
        /// battle's step outputs) by its public constructor, each parameter read from the member of
        /// that name.
        /// </summary>
        static object Create(JsonData data, Type type)
        {
            ConstructorInfo[] constructors = type.GetConstructors();
            BindingFlags any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            // Passing true lets a non-public parameterless constructor be used.
            if (type.IsValueType || constructors.Length == 0 || type.GetConstructor(any, null, Type.EmptyTypes, null) != null)
            {
                return Activator.CreateInstance(type, true);
            }
            // Only the first public constructor is used. Its parameters match JSON keys ignoring
            // case, unlike the member fill in ReadObject, and a parameter with no matching key
            // gets its default through Read(null). After construction, ReadObject also sets any
            // writable member the JSON names.
            ParameterInfo[] parameters = constructors[0].GetParameters();
            object[] args = new object[parameters.Length];
            for (int i = 0; i < parameters.Length; i++)
            {
                JsonData value = null;
                foreach (string key in data.Keys)
                {
                    if (string.Equals(key, parameters[i].Name, StringComparison.OrdinalIgnoreCase))
                    {
                        value = data[key];
                    }
                }
                args[i] = Read(value, parameters[i].ParameterType);
            }
            return constructors[0].Invoke(args);
        }
    }
}
