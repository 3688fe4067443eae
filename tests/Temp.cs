using System;
using System.IO;

static class Temp
{
    /// <summary>A new empty folder under the system's temporary folder.</summary>
    public static string NewFolder() => Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
}
