/*
 * Checks that ManagementEx, when WMI_DATA names a folder, takes WMI class rows from JSON files in
 * it named after each class, and finds a path's disk serial by following logical disk to partition
 * to drive. Write stores each row as a property bag. Decoy rows (drive Q:, partition #0,
 * PHYSICALDRIVE0) make sure only the chain through the folder's own drive letter gives the
 * expected serial.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using CsShare;
using Xunit;

public class ManagementTest
{
    /// <summary>
    /// Partition #1 and PHYSICALDRIVE1 form the one chain that leads to the serial; the decoys are
    /// made from them with Replace.
    /// </summary>
    const string Partition = @"\\HOST\root\cimv2:Win32_DiskPartition.DeviceID=""Disk #1, Partition #0""";
    const string Drive = @"\\HOST\root\cimv2:Win32_DiskDrive.DeviceID=""\\.\PHYSICALDRIVE1""";

    static void Write(string folder, string name, params Dictionary<string, string>[] instances) =>
        File.WriteAllText(Path.Combine(folder, name + ".json"), JsonSerializer.Serialize(instances));

    [Fact]
    public void GetSerialNumberFollowsTheDiskLinksToTheDrivesSerial()
    {
        var folder = Temp.NewFolder();
        // The chain starts at the drive of the temporary folder, so the test works with whatever
        // letter that folder is on.
        var disk = ManagementEx.GetDriveOfPath(folder)!.Name;
        Write(folder, "Win32_LogicalDiskToPartition",
            new() { ["Antecedent"] = Partition.Replace("#1", "#0"), ["Dependent"] = @"\\HOST\root\cimv2:Win32_LogicalDisk.DeviceID=""Q:""" },
            new() { ["Antecedent"] = Partition, ["Dependent"] = $@"\\HOST\root\cimv2:Win32_LogicalDisk.DeviceID=""{disk}""" });
        Write(folder, "Win32_DiskDriveToDiskPartition",
            new() { ["Antecedent"] = Drive.Replace("DRIVE1", "DRIVE0"), ["Dependent"] = Partition.Replace("#1", "#0") },
            new() { ["Antecedent"] = Drive, ["Dependent"] = Partition });
        Write(folder, "Win32_DiskDrive",
            new() { ["DeviceID"] = @"\\.\PHYSICALDRIVE0", ["SerialNumber"] = "OTHER" },
            new() { ["DeviceID"] = @"\\.\PHYSICALDRIVE1", ["SerialNumber"] = " S3Z9NX0 " },
            new() { ["DeviceID"] = @"\\.\PHYSICALDRIVE2" });
        Environment.SetEnvironmentVariable("WMI_DATA", folder);
        try
        {
            // Only two of the three rows come back as DiskDrive values, so the row lacking
            // SerialNumber is not counted.
            Assert.Equal(2, ManagementEx.GetValues<DiskDrive>().Count);
            // The padded serial comes back trimmed.
            Assert.Equal("S3Z9NX0", ManagementEx.GetSerialNumber(folder));
            Assert.Equal("", ManagementEx.GetSerialNumber(Path.Combine(folder, "missing")));
            // Pointing the one drive link at partition #0 breaks the chain, so no serial is found.
            Write(folder, "Win32_DiskDriveToDiskPartition", new Dictionary<string, string> { ["Antecedent"] = Drive, ["Dependent"] = Partition.Replace("#1", "#0") });
            Assert.Equal("", ManagementEx.GetSerialNumber(folder));
            Environment.SetEnvironmentVariable("WMI_DATA", null);
            Assert.Equal("", ManagementEx.GetSerialNumber(folder));
        }
        finally
        {
            // Cleared again here so that a failed assert does not leave the variable set for the
            // tests that follow.
            Environment.SetEnvironmentVariable("WMI_DATA", null);
        }
    }
}
