/*
 * Builds SQL text by appending clause strings to a sequence and joining them with LINK, with
 * Sql_Select, Sql_Insert, Sql_Update and Sql_Delete as ready-made chains. Values are inlined as
 * single-quoted literals by Quote, while table names, column names and WHERE logic are inserted
 * exactly as given. Append is lazy LINQ, so nothing is built until LINK enumerates the chain.
 */
using System.Text.Json.Nodes;

namespace CsBase;

public static class SqlEx
{
    static string Quote(object? v)
        => v == null ? "NULL" : $"'{v.ToString()?.Replace("'", "''")}'";

    public static IEnumerable<string> SELECT(this IEnumerable<string> qry, IEnumerable<string> names)
        => qry.Append(names.Any() ? "SELECT " + string.Join(",", names) : "SELECT *");

    public static IEnumerable<string> FROM(this IEnumerable<string> qry, string tb)
        => qry.Append(" FROM " + tb);

    public static IEnumerable<string> UPDATE(this IEnumerable<string> qry, string tb)
        => qry.Append("UPDATE " + tb);

    public static IEnumerable<string> SET(this IEnumerable<string> qry, JsonObject jso)
        => qry.Append("SET " + string.Join(",", jso.Select(v => $"{v.Key}={Quote(v.Value)}")));

    public static IEnumerable<string> INSERT_INTO(this IEnumerable<string> qry, string tb)
        => qry.Append("INSERT INTO " + tb);

    public static IEnumerable<string> NAMES(this IEnumerable<string> qry, IEnumerable<string> names)
        => qry.Append($"({string.Join(",", names)})");

    public static IEnumerable<string> VALUES(this IEnumerable<string> qry, IEnumerable<object> values)
        => qry.Append($"VALUES ({string.Join(",", values.Select(v => Quote(v)))})");

    public static IEnumerable<string> DELETE_FROM(this IEnumerable<string> qry, string tb)
        => qry.Append("DELETE FROM " + tb);

    public static IEnumerable<string> WHERE(this IEnumerable<string> qry, string logic)
        => qry.Append("WHERE " + logic);

    public static string IN(this string name, IEnumerable<Object> values)
        => name + $" IN ({string.Join(",", values.Select(v => Quote(v)))})";

    /// <summary>
    /// None or one condition is returned bare (empty text for none); more are joined and wrapped,
    /// so ["a=1","b=2"] gives "(a=1 AND b=2)".
    /// </summary>
    public static string AND(this IEnumerable<string> logics)
        => logics.Count() <= 1 ? string.Concat(logics) : string.Join(" AND ", logics).CLOSE();

    public static string OR(this IEnumerable<string> logics)
        => logics.Count() <= 1 ? string.Concat(logics) : string.Join(" OR ", logics).CLOSE();

    /// <summary>
    /// Each property becomes key, a space, then the value's text, so the value must carry both
    /// operator and operand.
    /// </summary>
    public static string AND(this JsonObject fliter)
        => fliter.Select(x => $"{x.Key} {x.Value}").AND();

    public static string OR(this JsonObject fliter)
        => fliter.Select(x => $"{x.Key} {x.Value}").OR();

    public static string CLOSE(this string clause)
        => "(" + clause + ")";

    /// <summary>
    /// Items are separated by CRLF unless sp is given.
    /// </summary>
    public static string LINK(this IEnumerable<string> items, string? sp = null)
        => string.Join(sp ?? "\r\n", items);

    public static string Sql_Select(this string tb, string? logic = null)
    {
        // No column names selects *, and FROM carries a leading space, giving "SELECT *\r\n FROM
        // tb".
        IEnumerable<string> sql = new List<string>().SELECT(Array.Empty<string>()).FROM(tb);
        if (!string.IsNullOrEmpty(logic))
        {
            sql = sql.WHERE(logic);
        }

        return sql.LINK();
    }

    public static string Sql_Insert(this string tb, JsonObject jso)
    {
        // Null-valued properties are dropped from both name and value lists, which keeps them
        // aligned, since both Selects enumerate kvs in the same order.
        var kvs = jso.Where(v => v.Value is not null);
        return new List<string>()
            .INSERT_INTO(tb)
            .NAMES(kvs.Select(v => v.Key))
            .VALUES(kvs.Select(v => v.Value!))
            .LINK("\r\n");
    }

    public static string Sql_Update(this string tb, JsonObject kvs, string? logic = null)
    {
        // Unlike Sql_Insert, SET keeps null properties and writes them as NULL.
        IEnumerable<string> sql = new List<string>().UPDATE(tb).SET(kvs);

        if (!string.IsNullOrEmpty(logic))
        {
            sql = sql.WHERE(logic);
        }

        return sql.LINK();
    }

    /// <summary>
    /// Without logic there is no WHERE clause, so the statement applies to every row.
    /// </summary>
    public static string Sql_Delete(this string tb, string? logic = null)
    {
        IEnumerable<string> sql = new List<string>().DELETE_FROM(tb);

        if (!string.IsNullOrEmpty(logic))
        {
            sql = sql.WHERE(logic);
        }

        return sql.LINK();
    }
}
