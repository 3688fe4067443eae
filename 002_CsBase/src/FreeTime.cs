/*
 * Models free time as a list of daily windows, each a start plus a length that may cross midnight,
 * and reports whether the current local time falls in any of them.
 */
using System.ComponentModel;

namespace CsBase
{
  public class FreeTime
  {
    [DisplayName("010-免费时段")]
    public string[]     Text      { get => Scopes.Items.Select (v => v.ToString ()).ToArray(); }
    [DisplayName("020-当前免费")]
	  public bool         InFreeTime { get => Scopes.NowMatch; }
    [Browsable(false)]
    public TimeScopes   Scopes    { get; set; } = new TimeScopes();
    public override string ToString()
    {
      return base.ToString()!;
    }
  }
  public class TimeScope
  {
    public TimeSpan     Beg       { get; set; } = TimeSpan.FromMinutes(480);
    public TimeSpan     Span      { get; set; } = TimeSpan.FromMinutes(30);
    /// <summary>
    /// Wraps past midnight, e.g. Beg 23:30 with Span 01:00 gives End 00:30.
    /// </summary>
    public TimeSpan     End       { get => Beg + Span >= TimeSpan.FromDays (1) ? Beg + Span - TimeSpan.FromDays(1) : Beg + Span; }
    public override     string ToString()
    {
      return $"[{this.Beg}-{this.Beg + this.Span}]";
    }
    public bool         NowMatch  { get 
      {
        var now = DateTime.Now;
        // For a wrapped window the time matches unless it lies strictly between End and Beg.
        if (this.End >= Beg)
          return Beg <= now.TimeOfDay && now.TimeOfDay <= End;
        else
          return !(End < now.TimeOfDay && now.TimeOfDay < Beg);
      } 
    }
  }
  public class TimeScopes
  {
    public TimeScope[]   Items     { get; set; }     = System.Array.Empty<TimeScope>();
    public override string ToString()
    {
      return string.Join("\r\n", Items.Select (v => v.ToString ()));
    }
    /// <summary>
    /// An empty list never matches.
    /// </summary>
    public bool           NowMatch { get => Items.Where (x => x.NowMatch).Any ();  }
  }
}
