/*
 * Static helpers for Windows file paths, additive directory copying, text splitting and
 * full/half-width conversion, hex formatting, TCP liveness checks, running a shell script through
 * redirected standard input, and building a stroke-count list of characters from dictionary text
 * files. The methods share no state; Execute reuses ToLines to split its script into commands.
 */
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Linq;
using System.Text;
using System.Globalization;

namespace CsBase
{
  public static class CsBaseEx
  {
    
    /// <summary>
    /// Accepts only absolute paths that start with a drive letter, a colon and a backslash, so
    /// "C:\data" passes while "data", "\\server\share" and "C:data" return false; any exception
    /// from the checks, including from Path.GetFullPath, also yields false.
    /// </summary>
    public static bool IsValidPath (string path)
    {
      try
      {
        if (string.IsNullOrWhiteSpace(path))
          return false;

        // 检查非法字符（如 " < > |）
        char[] invalidChars = Path.GetInvalidPathChars();
        if (path.Any(c => invalidChars.Contains(c)))
          return false;

        // 检查盘符格式（如 "C:\"）
        if (path.Length < 3 || !char.IsLetter(path[0]) || path[1] != ':' || path[2] != '\\')
          return false;

        // 使用 Path.GetFullPath 验证路径
        Path.GetFullPath(path); // 会抛出异常若路径无效
        return true;
      }
      catch
      {
        return false;
      }
    }
    /// <summary>
    /// 不覆盖，仅添加新的
    /// </summary>
    /// <param name="sourceDir"></param>
    /// <param name="destinationDir"></param>
    /// <param name="recursive"></param>
    public static void CopyDirectory(string sourceDir, string destinationDir, bool recursive)
    {
      // Get information about the source directory
      var dir = new DirectoryInfo(sourceDir);
      // Check if the source directory exists
      if (!dir.Exists)
        throw new DirectoryNotFoundException($"Source directory not found: {dir.FullName}");
      // Cache directories before we start copying
      DirectoryInfo[] dirs = dir.GetDirectories();
      // Create the destination directory
      Directory.CreateDirectory(destinationDir);
      // Get the files in the source directory and copy to the destination directory
      foreach (FileInfo file in dir.GetFiles())
      {
        string targetFilePath = Path.Combine(destinationDir, file.Name);
        // Files already present at the destination are skipped and left untouched, so repeated
        // calls only add what is missing.
        if (File.Exists(targetFilePath))
          continue;
        file.CopyTo(targetFilePath, true);
      }
      // If recursive and copying subdirectories, recursively call this method
      if (recursive)
      {
        foreach (DirectoryInfo subDir in dirs)
        {
          string newDestinationDir = Path.Combine(destinationDir, subDir.Name);
          // Once recursive is true at the top, every deeper level is copied recursively as well.
          CopyDirectory(subDir.FullName, newDestinationDir, true);
        }
      }
    }
    /// <summary>
    /// Creates the folder that would contain the given file path and returns its DirectoryInfo; an
    /// existing folder is fine, while a path with no parent, such as a root "C:\", throws
    /// DirectoryNotFoundException.
    /// </summary>
    public static DirectoryInfo CreateFatherDirectory(this string file)
    {
      var folder = Path.GetDirectoryName(file)
        ?? throw new DirectoryNotFoundException($"{file}中无父目录");

      return Directory.CreateDirectory(folder);   
    }
    public static string ToHexString(this byte[] array)
    {
      // Two uppercase hex digits per byte with no separator, e.g. {0x0A, 0xFF} gives "0AFF"; an
      // empty array gives an empty string.
      return string.Concat(array.Select(x => $"{x:X2}"));
    }

