/*
 * Describes a device by class, type, ID and media type, with equality, hashing and Parse all based
 * on the comma-joined "ClassName,TypeName,ID" text; Devices holds a set of them and reports the
 * USB count and any overlap with another set.
 */
namespace CsBase
{
  public class Device : IEquatable<Device>
  {
    public string ClassName { get; set; } = string.Empty;
    public string TypeName  { get; set; } = string.Empty;
    public string ID        { get; set; } = string.Empty;
    public string MediaType { get; set; } = string.Empty;
    //determin USB
    public bool IsUsb       { get => TypeName == "USB"; }
    //disk media is fixed or external
    public bool IsFixed     { get => MediaType == "Fixed hard disk media"; } 
    public bool IsExternal  { get => MediaType == "External hard disk media"; } 
    /// <summary>
    /// MediaType is left out of this text, so it plays no part in equality, hashing or a Parse
    /// round trip.
    /// </summary>
    public override string ToString ()
    {
      return $"{this.ClassName},{this.TypeName},{this.ID}";
    }
    public static Device Parse (string v)
    {
      var ws  = v.Split(',');
      // Expects at least three comma fields; MediaType stays empty.
      return new Device { ClassName  = ws[0], TypeName = ws[1], ID = ws[2] };
    }
    public override int GetHashCode ()
    {
      return ToString().GetHashCode();
    }

    public override bool Equals(object? obj)
    {
      return ToString().Equals(obj!.ToString());
    }

    public bool Equals(Device? other)
    {
      return ToString().Equals(other!.ToString());
    }
  }
  //当前电脑的盘符
  public class Devices
  {
    // 用于比较时值相等
    public Device[] Items     { get; set; } = Array.Empty<Device>();
    //获得USB盘的数量
    public int      NUsbDisk  { get => Items.Where (v => v.IsUsb).Count (); }
    //比较是否有相同的USB(为一台)
    public bool     Match (Devices devices)
    { 
      // Intersect uses the string-based Equals and GetHashCode, so a match means at least one
      // device with the same class, type and ID.
      return Items.Intersect (devices.Items).Any ();
    }
  }
}
