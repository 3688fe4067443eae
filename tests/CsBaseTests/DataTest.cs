/*
 * Tests CsBase's data helpers. They cover building a stroke-ordered character list from text
 * files, copying a data folder when a tag file asks for it, time windows that may wrap past
 * midnight, a capped list of recent uses, and parsing of host and device lines. Each test builds
 * its own inputs, mostly in fresh temporary folders from Temp, and checks the exact output the
 * helpers give back.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using CsBase;
using Xunit;

public class DataTest
{
    [Fact]
    public void BuildStokeOfWordOrdersCharactersByStrokesAndListsDuplicates()
    {
        var data = Temp.NewFolder();
        var output = Temp.NewFolder();
        Directory.CreateDirectory(Path.Combine(data, "b"));
        File.WriteAllLines(Path.Combine(data, "a.txt"), new[] { "x/5.5927", "x/1.4E00", "x/3.20000" });
        // Files in subfolders are read too: 2.4EBA in c.txt gives 000002 人, and 9.4E00 repeats the
        // code 4E00 already found in a.txt.
        File.WriteAllLines(Path.Combine(data, "b", "c.txt"), new[] { "x/2.4EBA", "x/9.4E00" });
        CsBaseEx.BuildStokeOfWord(data, output);
        Assert.Equal(new[] { "000001 一", "000002 人", "000005 大" }, File.ReadAllLines(Path.Combine(output, "GB2312_OrdByStroke.stn")));
        // The repeat yields a single .dup line: the code, the character, then the two files
        // holding it, a.txt before c.txt.
        var dup = File.ReadAllLines(Path.Combine(output, "GB2312_OrdByStroke.stn.dup")).Single().Split(',');
        Assert.Equal(new[] { "4E00", "一" }, dup.Take(2));
        Assert.EndsWith("a.txt", dup[2]);
        Assert.EndsWith("c.txt", dup[3]);
    }

    [Fact]
    public void FolderRedirectorCopiesTheDataFolderWhenATagFileAsks()
    {
        var name = "Data" + Guid.NewGuid().ToString("N");
        // Joined as the redirector joins it (the test host's base folder has no trailing separator).
        var source = AppContext.BaseDirectory + name;
        Directory.CreateDirectory(source);
        File.WriteAllText(Path.Combine(source, "a.txt"), "a");
        var stay = new FolderRedirector(name);
        Assert.False(stay.Redirected);
        // With no tag file the redirector stays put, and its Target is the source folder with a
        // backslash appended.
        Assert.Equal(source + "\\", stay.Target);
        // An empty file named after the folder plus .tag is enough to make the next redirector
        // copy it.
        File.WriteAllText(source + ".tag", "");
        var moved = new FolderRedirector(name);
        Assert.True(moved.Redirected);
        // The copy lands under LocalApplicationData, then the running program's friendly name,
        // then the folder's name.
        var target = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), AppDomain.CurrentDomain.FriendlyName, name);
        Assert.Equal("a", File.ReadAllText(Path.Combine(target, "a.txt")));
        // These paths lie outside the temporary folders, so the test removes the copy, the source
        // and the tag itself.
        Directory.Delete(target, true);
        Directory.Delete(source, true);
        File.Delete(source + ".tag");
    }

    [Fact]
    public void TimeScopesMatchNowInsideAWindowAlsoAcrossMidnight()
    {
        var day = TimeSpan.FromDays(1);
        // At gives the time of day the given number of minutes from now, wrapped into one day. The
        // remainder can be negative, so a day is added and the remainder taken again: at 00:05,
        // At(-10) gives minus 5 minutes, then 23:55.
        TimeSpan At(double minutes) => TimeSpan.FromTicks(((DateTime.Now.TimeOfDay + TimeSpan.FromMinutes(minutes)).Ticks % day.Ticks + day.Ticks) % day.Ticks);
        TimeScopes Scopes(params TimeScope[] items) => new TimeScopes { Items = items };
        // A 20-minute window that opened 10 minutes ago contains now; one that opens in 10 minutes
        // does not.
        Assert.True(Scopes(new TimeScope { Beg = At(-10), Span = TimeSpan.FromMinutes(20) }).NowMatch);
        Assert.False(Scopes(new TimeScope { Beg = At(10), Span = TimeSpan.FromMinutes(20) }).NowMatch);
        // A 23-hour window starting 30 minutes ago contains now, while one starting in 30 minutes
        // ends 30 minutes before now and misses it.
        Assert.True(Scopes(new TimeScope { Beg = At(-30), Span = TimeSpan.FromHours(23) }).NowMatch);
        Assert.False(Scopes(new TimeScope { Beg = At(30), Span = TimeSpan.FromHours(23) }).NowMatch);
        // An empty list of windows never matches.
        Assert.False(Scopes().NowMatch);
        var late = new TimeScope { Beg = new TimeSpan(23, 30, 0), Span = TimeSpan.FromMinutes(60) };
        // End wraps past midnight: 23:30 plus 60 minutes gives 00:30, yet ToString shows the end
        // as 1.00:30:00.
        Assert.Equal(new TimeSpan(0, 30, 0), late.End);
        // A default TimeScope renders as 08:00 to 08:30, and the scopes are joined with CRLF.
        Assert.Equal("[23:30:00-1.00:30:00]\r\n[08:00:00-08:30:00]", Scopes(late, new TimeScope()).ToString());
        Assert.Equal(new[] { "[08:00:00-08:30:00]" }, new FreeTime { Scopes = Scopes(new TimeScope()) }.Text);
    }

    [Fact]
    public void HistoryArrayKeepsTheTenNewestNewestFirst()
    {
        var history = new HistoryArray<string>();
        // The values are v1 to v12, then v3 a second time, then null.
        foreach (var v in Enumerable.Range(1, 12).Select(i => "v" + i).Append("v3"))
        {
            history.Use(v);
            // Each use comes a few milliseconds after the last, so the order in time matches the
            // loop order.
            Thread.Sleep(2);
        }
        history.Use(null!);
        // Only ten values are kept: v1 and v2 drop out, the reused v3 moves to the front, and null
        // is not listed.
        Assert.Equal(new[] { "v3", "v12", "v11", "v10", "v9", "v8", "v7", "v6", "v5", "v4" }, history.GetList());
    }

    [Fact]
    public void HostEntryAndDeviceParseWhatTheyFormatAndDevicesMatch()
    {
        // A host line is Name,Valid,Port,Url. An empty line gives null, and a line with too few
        // fields throws IndexOutOfRangeException.
        var host = HostEntry.Parse("main,1,8080,http://example")!;
        Assert.Equal(("main", 1, 8080, "http://example"), (host.Name, host.Valid, host.Port, host.Url));
        Assert.Equal("main,1,8080,http://example", host.ToString());
        Assert.Null(HostEntry.Parse(""));
        Assert.Throws<IndexOutOfRangeException>(() => HostEntry.Parse("main,1"));
        var usb = new Device { ClassName = "Disk", TypeName = "USB", ID = "42", MediaType = "External hard disk media" };
        Assert.Equal(usb, Device.Parse(usb.ToString()));
        // The hash ignores MediaType: a parsed line holding only class, type and ID hashes the
        // same as the full device.
        Assert.Equal(usb.GetHashCode(), Device.Parse("Disk,USB,42").GetHashCode());
        // The test expects this USB disk with external media to count as USB and external, and not
        // as fixed.
        Assert.True(usb.IsUsb && usb.IsExternal && !usb.IsFixed);
        var fixedDisk = new Device { ClassName = "Disk", TypeName = "SCSI", ID = "1" };
        var mine = new Devices { Items = new[] { usb, fixedDisk } };
        // Of the two devices, only the USB one counts as a USB disk.
        Assert.Equal(1, mine.NUsbDisk);
        // Match succeeds for the same class, type and ID, and fails when only the ID differs.
        Assert.True(mine.Match(new Devices { Items = new[] { Device.Parse("Disk,USB,42") } }));
        Assert.False(mine.Match(new Devices { Items = new[] { Device.Parse("Disk,USB,43") } }));
    }
}
