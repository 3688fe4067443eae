/*
 * Holds a named host entry with a validity flag, port and URL, read from and written to a
 * four-field comma-separated line.
 */
namespace CsBase
{
  //检查可用IP
  public class HostEntry
  {
    //名称
    public string Name   { get; set; } = string.Empty;
    //是否有效 1为有效，0为无效
    public int    Valid  { get; set; }
    //Port
    public int    Port   { get; set; }
    //URL
    public string Url    { get; set; } = string.Empty;
    /// <summary>
    /// Null or empty text gives null; fewer than four fields or a non-numeric Valid or Port throws.
    /// </summary>
    public static HostEntry? Parse (string str)
    {
      if (string.IsNullOrEmpty(str)) return null;
      var fields    = str.Split(',');
      return new HostEntry
      {
        Name      = fields[0],
        Valid     = int.Parse (fields[1]),
        Port      = int.Parse (fields[2]),
        Url       = fields[3]
      };
    }

    public override string ToString()
    {
      return $"{this.Name},{this.Valid},{this.Port},{this.Url}";
    }
  }
}
