/*
 * Data holder for a named URL with a note and an enabled flag, plus an array wrapper.
 */
namespace CsBase
{
  public class UrlInfo
  {
    public string      ?Name        { get; set; }
    public string      ?Url         { get; set; } 
    public string      ?Mem         { get; set; } 
    public bool         Enable      { get; set; }
  }
  public class UrlInfos
  {
    public UrlInfo[]     Items       { get; set; } = Array.Empty<UrlInfo> ();

  }
}
