// Stand-in for WMI (System.Management): Linux has no WMI, and Mono's System.Management throws
// NotImplementedException. Only what CsShare/ExternalEx.cs calls is here. A class's instances come
// from <class>.json (for example Win32_DiskDrive.json: an array of property maps) in the folder
// named by the environment setting WMI_DATA; with WMI_DATA unset, or no such file, there are none.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace System.Management
{
    public class ManagementBaseObject
    {
        readonly Dictionary<string, object?> Properties;

        internal ManagementBaseObject(Dictionary<string, object?> properties) => Properties = properties;

        /// <summary>The property's value: a string, the JSON text of another value, or null.</summary>
        public object? this[string propertyName] => Properties.TryGetValue(propertyName, out var value) ? value : null;
    }

    public class ManagementObjectCollection : IEnumerable<ManagementBaseObject>
    {
        readonly List<ManagementBaseObject> Items;

        internal ManagementObjectCollection(List<ManagementBaseObject> items) => Items = items;

        public IEnumerator<ManagementBaseObject> GetEnumerator() => Items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class ManagementClass
    {
        readonly string ClassName;

        public ManagementClass(string path) => ClassName = path;

        public ManagementObjectCollection GetInstances()
        {
            var folder = Environment.GetEnvironmentVariable("WMI_DATA");
            var file = string.IsNullOrEmpty(folder) ? null : Path.Combine(folder, ClassName + ".json");
            if (file == null || !File.Exists(file))
            {
                return new ManagementObjectCollection(new List<ManagementBaseObject>());
            }
            using var json = JsonDocument.Parse(File.ReadAllText(file));
            return new ManagementObjectCollection(json.RootElement.EnumerateArray()
                .Select(item => new ManagementBaseObject(item.EnumerateObject().ToDictionary(p => p.Name, p => Value(p.Value))))
                .ToList());
        }

        static object? Value(JsonElement value) => value.ValueKind switch
        {
            JsonValueKind.String => value.GetString(),
            JsonValueKind.Null => null,
            _ => value.GetRawText(),
        };
    }
}
