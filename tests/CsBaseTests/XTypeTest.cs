/*
 * Tests moving property values between objects through a property filter, and the XType cache that
 * backs it. The filter NameOrAge also names Secret, but Secret carries JsonIgnore, so the test
 * expects it never to be read or written.
 */
using System;
using System.Linq;
using System.Reflection;
using CsBase;
using Xunit;

public class Person
{
    public string Name { get; set; } = "";
    public int Age { get; set; }
    public string City { get; set; } = "";
    [System.Text.Json.Serialization.JsonIgnore]
    public string Secret { get; set; } = "";
    public string ReadOnly => Name;
}

public class Student : Person { }

public class XTypeTest
{
    static bool NameOrAge(PropertyInfo p) => p.Name is "Name" or "Age" or "Secret";

    [Fact]
    public void ToMapAndCopyFromMoveOnlyTheChosenProperties()
    {
        var person = new Person { Name = "Ann", Age = 30, City = "Oslo", Secret = "s" };
        // ToMap keeps declaration order, Name before Age.
        Assert.Equal(new[] { ("Name", (object)"Ann"), ("Age", 30) }, person.ToMap(NameOrAge).Select(kv => (kv.Key, kv.Value)));
        var other = new Person { City = "Rome" }.CopyFrom(person, NameOrAge);
        // City keeps Rome because the filter leaves it out, and Secret stays empty.
        Assert.Equal(("Ann", 30, "Rome", ""), (other.Name, other.Age, other.City, other.Secret));
        object boxed = new Person();
        boxed.CopyFrom((object)person, NameOrAge);
        Assert.Equal("Ann", ((Person)boxed).Name);
        // The object overload rejects a source of a different type, even a subclass, with
        // ArgumentException.
        Assert.Throws<ArgumentException>(() => boxed.CopyFrom((object)new Student(), NameOrAge));
        var set = new Person { City = "Rome" }.SetFrom("{\"Name\":\"Bo\",\"Age\":5,\"City\":\"Paris\"}", NameOrAge);
        // SetFrom reads JSON but sets only the filtered properties, so City stays Rome.
        Assert.Equal(("Bo", 5, "Rome"), (set.Name, set.Age, set.City));
        Assert.Equal("Bo", ((Person)((object)new Person()).SetFrom("{\"Name\":\"Bo\"}", NameOrAge)).Name);
    }

    [Fact]
    public void XTypeIsCachedPerTypeAndPropertyListAndReadsAndWritesByName()
    {
        var xt = typeof(Person).CreateXType(NameOrAge);
        // Leaving out only City picks the same list as NameOrAge, Name and Age, so the same cached
        // XType comes back.
        Assert.Same(xt, XType.Create(typeof(Person), p => p.Name != "City"));
        Assert.NotSame(xt, typeof(Person).CreateXType(p => true));
        Assert.Equal("Person:(Name,Age)", xt.Key);
        var person = new Person();
        xt.Set(person, "Age", 7);
        Assert.Equal(7, xt.Get(person, "Age"));
        // Names outside the list read as null rather than throwing.
        Assert.Null(xt.Get(person, "City"));
        Assert.Null(xt["City"]);
        // Set does not convert: a string given for an int throws InvalidCastException.
        Assert.Throws<InvalidCastException>(() => xt.Set(person, "Age", "seven"));
    }
}
