/*
 * Finds the serial number of the physical disk holding a path by walking WMI data: the path's
 * drive, then the Win32_LogicalDiskToPartition link to a partition, then the
 * Win32_DiskDriveToDiskPartition link to a disk drive, then that drive's Win32_DiskDrive record.
 * Each record type fills itself from a ManagementBaseObject through SetBy, and GetValues keeps
 * only records whose Valid is true.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Management;
namespace CsShare;
//硬盘信息
public class DiskDrive:ISetBy<DiskDrive>
{
    public string SerialNumber = "";
    public string DeviceID = "";
    public string DriveID { get => DeviceID; }
    public bool Valid { get => !string.IsNullOrEmpty(SerialNumber) && !string.IsNullOrEmpty(DeviceID); }

    public DiskDrive SetBy(object raw)
    { 
        if (raw is ManagementBaseObject mbo)
        { 
            // Backslashes are removed so DeviceID can prefix-match the IDs GetID extracts, which
            // drop them too.
            SerialNumber = mbo.FromMbo("SerialNumber").Replace(@"\","");
            DeviceID = mbo.FromMbo("DeviceID").Replace(@"\", "");
        }
        return this;
    }
    ISetBy ISetBy.SetBy(object raw) => SetBy(raw);
    public override string ToString()
    {
        return $"{SerialNumber},{DeviceID}";
    }
}
//分区信息
public class LogicalDiskToPartition : ISetBy<LogicalDiskToPartition>
{
    public string Dependent = "";
    public string Antecedent = "";

    public string DiskID = "";
    public string PartitionID = "";
    public bool Valid { get => !string.IsNullOrEmpty(DiskID) && !string.IsNullOrEmpty(PartitionID); }
    
    public LogicalDiskToPartition SetBy(object raw)
    {
        if (raw is ManagementBaseObject mbo)
        {
            Dependent = mbo.FromMbo("Dependent");
            Antecedent = mbo.FromMbo("Antecedent");
            // In this association Dependent names the logical disk and Antecedent the partition.
            DiskID = Dependent.GetID();
            PartitionID = Antecedent.GetID();  
        } 
        return this;
    }
    ISetBy ISetBy.SetBy(object raw) => SetBy(raw);
    public override string ToString()
    {
        return $"{PartitionID},{DiskID}";
    }
}
//硬盘驱动器
public class DiskDriveToDiskPartition : ISetBy<DiskDriveToDiskPartition>
{
    public string Dependent = "";
    public string Antecedent = "";

    public string DriveID = "";
    public string PartitionID = "";
    public bool Valid { get => !string.IsNullOrEmpty(DriveID) && !string.IsNullOrEmpty(PartitionID); }
    
    public DiskDriveToDiskPartition SetBy(object raw)
    {
        if (raw is ManagementBaseObject mbo)
        {
            Dependent = mbo.FromMbo("Dependent");
            Antecedent = mbo.FromMbo("Antecedent");
            // Here the roles are reversed: Antecedent names the drive and Dependent the partition.
            PartitionID = Dependent.GetID();
            DriveID = Antecedent.GetID(); 
        }
        return this;
    }
    ISetBy ISetBy.SetBy(object raw) => SetBy(raw);
    public override string ToString()
    {
        return $"{DriveID},{PartitionID}";
    }
}

public static class ManagementEx
{
    //Win32_LogicalDiskToPartition
    //Win32_DiskDrive
    //Win32_DiskDriveToDiskPartition
    public static void GenerateQRByQrCodeNet()
    {

    }
    /// <summary>
    /// Returns an empty string for a path that doesn't exist, matches no drive root, or breaks the
    /// chain at any link; matching is by prefix and the first match wins.
    /// </summary>
    public static string GetSerialNumber(string path)
    {
        if (!File.Exists(path) && !Directory.Exists(path))
        {
            return "";
        }
        var diskInfo = GetDriveOfPath(path);
        if (diskInfo == null)
        {
            return "";
        }
        var diskPart = GetValues<LogicalDiskToPartition>()
            .FirstOrDefault(v => diskInfo.Name.StartsWith(v.DiskID));
       
        if (diskPart == null)
        {
            return "";
        }
        var drivePart = GetValues<DiskDriveToDiskPartition>()
            .FirstOrDefault(v => diskPart.PartitionID.StartsWith(v.PartitionID));
        if (drivePart == null)
        {
            return "";
        }
        var r=GetValues<DiskDrive>()
            .FirstOrDefault(v =>drivePart.DriveID.StartsWith(v.DriveID)); 
        if (r!=null)
        {
            return r.SerialNumber;
        }
        return "";
    }
    public static void Test()
    {
        GetSerialNumber("");
    }
    /// <summary>
    /// Matches on the drive's root name, so a relative path, or one written in a different letter
    /// case than the root, matches no drive.
    /// </summary>
    public static System.IO.DriveInfo? GetDriveOfPath(string path)
    {
        return System.IO.DriveInfo.GetDrives()
            .FirstOrDefault(item => path.StartsWith(item.Name));

    }
    public static List<ManagementBaseObject> GetMBOs<T>()
    {
        return GetMBOs(typeof(T));
    }
    public static List<ManagementBaseObject> GetMBOs(this Type type)
    {
        List<ManagementBaseObject> res = new();
        // The WMI class name is Win32_ followed by the C# type name, so each record type must be
        // named after its class.
        var val = new ManagementClass($"Win32_{type.Name}")
            .GetInstances();
        if (val == null)
        { 
            return res;
        }
        foreach (var item in val)
        {
            res.Add(item);
        }
        return res;
    }
    /// <summary>
    /// A missing or null property reads as an empty string; values are trimmed.
    /// </summary>
    public static string FromMbo(this ManagementBaseObject mbo, string name)
    {
        return (mbo[name]?.ToString() ?? "").Trim();
    }
    /// <summary>
    /// Returns the text between the first two double quotes with backslashes removed, e.g.
    /// Kind.Key="D:" gives D:; with no quote it returns an empty string.
    /// </summary>
    internal static string GetID(this string raw)
    { 
        var array=raw.Split('"');
        if (array.Length <= 1)
        {
            return "";
        }
        return array[1].Replace("\\", "");
    }
    /// <summary>
    /// Each call queries WMI afresh and builds new records.
    /// </summary>
    public static List<T> GetValues<T>() where T : ISetBy<T>, new()
            => GetMBOs<T>().Select(
                raw => new T().SetBy(raw)).Where(v => v.Valid).ToList();
 



}
