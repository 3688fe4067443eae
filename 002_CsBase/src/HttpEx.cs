/*
 * Sends a JSON object's properties as URL-encoded form data by POST or as a query string by GET,
 * blocking on each async call, and formats the same properties as key:value lines.
 */
using System.Text;
using System.Net.Http;

namespace CsBase
{
  public static class HttpEx
  {
    public static string PostForm (this HttpClient Client, System.Text.Json.Nodes.JsonObject jso, string url)
    {
      var req           = new StringContent(ToQryString (jso), Encoding.UTF8, "application/x-www-form-urlencoded");
      var resp          = Client.PostAsync(url, req).Result.Content.ReadAsStringAsync();
      if (resp.IsFaulted)
        throw resp.Exception!;
      return resp.Result;
    }
    public static string Get (this HttpClient Client, System.Text.Json.Nodes.JsonObject jso, string url)
    {
      var resp          = Client.GetAsync(url + "?" + ToQryString (jso)).Result.Content.ReadAsStringAsync();
      if (resp.IsFaulted)
        throw resp.Exception!;
      return resp.Result;
    }
    public static string ToPostManBody (this System.Text.Json.Nodes.JsonObject jso)
    {
      return string.Join ("\r\n", jso.Select (v => $"{v.Key}:{v.Value}"));
    }
    public static string ToQryString (this System.Text.Json.Nodes.JsonObject jso)
    {
      // Keys and values are escaped and joined with &, e.g. {"a b":1,"n":2} gives "a%20b=1&n=2".
      return string.Join ("&", jso.Select (v => $"{Uri.EscapeDataString(v.Key)}={Uri.EscapeDataString($"{v.Value}")}"));
    }
  }
}
