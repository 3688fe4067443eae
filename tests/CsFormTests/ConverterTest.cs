/*
 * Tests the CsForm JSON converters for Windows Forms and drawing types by round-tripping values
 * through one set of options. It also tests the JsonRW readers and writers for weak objects,
 * format providers and paddings, using a raw Utf8JsonWriter and Utf8JsonReader. The Through helper
 * writes one property inside an object, then moves the reader onto that property's value before
 * calling the read.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text.Json;
using System.Windows.Forms;
using CsBase;
using CsForm;
using Xunit;

public class ConverterTest
{
    /// <summary>
    /// These options are local, so the tests do not depend on converters registered for the shared
    /// options.
    /// </summary>
    static readonly JsonSerializerOptions Options = new()
    {
        Converters = { new JsonPaddingConverter(), new JsonTimeSpanConverter(), new JsonColorConverter(), new JsonPointonverter(),
                       new JsonFontStyleConverter(), new JsonGraphicsUnitConverter(), new JsonFontConverter() }
    };

    /// <summary>
    /// Serializes and deserializes with the same options, so each converter must read back its own
    /// output.
    /// </summary>
    static T RoundTrip<T>(T value) => JsonSerializer.Deserialize<T>(JsonSerializer.Serialize(value, Options), Options)!;

    [Fact]
    public void EachConverterWritesAndReadsBackItsValue()
    {
        Assert.Equal(new Padding(1, 2, 3, 4), RoundTrip(new Padding(1, 2, 3, 4)));
        Assert.Equal(new Padding(5), RoundTrip(new Padding(5)));
        // A TimeSpan is written as a string in days.hours:minutes:seconds form.
        Assert.Equal("\"2.03:04:05\"", JsonSerializer.Serialize(new TimeSpan(2, 3, 4, 5), Options));
        Assert.Equal(new TimeSpan(2, 3, 4, 5), RoundTrip(new TimeSpan(2, 3, 4, 5)));
        // Colors are compared by ARGB, since Color equality also checks whether a color is named.
        Assert.Equal(Color.FromArgb(40, 10, 20, 30).ToArgb(), RoundTrip(Color.FromArgb(40, 10, 20, 30)).ToArgb());
        // Color.Empty must come back as Empty, not as transparent black.
        Assert.Equal(Color.Empty, RoundTrip(Color.Empty));
        Assert.Equal(new Point(730, 52), RoundTrip(new Point(730, 52)));
        Assert.Equal(FontStyle.Bold | FontStyle.Italic, RoundTrip(FontStyle.Bold | FontStyle.Italic));
        Assert.Equal(GraphicsUnit.Pixel, RoundTrip(GraphicsUnit.Pixel));
        // A font must survive with its family, its fractional size, its style and its unit.
        var font = RoundTrip(new Font(FontFamily.GenericSansSerif, 12.5f, FontStyle.Underline, GraphicsUnit.Pixel));
        Assert.Equal((FontFamily.GenericSansSerif.Name, 12.5f, FontStyle.Underline, GraphicsUnit.Pixel), (font.Name, font.Size, font.Style, font.Unit));
    }

    /// <summary>Writes one property with the writer, then reads its value back with the reader.</summary>
    delegate T Reading<T>(ref Utf8JsonReader reader);

    /// <summary>
    /// Reading is a delegate because a Func cannot take the reader by ref.
    /// </summary>
    static T Through<T>(Action<Utf8JsonWriter> write, Reading<T> read)
    {
        var stream = new MemoryStream();
        using (var writer = new Utf8JsonWriter(stream))
        {
            writer.WriteStartObject();
            write(writer);
            writer.WriteEndObject();
        }
        // Disposing the writer first flushes it, so the array holds the whole object.
        var reader = new Utf8JsonReader(stream.ToArray());
        // The three reads move past StartObject and the property name onto the value's first
        // token.
        reader.Read();
        reader.Read();
        reader.Read();
        return read(ref reader);
    }

    [Fact]
    public void ReadersAndWritersCarryWeakObjectsFormatProvidersAndPaddings()
    {
        // default(WeakObject) is only there to pick the Read overload by its type.
        var weak = Through(w => new WeakObject { ValueText = "v", AssemblyQualifiedName = "a" }.Write(w, "W"), (ref Utf8JsonReader r) => default(WeakObject)!.Read(ref r));
        // A value text with an assembly-qualified name reads back as InterfaceImpl.
        Assert.Equal((WeakTypeEnum.InterfaceImpl, "v", "a"), (weak.WeakType, weak.ValueText, weak.AssemblyQualifiedName));
        // A culture written as an IFormatProvider reads back as a weak object holding the
        // culture's name and its type's assembly-qualified name.
        var culture = Through(w => ((IFormatProvider)CultureInfo.GetCultureInfo("zh-CN")).Write(w, "P"), (ref Utf8JsonReader r) => default(WeakObject)!.Read(ref r));
        Assert.Equal((WeakTypeEnum.InterfaceImpl, "zh-CN", typeof(CultureInfo).AssemblyQualifiedName),
            (culture.WeakType, culture.ValueText, culture.AssemblyQualifiedName));
        Assert.Equal(new Padding(1, 2, 3, 4), Through(w => JsonRW.Write(new Padding(1, 2, 3, 4), w, "P"), (ref Utf8JsonReader r) => JsonRW.Read(default, ref r)));
        // An unknown WeakType name makes the read throw ArgumentException.
        Assert.Throws<ArgumentException>(() => Through(w => { w.WritePropertyName("W"); w.WriteStartObject(); w.WriteString("WeakType", "Nothing"); w.WriteEndObject(); },
            (ref Utf8JsonReader r) => default(WeakObject)!.Read(ref r)));
    }
}
