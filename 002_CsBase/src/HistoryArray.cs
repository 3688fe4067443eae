/*
 * Remembers when each value was last used and lists values newest first, trimming storage to the
 * ten most recent whenever GetList runs with more than ten stored.
 */
namespace CsBase
{
  public class HistoryArray<T> where T : notnull
  {
    private Dictionary<T, long> Pairs = new ();
    public void Use (T v)
    {
      if (v == null) return;
      if (Pairs.ContainsKey(v))
          Pairs [v] = DateTime.Now.Ticks;
      else
        Pairs.Add (v, DateTime.Now.Ticks);
    }
    public T[] GetList()
    {
      if (Pairs.Count > 10)
        Pairs  = Pairs.OrderByDescending(x => x.Value).Take (10).ToDictionary (x => x.Key, x => x.Value);
      return Pairs.OrderByDescending(x => x.Value).Select (x => x.Key).ToArray();
    }
  }
}
