namespace  CsBase;
/// <summary>
/// 生命
/// </summary>
public enum Life
{
    /// <summary>
    /// 周
    /// </summary>
    周 = 8,
   
    /// <summary>
    /// 月
    /// </summary>
    月 = 32,

    /// <summary>
    /// 季
    /// </summary>
    季 = 93,

    /// <summary>
    /// 半年
    /// </summary>
    半年 = 184,

    /// <summary>
    /// 年
    /// </summary>
    年 = 367,
}
