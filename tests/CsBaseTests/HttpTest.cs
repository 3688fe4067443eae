/*
 * Tests that the HttpClient helpers send a JsonObject as a URL-encoded form body or as a GET
 * query. They run against a one-shot local HttpListener that echoes back what it received.
 */
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using CsBase;
using Xunit;

public class HttpTest
{
    /// <summary>Answers one request on 127.0.0.1 with its method, query and body.</summary>
    static (string url, Task served) Listen()
    {
        // Binding to port 0 lets the system pick a free port; the listener is stopped at once so
        // HttpListener can take that port.
        var free = new TcpListener(IPAddress.Loopback, 0);
        free.Start();
        var url = $"http://127.0.0.1:{((IPEndPoint)free.LocalEndpoint).Port}/";
        free.Stop();
        var listener = new HttpListener();
        listener.Prefixes.Add(url);
        listener.Start();
        return (url + "api", Task.Run(async () =>
        {
            var context = await listener.GetContextAsync();
            var body = new StreamReader(context.Request.InputStream).ReadToEnd();
            using (var writer = new StreamWriter(context.Response.OutputStream))
                writer.Write($"{context.Request.HttpMethod} {context.Request.ContentType} {context.Request.Url.Query} {body}");
            listener.Stop();
        }));
    }

    [Fact]
    public void PostFormAndGetSendTheJsonObjectAsFormOrQuery()
    {
        using var client = new HttpClient();
        var form = new JsonObject { ["a"] = "1", ["b"] = "x", ["c"] = "x y&z=1" };
        var (url, served) = Listen();
        // Values are percent-encoded, space as %20, & as %26 and = as %3D, so c's value stays a
        // single field.
        Assert.Equal("POST application/x-www-form-urlencoded; charset=utf-8  a=1&b=x&c=x%20y%26z%3D1", client.PostForm(form, url));
        // Waiting on the server task makes sure its listener has stopped before the next Listen
        // starts.
        served.Wait();
        (url, served) = Listen();
        Assert.Equal("GET  ?a=1&b=x&c=x%20y%26z%3D1 ", client.Get(form, url));
        served.Wait();
        // The PostMan body lists key:value lines joined by CRLF, with no encoding.
        Assert.Equal("a:1\r\nb:x\r\nc:x y&z=1", form.ToPostManBody());
    }
}
