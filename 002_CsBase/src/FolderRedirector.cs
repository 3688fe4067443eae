namespace CsBase 
{
  /// <summary>
  /// 找出数据放置的位置
  /// 1) 默认使用软件所在目录下的同名子目录
  /// 2) 所在目录的写入测试
  /// 3) 如果2)失败，则使用LocalApplicationData下的子目录
  /// 一个举例
  /// 可执行文件在只读媒体上
  /// 数据目录会被程序自动复制到用户目录下的LocalApplicationData
  /// </summary>
  public class FolderRedirector
  {
    /// <summary>
    /// 数据目录
    /// </summary>
    public   string  Target   { get; private set; }
    /// <summary>
    /// 检查目录是否可写入
    /// </summary>
    /// <param name="dirPath">要检查的目录路径</param>
    /// <returns>true = 可写入, false = 只读或无权限</returns>
    public static bool IsDirectoryWritable(string dirPath, bool throwIfFails = false)
    {
      try
      {
        // Writability is tested by creating a one-byte random file that is deleted when closed.
        using (FileStream fs = File.Create(Path.Combine(dirPath, Path.GetRandomFileName()), 1, FileOptions.DeleteOnClose))
        { }
        return true;
      }
      catch
      {
        // Exception handling, for diagnosing problems and for returning a
        // meaningful error to the user (i.e. if called from util function)
        if (throwIfFails)
          throw;
        return false;
      }
    }
    /// <summary>
    /// 是发生了重定向
    /// </summary>
    public   bool    Redirected  { get; private set; }

    private  string  Name        = "RWD"; // 默认是Read Add Delete
    public FolderRedirector (string name)
    {
      this.Name  = name;
      // The data folder is the subfolder named after Name next to the executable.
      var source = AppContext.BaseDirectory + Name + "\\";
      var tag    = AppContext.BaseDirectory + Name + ".tag";
      // A "<Name>.tag" file forces redirection and may hold a target path.
      Redirected = File.Exists (tag);
      //用户目录中的程序也不可以更改
      if (!IsDirectoryWritable(AppContext.BaseDirectory))
        Redirected = true;
      if (Redirected)
      {
        try
        {
          var tagPath = File.ReadAllText(tag, System.Text.Encoding.UTF8);
          // Only a valid drive-letter path from the tag is used; otherwise the
          // LocalApplicationData default applies.
          if (CsBaseEx.IsValidPath(tagPath))
            Target = tagPath;
        }
        catch
        { }

        var localData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
        //如果是应该商店程序，则可执行程序所在目录不可写入
        if (AppContext.BaseDirectory.Contains("WindowsApps") && localData.Contains(@"\Packages\"))
          localData = localData.Substring(0, localData.IndexOf(@"\Packages\"));
        Target ??= $@"{localData}\{AppDomain.CurrentDomain.FriendlyName}\{Name}\";
        // 用户目录下的软件定义目录
        if (Directory.Exists(Target + @"Help\"))
          Directory.Delete(Target + @"Help\", true);
        // 首先复制文件到LocalApplicationData，然后将调用者重定向到此
        CsBaseEx.CopyDirectory(source, Target, true);
        return;
      }
      // 放在软件执行目录
      Target = source;
    }
  }
}
