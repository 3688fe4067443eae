namespace CsShare;

/// <summary>
/// 可转换
/// </summary>
public interface ISetBy<T> : ISetBy where T : ISetBy<T>
{
    /// <summary>
    /// 将任意原料 <see cref="object"/> 设置为 <see cref="T"/> 类型并返回，失败时返回原对象
    /// </summary>
    /// <param name="raw"></param>
    new T SetBy(object raw);
}

/// <summary>
/// Non-generic view, so callers can invoke SetBy and check Valid without knowing the concrete type.
/// </summary>
public interface ISetBy
{
    /// <summary>
    /// 将任意原料 <see cref="object"/> 设置为当前类型并返回，失败时返回默认对象
    /// </summary>
    /// <param name="raw"></param>
    ISetBy SetBy(object raw);

    /// <summary>
    /// 表示有效的
    /// </summary>
    public bool Valid { get; }
}
