/*
 * Tests CsBase's path check, which accepts only drive-letter paths, and its directory copy and
 * parent-folder creation, working in fresh temporary folders.
 */
using System;
using System.IO;
using CsBase;
using Xunit;

public class FileTest
{
    [Fact]
    public void IsValidPathWantsADriveLetterPath()
    {
        // A path needs a drive letter and something after it; a Unix path, a bare drive, a blank
        // and a NUL character all fail.
        Assert.True(CsBaseEx.IsValidPath(@"C:\data\file.txt"));
        Assert.False(CsBaseEx.IsValidPath("/tmp/file.txt"));
        Assert.False(CsBaseEx.IsValidPath("C:"));
        Assert.False(CsBaseEx.IsValidPath(" "));
        Assert.False(CsBaseEx.IsValidPath("C:\\a\0b"));
    }

    [Fact]
    public void CopyDirectoryAddsOnlyNewFilesAndCreateFatherDirectoryMakesTheParent()
    {
        var source = Temp.NewFolder();
        var target = Temp.NewFolder();
        Directory.CreateDirectory(Path.Combine(source, "sub"));
        File.WriteAllText(Path.Combine(source, "old.txt"), "new text");
        File.WriteAllText(Path.Combine(source, "new.txt"), "new");
        File.WriteAllText(Path.Combine(source, "sub", "deep.txt"), "deep");
        File.WriteAllText(Path.Combine(target, "old.txt"), "kept");
        // With recursion off, only top-level files are copied, and an existing target file keeps
        // its own text.
        CsBaseEx.CopyDirectory(source, target, false);
        Assert.Equal("kept", File.ReadAllText(Path.Combine(target, "old.txt")));
        Assert.Equal("new", File.ReadAllText(Path.Combine(target, "new.txt")));
        Assert.False(Directory.Exists(Path.Combine(target, "sub")));
        // With recursion on, subfolders are copied as well.
        CsBaseEx.CopyDirectory(source, target, true);
        Assert.Equal("deep", File.ReadAllText(Path.Combine(target, "sub", "deep.txt")));
        // A missing source folder throws DirectoryNotFoundException rather than copying nothing.
        Assert.Throws<DirectoryNotFoundException>(() => CsBaseEx.CopyDirectory(Path.Combine(source, "none"), target, true));
        var file = Path.Combine(target, "a", "b", "c.txt");
        // CreateFatherDirectory makes every missing folder above the file and returns the parent's
        // DirectoryInfo.
        Assert.Equal(Path.Combine(target, "a", "b"), file.CreateFatherDirectory().FullName);
        Assert.True(Directory.Exists(Path.Combine(target, "a", "b")));
    }
}
