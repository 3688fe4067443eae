/*
 * Converts WinForms and System.Drawing value types to and from JSON with System.Text.Json, by
 * hand. ConverterRW pairs a Write and a Read extension for each type. Write emits an optional
 * property name and then the value. Read takes a reader positioned on the value's first token,
 * usually StartObject, and consumes tokens up to the matching EndObject. Font composes the
 * FontStyle and GraphicsUnit pairs, and IFormatProvider is written through the WeakObject pair.
 * The JsonConverter subclasses at the end plug these pairs into JsonSerializerOptions; the Padding
 * converter does its own parsing.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Unicode;
using System.Windows.Forms;
using CsBase;

namespace CsForm;

/// <summary>
/// 内建json序列化负辅助，无需成员及构造函数声明顺序
/// </summary>
/// <remarks>
/// 旨在由CsForm的内部类实现String=&gt;Object的解析并进行初始化，二次序列化与内部类的区别：
/// <list type="bullet">
/// <item>内部类的类型会使用特殊结构，例如 { IntArray: [1,2,3] }，再次进行这个操作的时候只会返回原数据</item>
/// <item>例如再次对Point结构进行序列化，内部类会返回{&quot;IntArray&quot;: [730,52]}，而这个类会返回{X:730,Y:52}</item>
/// <item>后者也能读取前者的产物，但前者无法读取后者的产物。前者产物比后者短</item>
/// </list>
/// </remarks>
internal static class ConverterRW
{
    #region TimeSpan
    /// <summary>
    /// Writes the TimeSpan's default text, e.g. 1 day 2 h 3 min becomes "1.02:03:00", which
    /// TimeSpan.Parse in Read accepts back.
    /// </summary>
    public static void Write(this TimeSpan timeSpan, Utf8JsonWriter writer, string? propertyName = null)
    {
        writer.SetProperty(propertyName);
        writer.WriteStringValue(timeSpan.ToString());
    }
    /// <summary>
    /// A null string token becomes "", which TimeSpan.Parse rejects with a FormatException. As in
    /// every Read here, the receiver is never examined and only selects the overload.
    /// </summary>
    public static TimeSpan Read(this TimeSpan _timeSpan, ref Utf8JsonReader reader) => TimeSpan.Parse(reader.GetString()??"");
    #endregion
    #region Point
    /// <summary>
    /// Produces {"X":730,"Y":52}, matched by name in Read, so key order does not matter.
    /// </summary>
    public static void Write(this Point point, Utf8JsonWriter writer, string? propertyName = null)
    {
        writer.SetProperty(propertyName);
        writer.WriteStartObject();
        writer.WriteNumber(nameof(point.X), point.X);
        writer.WriteNumber(nameof(point.Y), point.Y);
        writer.WriteEndObject();
    }

    /// <summary>
    /// Each loop step lands on a property name, and the inner Read moves onto its number. A missing
    /// coordinate stays 0.
    /// </summary>
    public static Point Read(this Point _point, ref Utf8JsonReader reader)
    {
        var p = new Point();
        while (reader.Read())
        {
            // Breaking on EndObject leaves the reader on the object's last token, where a
            // JsonConverter.Read must finish.
            if (reader.TokenType == JsonTokenType.EndObject) break;
            if (reader.GetString() == nameof(_point.X))
            {
                reader.Read();
                p.X = reader.GetInt32();
            }
            else if (reader.GetString() == nameof(_point.Y))
            {
                reader.Read();
                p.Y = reader.GetInt32();
            }
        }
        return p;
    }
    #endregion
    #region Color
    public static void Write(this Color color, Utf8JsonWriter writer, string? propertyName = null)
    {
        writer.SetProperty(propertyName);
        writer.WriteStartObject();
        writer.WriteString(nameof(color.Name), color.Name);
        // ToArgb packs alpha, red, green and blue into one int, e.g. opaque red is -65536.
        writer.WriteNumber("ARGB", color.ToArgb());
        writer.WriteEndObject();
    }

    /// <summary>
    /// Name is read and thrown away, and only ARGB builds the result. A named colour therefore
    /// returns unnamed, and it does not compare Equal to e.g. Color.Red despite the same ARGB.
    /// </summary>
    public static Color Read(this Color _color, ref Utf8JsonReader reader)
    {
        int argb = 0;
        while (reader.Read())
        {
            if (reader.TokenType is JsonTokenType.EndObject) break;
            if (reader.GetString() == nameof(_color.Name))
            {
                reader.Read();
                _ = reader.GetString();
            }
            else if (reader.GetString() == "ARGB")
            {
                reader.Read();
                argb = reader.GetInt32();
            }
        }
        // A missing ARGB and an ARGB of 0 (fully transparent black) both give Color.Empty.
        if (argb != 0) return Color.FromArgb(argb);
        return Color.Empty;
    }
    #endregion
    #region FontStyle
    public static void Write(this FontStyle style, Utf8JsonWriter writer, string? propertyName = null)
    {
        writer.SetProperty(propertyName);
        // Flags are stored as their int, so Bold|Italic is written as 3.
        writer.WriteNumberValue((int)style);
    }

    /// <summary>
    /// The reader must already sit on the number token; Font's Read advances onto it before calling
    /// this.
    /// </summary>
    public static FontStyle Read(this FontStyle _style, ref Utf8JsonReader reader) => (FontStyle)reader.GetInt32();
    #endregion
    #region GraphicsUnit
    public static void Write(this GraphicsUnit unit, Utf8JsonWriter writer, string? propertyName = null)
    {
        writer.SetProperty(propertyName);
        writer.WriteNumberValue((int)unit);
    }

    public static GraphicsUnit Read(this GraphicsUnit _unit, ref Utf8JsonReader reader) => (GraphicsUnit)reader.GetInt32();
    #endregion
    #region Font
    /// <summary>
    /// Style and Unit are nested through their own writers, e.g.
    /// {"Name":"Arial","Size":9,"Style":1,"Unit":3}.
    /// </summary>
    public static void Write(this Font font, Utf8JsonWriter writer, string? propertyName = null)
    {
        writer.SetProperty(propertyName);
        writer.WriteStartObject();
        writer.WriteString(nameof(font.Name), font.Name);
        writer.WriteNumber(nameof(font.Size), font.Size);
        font.Style.Write(writer, nameof(font.Style));
        font.Unit.Write(writer, nameof(font.Unit));
        writer.WriteEndObject();
    }

    /// <summary>
    /// Absent keys fall back to Regular, Point and size 0. The Font constructor rejects a size of 0
    /// with an ArgumentException, so Size must be present and positive.
    /// </summary>
    public static Font Read(this Font _font, ref Utf8JsonReader reader)
    {
        string? name = null;
        float size = 0;
        FontStyle style = FontStyle.Regular;
        GraphicsUnit unit = GraphicsUnit.Point;
        while (reader.Read())
        {
            if (reader.TokenType == JsonTokenType.EndObject) break;
            if (reader.GetString() == nameof(_font.Name))
            {
                reader.Read();
                name = reader.GetString();
            }
            else if (reader.GetString() == nameof(_font.Size))
            {
                reader.Read();
                size = reader.GetSingle();
            }
            else if (reader.GetString() == nameof(_font.Style))
            {
                reader.Read();
                // The local is only used to reach the FontStyle overload, which reads the number
                // the reader now sits on.
                style = style.Read(ref reader);
            }
            else if (reader.GetString() == nameof(_font.Unit))
            {
                reader.Read();
                unit = unit.Read(ref reader);
            }
        }
        // A missing Name is passed to Font as an empty string.
        return new Font(name ?? "", size, style, unit);
    }
    #endregion
    #region WeakObject
    public static void Write(this WeakObject weak, Utf8JsonWriter writer, string? propertyName = null)
    {
        writer.SetProperty(propertyName);
        writer.WriteStartObject();
        // The enum is written by member name, not by number, so Read parses it by name.
        writer.WriteString(nameof(weak.WeakType), weak.WeakType.ToString());
        writer.WriteString(nameof(weak.AssemblyQualifiedName), weak.AssemblyQualifiedName);
        writer.WriteString(nameof(weak.ValueText), weak.ValueText);
        writer.WriteEndObject();
    }

    public static WeakObject Read(this WeakObject _weak, ref Utf8JsonReader reader)
    {
        WeakObject woj = new WeakObject();
        while (reader.Read())
        {
            if (reader.TokenType == JsonTokenType.EndObject) break;
            if (reader.GetString() == nameof(_weak.WeakType))
            {
                reader.Read();
                // Enum.Parse is case-sensitive here. An empty or unknown name throws
                // ArgumentException.
                woj.WeakType = (WeakTypeEnum)Enum.Parse(typeof(WeakTypeEnum), reader.GetString()??"");
            }
            else if (reader.GetString() == nameof(_weak.AssemblyQualifiedName))
            {
                reader.Read();
                woj.AssemblyQualifiedName = reader.GetString();
            }
            else if (reader.GetString() == nameof(_weak.ValueText))
            {
                reader.Read();
                // A null ValueText token is stored as "".
                woj.ValueText = reader.GetString()??"";
            }
        }
        return woj;
    }
    #endregion
    #region FormatProvider
    /// <summary>
    /// Records the provider's runtime type name and, for a CultureInfo, its culture name such as
    /// "zh-CN"; other providers keep ValueText's default. The output has the WeakObject shape, so
    /// the WeakObject Read parses it.
    /// </summary>
    public static void Write(this IFormatProvider formatProvider, Utf8JsonWriter writer, string? propertyName = null)
    {
        var weak = new WeakObject
        {
            AssemblyQualifiedName = formatProvider.GetType().AssemblyQualifiedName,
            WeakType = WeakTypeEnum.InterfaceImpl
        };
        if (formatProvider is System.Globalization.CultureInfo ci) weak.ValueText = ci.Name;
        weak.Write(writer, propertyName);
    }
    #endregion
    /// <summary>
    /// 用来给字符转义的喵
    /// </summary>
    public static JavaScriptEncoder Encoder = JavaScriptEncoder.Create(UnicodeRanges.All);

    /// <summary>
    /// 设置属性名喵
    /// </summary>
    /// <param name="writer"></param>
    /// <param name="propertyName"></param>
    public static void SetProperty(this Utf8JsonWriter writer, string? propertyName)
    {
        // Null means the caller already owns the name, e.g. a JsonConverter.Write for a property
        // whose name the serializer has written. Nested values pass their own name.
        if (propertyName != null) writer.WritePropertyName(propertyName);
    }
}
#region Converters
public class JsonPaddingConverter : JsonConverter<Padding>
{
    public override Padding Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
        Padding p = default;
        while (reader.Read())
        {
            if (reader.TokenType == JsonTokenType.EndObject) break;
            // Order matters: setting All overwrites every side. The sides that follow in written
            // order then replace it one by one, so All must come before the four sides.
            if (reader.GetString() == nameof(p.All))
            {
                reader.Read();
                p.All = reader.GetInt32();
            }
            else if (reader.GetString() == nameof(p.Top))
            {
                reader.Read();
                p.Top = reader.GetInt32();
            }
            else if (reader.GetString() == nameof(p.Bottom))
            {
                reader.Read();
                p.Bottom = reader.GetInt32();
            }
            else if (reader.GetString() == nameof(p.Left))
            {
                reader.Read();
                p.Left = reader.GetInt32();
            }
            else if (reader.GetString() == nameof(p.Right))
            {
                reader.Read();
                p.Right = reader.GetInt32();
            }
        }
        return p;
    }

    public override void Write(Utf8JsonWriter writer, Padding padding, JsonSerializerOptions options)
    {
        writer.WriteStartObject();
        // All is -1 when the sides differ. For example, new Padding(1,2,3,4) is written as All -1,
        // Top 2, Bottom 4, Left 1, Right 3, and reading restores it through the sides.
        writer.WriteNumber(nameof(padding.All), padding.All);
        writer.WriteNumber(nameof(padding.Top), padding.Top);
        writer.WriteNumber(nameof(padding.Bottom), padding.Bottom);
        writer.WriteNumber(nameof(padding.Left), padding.Left);
        writer.WriteNumber(nameof(padding.Right), padding.Right);
        writer.WriteEndObject();
    }
}

public class JsonTimeSpanConverter : JsonConverter<TimeSpan>
{
    /// <summary>
    /// Passes a default instance only to select the ConverterRW overload, and no property name,
    /// because the serializer has already written it.
    /// </summary>
    public override TimeSpan Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options) => ConverterRW.Read(default(TimeSpan), ref reader);

    public override void Write(Utf8JsonWriter writer, [DisallowNull] TimeSpan value, JsonSerializerOptions options) => ConverterRW.Write(value, writer);
}

public class JsonColorConverter : JsonConverter<Color>
{
    public override Color Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options) => ConverterRW.Read(default(Color), ref reader);

    public override void Write(Utf8JsonWriter writer, [DisallowNull] Color value, JsonSerializerOptions options) => ConverterRW.Write(value, writer);
}

public class JsonPointonverter : JsonConverter<Point>
{
    public override Point Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options) => ConverterRW.Read(default(Point), ref reader);

    public override void Write(Utf8JsonWriter writer, [DisallowNull] Point value, JsonSerializerOptions options) => ConverterRW.Write(value, writer);
}

public class JsonFontStyleConverter : JsonConverter<FontStyle>
{
    public override FontStyle Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options) => ConverterRW.Read(default(FontStyle), ref reader);

    public override void Write(Utf8JsonWriter writer, [DisallowNull] FontStyle value, JsonSerializerOptions options) => ConverterRW.Write(value, writer);
}

public class JsonGraphicsUnitConverter : JsonConverter<GraphicsUnit>
{
    public override GraphicsUnit Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options) => ConverterRW.Read(default(GraphicsUnit), ref reader);

    public override void Write(Utf8JsonWriter writer, [DisallowNull] GraphicsUnit value, JsonSerializerOptions options) => ConverterRW.Write(value, writer);
}

public class JsonFontConverter : JsonConverter<Font>
{
    /// <summary>
    /// default(Font)! is null, which is harmless because Read only uses nameof on its receiver.
    /// </summary>
    public override Font Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options) => ConverterRW.Read(default(Font)!, ref reader);

    public override void Write(Utf8JsonWriter writer, Font value, JsonSerializerOptions options) => ConverterRW.Write(value, writer);
}
#endregion
