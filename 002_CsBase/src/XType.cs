/*
 * Builds compiled delegates that read and write public properties by name for a given type and
 * property list, and caches each XType in a static map keyed by the type's full name and property
 * names. Create filters properties with GetPropertyInfos, looks up the key and constructs a new
 * XType only on a miss; the constructor compiles the getter and setter once and fills a
 * name-to-property map. Get and Set then dispatch through a switch on the hash code of the
 * requested name, and the indexer exposes the PropertyInfo.
 */
using System.Linq.Expressions;
using System.Reflection;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace CsBase
{
  public class XType
  {
    #region 构造
    private XType (Type type, PropertyInfo[] properties)
    {
      SrcType     = type;
      Properties  = properties;
      GetValueDelegate = GenerateGetValue (SrcType, Properties);
      SetValueDelegate = GenerateSetValue (SrcType, Properties);

      foreach (var property in Properties)
      {
        PropertyMap.Add (property.Name, property);
      }

      Key = GetKey (SrcType, Properties);
    }
    public static string GetKey (Type type, PropertyInfo[] properties)
    {
      // E.g. a type Ns.Foo with properties A and B gives "Ns.Foo:(A,B)", so different predicates
      // that select the same properties share a cache entry.
      return type.FullName + ":(" + string.Join (",", properties.Select (x => x.Name)) + ")";
    }
    /// <summary>
    /// The compiled body hashes the requested name and switches on the property-name hashes
    /// computed here, returning the boxed property value, or null for an unknown name; both hashes
    /// are computed in the same process, so they agree.
    /// </summary>
    public static Func<object, string, object> GenerateGetValue (Type type, PropertyInfo[] properties)
    {
      var instanceParameter = Expression.Parameter (typeof (object), "instance");
      var nameParameter     = Expression.Parameter (typeof (string), "memberName");
      var nameHash          = Expression.Variable  (typeof (int), "nameHash");
      var nameHashAssign    = Expression.Assign (nameHash, Expression.Call (nameParameter, typeof (object).GetMethod ("GetHashCode")!));

      var cases = new List<SwitchCase> ();
      foreach (var item in properties)
      {
        var member    = Expression.Property (Expression.Convert (instanceParameter, type), item.Name);
        var nameConst = Expression.Constant (item.Name.GetHashCode (), typeof (int));
        cases.Add (Expression.SwitchCase (Expression.Convert (member, typeof (object)), nameConst));
      }
      var switchExpr       = Expression.Switch (nameHash, Expression.Constant (null), cases.ToArray ());
      var temps            = new Expression[] { nameHashAssign, switchExpr };

      var block  = Expression.Block (typeof (object), new [] { nameHash }, temps);

      return Expression.Lambda<Func<object, string, object>> (block, instanceParameter, nameParameter).Compile();
    }
    public static Action<object, string, object> GenerateSetValue(Type type, PropertyInfo[] properties)
    {
      var instanceParam = Expression.Parameter(typeof(object), "instance");
      var nameParam     = Expression.Parameter(typeof(string), "memberName");
      var valueParam    = Expression.Parameter(typeof(object), "newValue");
      var nameHash      = Expression.Variable(typeof(int), "nameHash");
      var nameHashAssign = Expression.Assign(nameHash, Expression.Call(nameParam, typeof(object).GetMethod("GetHashCode")!));

      var cases         = new List<SwitchCase>();
      foreach (var item in properties)
      {
        var member    = Expression.Property(Expression.Convert(instanceParam, type), item.Name);
        var nameConst = Expression.Constant(item.Name.GetHashCode(), typeof(int));
        // The incoming object is cast to the property's type, so a value of another type fails at
        // the call; each assignment is converted to object so every case matches the switch's
        // object type with a null default, which makes an unknown name a no-op.
        var assign    = Expression.Assign(member, Expression.Convert(valueParam, item.PropertyType));
        cases.Add(Expression.SwitchCase(Expression.Convert(assign, typeof(object)), nameConst));
      }

      var switchStmt = Expression.Switch(nameHash, Expression.Constant(null), cases.ToArray());

      var block = Expression.Block(typeof(object), new[] { nameHash },
        nameHashAssign,
        switchStmt
      );

      return Expression.Lambda<Action<object, string, object>>(block,
        instanceParam,
        nameParam,
        valueParam).Compile();
    }
    public static PropertyInfo[] GetPropertyInfos (Type type, Predicate<PropertyInfo>? predicate = null)
    {
      // Keeps public instance properties that are readable and writable through public accessors,
      // pass the predicate (all pass when it is null), are not indexers named Item and carry no
      // JsonIgnore.
      var ps = type.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.GetProperty | BindingFlags.SetProperty);

      predicate ??= (v) => true;
      return ps.Where (item => predicate (item) && item.CanRead && item.CanWrite && item.GetMethod!.IsPublic && item.SetMethod!.IsPublic 
      && item.Name != "Item" && !Ignore (item)).ToArray();
    }
    #endregion
    #region 成员
    public static bool Ignore (PropertyInfo property)
    {
      return property.GetCustomAttribute(typeof (System.Text.Json.Serialization.JsonIgnoreAttribute)) != null;
    }
    public static Dictionary<string, XType> XTypeMap = new Dictionary<string, XType> ();
    public static XType Create (Type type, Predicate<PropertyInfo> predicate)
    {
      // The property list is filtered on every call, even when the key is already cached.
      var properties  = GetPropertyInfos (type, predicate);
      var key   = GetKey (type, properties);
      if (!XTypeMap.TryGetValue (key, out XType? cxt))
      {
        cxt = new XType (type, properties);
        XTypeMap.Add (key, cxt);
      }
      return cxt;
    }
    public readonly    Type                       SrcType;
    public readonly    PropertyInfo[]             Properties;
    public             string                           Key                { get; private set; }
    private readonly   Func<object, string, object>     GetValueDelegate;
    private readonly   Action<object, string, object>   SetValueDelegate;
    public object Get (object instance, string name)
    {
      return GetValueDelegate (instance, name);
    }
    public void Set (object instance, string name, object value)
    {
      SetValueDelegate (instance, name, value);
    }
    /// <summary>
    /// Returns null for names that are not in the selected property list.
    /// </summary>
    public PropertyInfo? this [string name]
    {
      get
      {
        return PropertyMap.TryGetValue(name, out var pi) ? pi : null;
      }
    }
    private readonly Dictionary<string, PropertyInfo> PropertyMap = new ();
    #endregion

  }
}