    public static void ExplorerSelect (string path)
    {
      // The "/select," argument makes Explorer open the containing folder with the item
      // highlighted.
      Process.Start("Explorer", "/select," + path);
    }
    public static void ExplorerOpen (string path)
    {
      Process.Start("Explorer", path);
    }
    public static string[] ToLines (this string txt)
    {
      // Each character splits on its own, so a CRLF pair leaves an empty entry between the parts,
      // e.g. "a\r\nb" gives "a", "", "b".
      return txt.Split(new[] { '\r', '\n' });
    }
    public static string[] ToFields (this string txt)
    {
      // Commas split as well as line breaks, so line and field boundaries are not distinguished in
      // the result.
      return txt.Split(new[] { '\r', '\n', ',' });
    }
    public static bool IsOnline (this TcpClient c)
    {
      // Poll waits up to 1000 microseconds; a readable socket with no bytes available means the
      // peer has closed, so the client counts as online only when the socket is not readable or
      // has data, and Connected is still true.
      return ((!c.Client.Poll(1000, SelectMode.SelectRead) || (c.Client.Available != 0)) && c.Client.Connected);
    }
    /// <summary>
    /// Starts cmdPath with redirected streams, writes each line of cmdTxt to its standard input
    /// followed by "exit" so the shell ends, then returns everything it wrote to standard output.
    /// </summary>
    public static string Execute (this string cmdTxt, string cmdPath)
    {
      string[] cmds = cmdTxt.ToLines ();
      using(Process pc = new Process ())
      {
        pc.StartInfo.FileName         = cmdPath;
        pc.StartInfo.UseShellExecute  = false;
        pc.StartInfo.RedirectStandardInput = true;
        pc.StartInfo.RedirectStandardOutput = true;
        pc.StartInfo.RedirectStandardError = true;
        pc.StartInfo.CreateNoWindow   = true;
        pc.Start();
        pc.BeginErrorReadLine();
        // AutoFlush sends each command immediately instead of holding it in the writer's buffer.
        pc.StandardInput.AutoFlush    = true;

        foreach (var cmd in cmds)
        {
          pc.StandardInput.WriteLine(cmd); 
        }
        pc.StandardInput.WriteLine("exit");
        // Standard output is returned; standard error is drained and dropped, so heavy error output
        // cannot block the child.
        var result = pc.StandardOutput.ReadToEnd();
        // ReadToEnd returns once output closes; WaitForExit then makes sure the process has ended
        // before disposal.
        pc.WaitForExit();
        pc.Close();
        return result;
      }
    }
    /// <param name="dataFolder">
    /// 新华字目目录</param>
    /// <param name="outFolder">
    /// 笔画文件输出路径</param>
    public static void BuildStokeOfWord (string? dataFolder = null, string? outFolder  = null)
    {
      // Without arguments, fixed local folders are used for input and output.
      dataFolder ??= @"C:\010Share\Global\全局素材\新华字典网页版\XHZD";
      outFolder  ??= @"C:\010Share\Global\全局素材\新华字典网页版";
      var strokes     = new Dictionary<char, int> ();
      var firstFiles  = new Dictionary<char, string> ();
      var fs          = Directory.GetFiles(dataFolder, "*.txt", SearchOption.AllDirectories);
      var separators  = new[] { '/', '.' };
      var duplicates  = new List<string> ();
      foreach(var f in fs)
      {
        var lines = File.ReadAllLines(f);
        foreach(var line in lines)
        {
          var ws  = line.Split(separators);
          // Each line is split on '/' and '.'; field 1 is the stroke count and field 2 a
          // hexadecimal code, and a line with too few fields or non-numeric values throws.
          var strokeCount = int.Parse(ws[1]);
          // Codes longer than four hex digits do not fit a single 16-bit char and are skipped.
          if (ws[2].Length > 4)
            continue;
          var bytes = BitConverter.GetBytes(uint.Parse(ws[2], NumberStyles.HexNumber));
          // The value's four little-endian bytes are decoded as UTF-16 and the first char kept,
          // e.g. "4E00" gives bytes 00 4E 00 00 and the character U+4E00.
          var character = Encoding.Unicode.GetString(bytes)[0];
          // The first file seen for a character wins; later occurrences are recorded for the .dup
          // output as code, character, first file and current file, relative to dataFolder.
          if (strokes.ContainsKey(character))
          { 
            duplicates.Add($"{ws[2]},{character},{firstFiles[character]},{f.Replace(dataFolder, "")}"); 
          }
          else
          { 
            strokes.Add(character, strokeCount); 
            firstFiles.Add(character, f.Replace(dataFolder, ""));
          }
        }
      }
      List<string> txt = new ();
      foreach (var a in strokes.Keys)
      {
        // Zero-padding the stroke count to six digits makes string order match numeric order, e.g.
        // "000005 …" sorts before "000012 …".
        txt.Add($"{strokes[a]:000000} {a}");
      }
      txt   = txt.OrderBy (x => x).ToList ();
      File.WriteAllLines($"{outFolder}\\GB2312_OrdByStroke.stn", txt);
      File.WriteAllLines($"{outFolder}\\GB2312_OrdByStroke.stn.dup", duplicates);
    }
    public static int DuplicateCount<T> (this IEnumerable<T> set)
    {
      // Enumerates the sequence twice and returns how many items are repeats, e.g. {1, 1, 2, 2, 2}
      // gives 5 - 2 = 3.
      return set.Count() - set.Distinct().Count();
    }
    /// <summary>
    /// Converts full-width to half-width: the ideographic space 12288 becomes 32, and 65281 to
    /// 65374 shift down by 65248 to ASCII 33 to 126, e.g. 65313 becomes 65 ('A'); other characters
    /// are unchanged.
    /// </summary>
    public static string ToDBC (string input)
    {
      char[] c  = input.ToCharArray();
      for (int i = 0; i < c.Length; i++)
      {
        if (c[i] == 12288)
          c[i]  = (char)32;
        else
        {
          if (c[i] > 65280 && c[i] < 65375)
          {
            c[i]  = (char)(c[i] - 65248);
          }
        }
      }
      return new string (c);
    }
    /// <summary>
    /// Inverse of ToDBC: space becomes 12288 and ASCII 33 to 126 shift up by 65248; control
    /// characters and DEL stay as they are.
    /// </summary>
    public static string ToSBC(string input)
    {
      char[] c  = input.ToCharArray();
      for (int i = 0; i < c.Length; i++)
      {
        if (c[i] == ' ')
          c[i]  = (char)12288;
        else
        {
          if (c[i] < 127 && c[i] > 32)
          {
            c[i]  = (char)(c[i] + 65248);
          }
        }
      }
      return new string (c);
    }
    /// <summary>
    /// Joins with CRLF; null or empty input gives an empty string, and a single line is returned
    /// unchanged.
    /// </summary>
    public static string GetText (this string[] lines)
    {
      if (lines == null || lines.Length == 0) return string.Empty;
      var result  = new StringBuilder (lines[0]);
      for (int i  = 1; i < lines.Length; i++)
      {
        result.Append ("\r\n");
        result.Append (lines[i]);
      }
      return result.ToString ();
    }
    /// <summary>
    /// Collects maximal runs of characters from 0x4E00 to 40869 (0x9FA5), e.g. "ab中文c字" gives "中文"
    /// and "字"; the last run is added after the loop.
    /// </summary>
    public static List<string> GetCns (string txt)
    {
      var ss  = string.Empty;
      var rs  = new List<string> ();
      for (int i = 0; i < txt.Length; i++)
      {
        var c = txt[i];
        if (c >= 0x4e00 && c <= 40869)
          ss += txt[i];
        else
        {
          if (!string.IsNullOrWhiteSpace(ss))
            rs.Add (ss);
          ss = string.Empty;
        }
      }
      if (!string.IsNullOrWhiteSpace(ss))
        rs.Add (ss);
      return rs;
    }
  }
}
