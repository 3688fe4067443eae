namespace CsBase
{
  /// <summary>
  /// 用于你知道值的类型但不知道值的具体类型 
  /// </summary>
  public class WeakObject
  {
    /// <summary>
    /// 值可以为对象 字符串 数字
    /// 需要知道原本是什么类型
    /// </summary>
    public              string?       ValueText   { get; set; } = string.Empty;
    /// <summary>
    /// Tells the reader how to interpret ValueText.
    /// </summary>
    public              WeakTypeEnum  WeakType    { get; set; }
    /// <summary>
    /// Used when the value is an object, to name its runtime type.
    /// </summary>
    public              string?       AssemblyQualifiedName   { get; set; }

  }
  /// <summary>
  /// How WeakObject.ValueText is read back; ConverterRW writes it by name.
  /// </summary>
  public enum WeakTypeEnum
  {
    InterfaceImpl,
  }
}
