/*
 * Extension methods on top of XType that turn an object into a name-to-value dictionary and copy
 * selected property values onto another object, either from a given object or from one parsed from
 * JSON. Each call goes through XType.Create, so accessors are compiled once per type and property
 * list and reused.
 */
using System.Linq.Expressions;
using System.Reflection;
using System.Text.Json;

namespace CsBase
{
  public static class XTypeEx
  {
    /// <summary>
    /// 定义一个XType类型
    /// </summary>
    /// <param name="type"></param>
    /// <param name="predicate"></param>
    /// <returns></returns>
    public static XType CreateXType (this Type type, Predicate<PropertyInfo> predicate)
    {
      return XType.Create (type, predicate);
    }
    /// <summary>
    /// 将对象转换为Dictionary
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="predicate"></param>
    /// <returns></returns>
    public static Dictionary<string, object> ToMap (this object obj, Predicate<PropertyInfo> predicate)
    {
      var xt  = obj.GetType().CreateXType(predicate);
      return xt.Properties.ToDictionary(p => p.Name, p => xt.Get (obj, p.Name));
    }
    /// <summary>
    /// 将other中的属性复制到me中
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="me"></param>
    /// <param name="other"></param>
    /// <param name="predicate"></param>
    /// <returns></returns>
    public static T CopyFrom<T> (this T me, T other, Predicate<PropertyInfo> predicate)
    {
      // Uses the static type T, so only properties visible on T are copied; values are assigned as
      // they are, so reference-typed properties end up sharing the same objects.
      var xt  = typeof(T).CreateXType(predicate);
      xt.Properties.ToList().ForEach(p => xt.Set(me!, p.Name, xt.Get(other!, p.Name)));
      return me;
    }
    public static object CopyFrom(this object me, object other, Predicate<PropertyInfo> predicate)
    {
      // The non-generic overload requires identical runtime types and throws ArgumentException
      // otherwise.
      if (!me.GetType().Equals(other.GetType()))
      {
        throw new ArgumentException ("类型不一致");
      }
      var xt = other.GetType().CreateXType(predicate);
      xt.Properties.ToList().ForEach(p => xt.Set(me, p.Name, xt.Get(other, p.Name)));
      return me;
    }
    public static T SetFrom<T>(this T me, string json, Predicate<PropertyInfo> predicate)
    {
      // The JSON is parsed into a separate instance, and its selected properties are then copied
      // onto me.
      var ext   = JsonHelp.Parse<T>(json);
      return CopyFrom<T> (me, ext, predicate);
    }
    public static object SetFrom(this object me, string json, Predicate<PropertyInfo> predicate)
    {
      var ext   = JsonHelp.Parse(me.GetType(), json);
      return CopyFrom (me, ext, predicate);
    }
  }
}
