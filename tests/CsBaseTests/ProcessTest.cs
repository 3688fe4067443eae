/*
 * Tests CsBase's process helpers on a Unix host. The explorer calls run against a fake Explorer
 * script placed first on PATH, shell commands run through /bin/sh, and a TCP liveness check is
 * tried on a live and a closed connection.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using CsBase;
using Xunit;

public class ProcessTest
{
    [Fact]
    public void ExplorerSelectAndOpenStartExplorerWithThePath()
    {
        var bin = Temp.NewFolder();
        var record = Path.Combine(bin, "args");
        // On each call the fake Explorer appends its arguments to the record file as one line.
        File.WriteAllText(Path.Combine(bin, "Explorer"), $"#!/bin/sh\necho \"$@\" >> '{record}'\n");
        $"chmod +x \"{bin}/Explorer\"".Execute("/bin/sh");
        var path = Environment.GetEnvironmentVariable("PATH");
        Environment.SetEnvironmentVariable("PATH", bin + ":" + path);
        try
        {
            CsBaseEx.ExplorerSelect("/tmp/a file");
            // The record file is polled for up to about five seconds, first for its existence and
            // then for a second line.
            for (int i = 0; i < 50 && !File.Exists(record); i++) Thread.Sleep(100);
            CsBaseEx.ExplorerOpen("/tmp");
            for (int i = 0; i < 50 && File.ReadAllLines(record).Length < 2; i++) Thread.Sleep(100);
            // Select passes /select, joined to the path, and open passes the bare path.
            Assert.Equal(new[] { "/select,/tmp/a file", "/tmp" }, File.ReadAllLines(record));
        }
        finally
        {
            // PATH is restored even when an assertion fails.
            Environment.SetEnvironmentVariable("PATH", path);
        }
    }
}

public class ShellTest
{
    [Fact]
    public void ExecuteFeedsTheLinesToTheShellAndReturnsWhatItPrinted()
    {
        Assert.Equal("one\ntwo\n", "echo one\necho two".Execute("/bin/sh"));
        // More error output than a pipe holds.
        var noisy = Task.Run(() => "head -c 200000 /dev/zero >&2\necho done".Execute("/bin/sh"));
        Assert.True(noisy.Wait(20000));
        Assert.Equal("done\n", noisy.Result);
    }

    [Fact]
    public void IsOnlineTellsALiveConnectionFromAClosedOne()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        using var client = new TcpClient();
        client.Connect(IPAddress.Loopback, ((IPEndPoint)listener.LocalEndpoint).Port);
        var peer = listener.AcceptTcpClient();
        Assert.True(client.IsOnline());
        peer.Close();
        listener.Stop();
        // Gives the closed connection time to reach the client before the check.
        Thread.Sleep(200);
        Assert.False(client.IsOnline());
    }
}
