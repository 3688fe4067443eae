/*
 * Tests JsonHelp's file load and save, its text conversions, deep copy and equality, using a
 * converter the caller registers for a custom struct. The converter is added from a module
 * initializer, so it is in place before any test makes a JSON call.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using CsBase;
using Xunit;

public struct Celsius
{
    public int Degrees;
}

/// <summary>Writes a Celsius as "21C".</summary>
public class CelsiusConverter : JsonConverter<Celsius>
{
    public override Celsius Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options) =>
        new Celsius { Degrees = int.Parse(reader.GetString()!.TrimEnd('C')) };
    public override void Write(Utf8JsonWriter writer, Celsius value, JsonSerializerOptions options) => writer.WriteStringValue(value.Degrees + "C");
}

/// <summary>The caller's start: its converter goes in before any JSON call.</summary>
static class Caller
{
    /// <summary>
    /// The runtime calls this when the test assembly loads, ahead of every test.
    /// </summary>
    [System.Runtime.CompilerServices.ModuleInitializer]
    internal static void Start() => new CelsiusConverter().AddConverter();
}

public class Config
{
    public string Name { get; set; } = "default";
    public int Count { get; set; }
    public Celsius Heat { get; set; }
    public string[] Tags { get; set; } = Array.Empty<string>();
    /// <summary>
    /// Read-only and computed from Name; the test expects it to stay out of the saved file.
    /// </summary>
    public string Upper => Name.ToUpper();
}

public class JsonTest
{
    [Fact]
    public void LoadCreatesAMissingFileAndReadsBackTheSavedChange()
    {
        var file = Path.Combine(Temp.NewFolder(), "sub", "config.json");
        // Loading a missing file in a missing sub folder gives a default Config and writes it out.
        var config = JsonHelp.Load<Config>(file)!;
        Assert.Equal("default", config.Name);
        Assert.True(File.Exists(file));
        config.Name = "changed";
        config.Heat = new Celsius { Degrees = 21 };
        JsonHelp.Save(config, file);
        // The saved Celsius goes through CelsiusConverter, so it appears as the string 21C.
        Assert.Contains("\"21C\"", File.ReadAllText(file));
        Assert.DoesNotContain("Upper", File.ReadAllText(file));
        // The Type-based Load returns object, so the result is cast back.
        var back = (Config)typeof(Config).Load(file)!;
        Assert.Equal(("changed", 21), (back.Name, back.Heat.Degrees));
        // With create set to false, a missing file throws FileNotFoundException.
        Assert.Throws<FileNotFoundException>(() => JsonHelp.Load<Config>(file + ".missing", create: false));
    }

    [Fact]
    public void TextParseCopyAndEqualsGoThroughJson()
    {
        var config = new Config { Name = "名前", Count = 3, Tags = new[] { "a" } };
        var text = config.ToText();
        // ToText leaves non-ASCII characters unescaped.
        Assert.Contains("名前", text);
        Assert.Equal(3, text.Parse<Config>().Count);
        var copy = config.Copy<Config>();
        Assert.NotSame(config, copy);
        // Copy goes through JSON, so even the Tags array is a new instance.
        Assert.NotSame(config.Tags, copy!.Tags);
        Assert.True(JsonHelp.Equals(config, copy));
        copy.Count = 4;
        Assert.False(JsonHelp.Equals(config, copy));
        var node = config.AsJsonObject()!;
        Assert.Equal(3, (int)node["Count"]!);
        // AsJsonObject on a JsonObject gives back the same node.
        Assert.Same(node, node.AsJsonObject());
        Assert.Equal(3, node.Parse<Config>().Count);
        Assert.Equal("a", System.Text.Encoding.UTF8.GetBytes("[\"a\"]").AsJsonNode()![0]!.GetValue<string>());
    }
}
