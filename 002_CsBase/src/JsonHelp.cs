/*
 * Wraps System.Text.Json with two shared option sets, one for writing and one for reading, both
 * skipping read-only properties, indenting output and leaving every Unicode character unescaped.
 * Objects go to text with ToText and back with Parse; Copy and Equals are built on that round
 * trip, and Load and Save tie it to files, writing a default instance when a file is missing.
 * AddConverter changes both shared sets for all later calls, and since System.Text.Json locks
 * options once used, converters need registering before the first serialization.
 */
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using System.Text.Unicode;

namespace CsBase;

public static class JsonHelp
{
    static readonly JsonSerializerOptions OptToStr;
    static readonly JsonSerializerOptions OptToObj;
    static JsonHelp()
    {
        OptToStr = new JsonSerializerOptions
        {
            IgnoreReadOnlyProperties = true,
            WriteIndented = true,
            Encoder = JavaScriptEncoder.Create(UnicodeRanges.All)
        };
        OptToObj = new JsonSerializerOptions
        {
            IgnoreReadOnlyProperties = true,
            WriteIndented = true,
            Encoder = JavaScriptEncoder.Create(UnicodeRanges.All)
        };
    }

    /// <summary>
    /// Returns true only when the file exists. When it is missing, either the parent directory is
    /// created and false tells the caller to write defaults, or FileNotFoundException is thrown if
    /// create is false.
    /// </summary>
    static bool PrepareFile(string file, bool create = true)
    {
        if (!File.Exists(file))
        {
            if (create)
            {
                file.CreateFatherDirectory();
            }
            else
            {
                throw new FileNotFoundException("没有发现Json文件");
            }
            return false;
        }
        return true;
    }

    public static void AddConverter(this JsonConverter converter)
    {
        OptToStr.Converters.Add(converter);
        OptToObj.Converters.Add(converter);
    }

    /// <summary>
    /// Deep copy by serializing with the runtime type and parsing back; anything the options skip,
    /// such as read-only properties, is lost. A null result throws InvalidCastException.
    /// </summary>
    public static object Copy(this object obj, JsonSerializerOptions? options = null)
    {
        var op = options ?? OptToStr;
        // The same option set serves both directions here, so a custom options object must handle
        // reading and writing.
        return obj.GetType().Parse(obj.ToText(op), op) ?? throw new InvalidCastException($"{obj}");
    }

    public static T Copy<T>(this T obj, JsonSerializerOptions? options = null)
    {
        var op = options ?? OptToStr;
        var ret = Parse<T>(obj.ToText(op), op);
        return ret ?? throw new InvalidCastException($"{obj}");
    }

    /// <summary>
    /// Serializes by runtime type, so a derived object's own properties are written even when
    /// passed as a base type.
    /// </summary>
    public static string ToText(this object obj, JsonSerializerOptions? options = null)
        => JsonSerializer.Serialize(obj, obj.GetType(), options ?? OptToStr);

    public static object Parse(this Type type, string txt, JsonSerializerOptions? options = null)
        => JsonSerializer.Deserialize(txt, type, options ?? OptToObj);

    public static T Parse<T>(this string txt, JsonSerializerOptions? options = null)
        => JsonSerializer.Deserialize<T>(txt, options ?? OptToObj);

    /// <summary>
    /// Returns obj to let Load hand back the instance it just wrote; null options fall back to the
    /// write set inside ToText.
    /// </summary>
    public static object Save(object obj, string file, JsonSerializerOptions? options = null)
    {
        file.CreateFatherDirectory();
        File.WriteAllText(file, obj.ToText(options));
        return obj;
    }

    public static object? Load(this Type type, string file, bool create = true,
        JsonSerializerOptions? options = null)
    {
        var op = options ?? OptToObj;
        if (!PrepareFile(file, create))
        {
            // Needs a parameterless constructor; the fresh instance is saved so the file exists on
            // the next Load.
            var obj = Activator.CreateInstance(type);
            if (obj is null)
            {
                return null;
            }

            return Save(obj, file, op);
        }

        return Parse(type, File.ReadAllText(file), op);
    }

    public static T? Load<T>(string file, bool create = true, JsonSerializerOptions? options = null)
    {
        var op = options ?? OptToObj;
        if (!PrepareFile(file, create))
        {

            var obj = Activator.CreateInstance<T>();
            return obj is null ? default : (T)Save(obj, file, op);
        }

        return Parse<T>(File.ReadAllText(file), op);
    }

    // 对象深拷贝方法
    public static T? Copy<T>(this T? v)
    {
        // Null passes straight through; any other value round-trips through the default option
        // sets.
        return v is null ? v : Parse<T>(v.ToText());
    }

    public static bool Equals<T>(this T a, T b)
    {
        // Equal when the serialized texts match, so objects of different types with the same
        // serialized properties compare equal.
        return a.ToText().Equals(b.ToText());
    }

    public static object Parse(this Type type, JsonNode jso)
        => type.Parse(jso.ToString());

    public static T Parse<T>(this JsonNode jso)
        => Parse<T>(jso.ToString());

    /// <summary>
    /// A JsonNode is cast directly, anything else is serialized and reparsed; the result is null
    /// when the JSON is not an object, such as an array or number.
    /// </summary>
    public static JsonObject? AsJsonObject(this object obj)
        => (obj is JsonNode ? obj : AsJsonNode(obj)) as JsonObject;

    public static JsonNode? AsJsonNode(this object obj)
        => JsonNode.Parse(ToText(obj));

    public static JsonObject? AsJsonObject(this byte[] bytes) 
        => AsJsonNode(bytes) as JsonObject;

    /// <summary>
    /// The bytes are decoded as UTF-8 before parsing.
    /// </summary>
    public static JsonNode? AsJsonNode(this byte[] bytes) 
        => JsonNode.Parse(System.Text.Encoding.UTF8.GetString(bytes));
}
