/*
 * Tests the SQL text builders: statements with CRLF between clauses, values quoted with inner
 * single quotes doubled, and the joining of IN, AND and OR clauses.
 */
using System.Text.Json.Nodes;
using CsBase;
using Xunit;

public class SqlTest
{
    [Fact]
    public void SelectInsertUpdateAndDeleteTextWithQuotesDoubled()
    {
        Assert.Equal("SELECT *\r\n FROM Users", "Users".Sql_Select());
        Assert.Equal("SELECT *\r\n FROM Users\r\nWHERE id='1'", "Users".Sql_Select("id='1'"));
        var row = new JsonObject { ["name"] = "O'Neil", ["age"] = 3, ["note"] = null };
        // Every value is quoted, numbers too; a null column is left out of the INSERT but set to
        // NULL in the UPDATE.
        Assert.Equal("INSERT INTO Users\r\n(name,age)\r\nVALUES ('O''Neil','3')", "Users".Sql_Insert(row));
        Assert.Equal("UPDATE Users\r\nSET name='O''Neil',age='3',note=NULL\r\nWHERE id='1'", "Users".Sql_Update(row, "id='1'"));
        Assert.Equal("DELETE FROM Users", "Users".Sql_Delete());
        Assert.Equal("DELETE FROM Users\r\nWHERE id='1'", "Users".Sql_Delete("id='1'"));
    }

    [Fact]
    public void InAndOrJoinTheirClauses()
    {
        Assert.Equal("id IN ('1','it''s')", "id".IN(new object[] { 1, "it's" }));
        // A single clause is returned as it is; two or more are wrapped in parentheses.
        Assert.Equal("a=1", new[] { "a=1" }.AND());
        Assert.Equal("(a=1 AND b=2)", new[] { "a=1", "b=2" }.AND());
        Assert.Equal("(a=1 OR b=2)", new[] { "a=1", "b=2" }.OR());
        // From a JsonObject, each clause is the key, a space, then the value.
        Assert.Equal("(a >1 AND b <2)", new JsonObject { ["a"] = ">1", ["b"] = "<2" }.AND());
        Assert.Equal("(a >1 OR b <2)", new JsonObject { ["a"] = ">1", ["b"] = "<2" }.OR());
        // LINK turns the built lines into one text, here SELECT a,b.
        Assert.Equal("SELECT a,b", new string[0].SELECT(new[] { "a", "b" }).LINK());
    }
}
