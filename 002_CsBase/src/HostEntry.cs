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
    /// Expects "name,valid,port,url"; fewer than four fields throws IndexOutOfRangeException and
    /// non-numeric fields throw FormatException.
    /// </summary>
    public static HostEntry? Parse (string str)
    {
      if (string.IsNullOrEmpty(str)) return null;
      var arry      = str.Split(',');
      var result    = new HostEntry
      {
        Name      = arry[0],
        Valid     = int.Parse (arry[1]),
        Port      = int.Parse (arry[2]),
        Url       = arry[3]
      };
      return result;
    }

    public override string ToString()
    {
      return $"{this.Name},{this.Valid},{this.Port},{this.Url}";
    }
  }
}
