/*
 * Unit tests for the TorlaBex helpers: logging, buffer copies, conversion of strings to numbers,
 * colours, vectors and enums and back, enum counting, random ranges, text encoding, id generation,
 * Unix time, MD5 and the typed PDTable. Capture points both console writers at one StringWriter
 * and restores them in finally, so text from either stream can be asserted. The constructor fixes
 * the invariant culture for every test, and the round trip test switches to a German culture on
 * purpose.
 */
using System;
using System.Globalization;
using TorlaBex;
using UnityEngine;
using Xunit;

public class TorlaBexTests
{
    public TorlaBexTests()
    {
        // Float text and float parsing follow the current culture.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
    }

    // The stand-in's Debug writes to the console: Log to stdout, LogError to stderr after "Error: ".
    private static string Capture(Action action)
    {
        var oldOut = Console.Out;
        var oldErr = Console.Error;
        var w = new System.IO.StringWriter();
        Console.SetOut(w);
        Console.SetError(w);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(oldOut);
            Console.SetError(oldErr);
        }
        // TrimEnd drops the trailing newline so the patterns can anchor with $.
        return w.ToString().TrimEnd();
    }

    [Fact]
    public void DebugLog_StampsTimeAndTypeName()
    {
        var log = Capture(() => DebugLog.Log(typeof(PDTable), "hello"));
        // The timestamp is the current time, so only its shape is matched; the type is written
        // with its full namespace.
        Assert.Matches(@"^\[\d{4}/\d\d/\d\d \d\d:\d\d:\d\d\] \(TorlaBex\.PDTable\) hello$", log);
        var err = Capture(() => DebugLog.Error("boom"));
        Assert.Matches(@"^Error: \[\d{4}/\d\d/\d\d \d\d:\d\d:\d\d\] boom$", err);
    }

    [Fact]
    public void BufferHelper_Copy_CopiesTheOverlap()
    {
        byte[] dst = new byte[4];
        // The source is longer than the 4 byte target, so only the first 4 bytes are copied and
        // the call still reports success.
        Assert.True(BufferHelper.Copy(new byte[] { 1, 2, 3, 4, 5, 6 }, dst));
        Assert.Equal(new byte[] { 1, 2, 3, 4 }, dst);
        Assert.False(BufferHelper.Copy(null, dst));
        dst = new byte[8];
        // Copies 2 bytes from source index 2 to target index 6, ending exactly at the target's
        // last byte.
        Assert.True(BufferHelper.Copy(new byte[] { 1, 2, 3, 4 }, 2, dst, 6, 2));
        Assert.Equal(new byte[] { 0, 0, 0, 0, 0, 0, 3, 4 }, dst);
    }

    [Theory]
    [InlineData(4, 0, 1, "srcIndex is overflow")]
    [InlineData(0, 8, 1, "destIndex is overflow")]
    [InlineData(1, 0, 4, "the length is bigger than srcBuffer copy")]
    [InlineData(0, 6, 3, "the length is bigger than destBuffer copy")]
    public void BufferHelper_Copy_BadRangeLogsAndCopiesNothing(int si, int di, int len, string msg)
    {
        byte[] dst = new byte[8];
        bool ok = true;
        var log = Capture(() => ok = BufferHelper.Copy(new byte[] { 1, 2, 3, 4 }, si, dst, di, len));
        Assert.False(ok);
        Assert.EndsWith(msg, log);
        // The target staying all zero shows the range checks run before any byte is copied.
        Assert.All(dst, b => Assert.Equal(0, b));
    }

    [Theory]
    [InlineData("42", 42)]
    [InlineData("0x1F", 31)]
    [InlineData("abc", 5)]
    [InlineData("", 5)]
    public void ConvertHelper_StringToInt(string text, int expected)
    {
        Assert.Equal(expected, ConvertHelper.StringToInt(text, 5));
    }

    [Fact]
    public void ConvertHelper_NumbersBoolsStrings()
    {
        Assert.Equal(uint.MaxValue, ConvertHelper.StringToUInt("0xFFFFFFFF", 0));
        // -1 is out of range for uint and gives the default 9 rather than wrapping.
        Assert.Equal(9u, ConvertHelper.StringToUInt("-1", 9));
        // All-ones hex reads back as -1 for a signed 64-bit value.
        Assert.Equal(-1L, ConvertHelper.StringToInt64("0xFFFFFFFFFFFFFFFF", 0));
        Assert.Equal(5000000000L, ConvertHelper.StringToInt64("5000000000", 0));
        Assert.Equal(1.5f, ConvertHelper.StringToFloat("1.5", 0));
        float f = 0;
        // A failed float parse logs the text in quotes and returns the default.
        Assert.Contains("'x'", Capture(() => f = ConvertHelper.StringToFloat("x", 2)));
        Assert.Equal(2f, f);
        Assert.Equal(0.25, ConvertHelper.StringToDouble("0.25", 0));
        // '1e' has no exponent digits, so it fails and gives the default 3.
        Assert.Equal(3.0, ConvertHelper.StringToDouble("1e", 3));
        // Surrounding spaces and letter case are ignored when reading a bool.
        Assert.True(ConvertHelper.StringToBool(" TRUE ", false));
        Assert.True(ConvertHelper.StringToBool("1", true));
        // Only an empty string falls back; a single space is returned as it is.
        Assert.Equal("d", ConvertHelper.StringToString("", "d"));
        Assert.Equal(" ", ConvertHelper.StringToString(" ", "d"));
    }

    [Fact]
    public void ConvertHelper_Arrays_ParseEachPiece()
    {
        // An empty piece becomes the default, 9 here, while an empty whole string gives null
        // rather than an empty array.
        Assert.Equal(new[] { 1, 9, 3 }, ConvertHelper.StringToIntArray("1,,3", 9, ','));
        Assert.Null(ConvertHelper.StringToIntArray("", 9, ','));
        // -2 fails as a uint and becomes the default 7.
        Assert.Equal(new uint[] { 1, 7 }, ConvertHelper.StringToUIntArray("1|-2", 7, '|'));
        Assert.Equal(new long[] { 16, 2 }, ConvertHelper.StringToInt64Array("0x10;2", 0, ';'));
        Assert.Equal(new[] { 0.5f, 4f }, ConvertHelper.StringToFloatArray("0.5,4", 0, ','));
        Assert.Equal(new[] { 1.25, -1 }, ConvertHelper.StringToDoubleArray("1.25,?", -1, ','));
        // 'yes' is not a bool, so it takes the default true.
        Assert.Equal(new[] { true, false, true }, ConvertHelper.StringToBoolArray("true,False,yes", true, ','));
        // String arrays keep empty pieces instead of substituting the default.
        Assert.Equal(new[] { "a", "", "c" }, ConvertHelper.StringToStringArray("a,,c", "d", ','));
        Assert.Null(ConvertHelper.StringToStringArray(null, "d", ','));
    }

    [Fact]
    public void ConvertHelper_VectorsAndQuaternion()
    {
        Vector2 v2 = ConvertHelper.StringToVector2("1,-2", Vector2.zero);
        Assert.Equal((1f, -2f), (v2.x, v2.y));
        Vector3 v3 = ConvertHelper.StringToVector3("1,2.5,3", Vector3.zero);
        Assert.Equal((1f, 2.5f, 3f), (v3.x, v3.y, v3.z));
        Quaternion q = ConvertHelper.StringToQuaternion("0.5,0,0,2", Quaternion.identity);
        Assert.Equal((0.5f, 0f, 0f, 2f), (q.x, q.y, q.z, q.w));

        Vector3 def = new Vector3(7, 8, 9);
        // A wrong count of parts, or any bad part, returns the whole default rather than a partly
        // filled vector; a three part quaternion keeps identity, whose w is 1.
        Assert.Equal(7f, ConvertHelper.StringToVector3("1,2", def).x);
        Assert.Equal(7f, ConvertHelper.StringToVector3("1,b,3", def).x);
        Assert.Equal(4f, ConvertHelper.StringToVector2("1,2,3", new Vector2(4, 4)).x);
        Assert.Equal(1f, ConvertHelper.StringToQuaternion("1,0,0", Quaternion.identity).w);
    }

    [Theory]
    [InlineData("1,0", 1, 0, 0, 1)]
    [InlineData("1,2,3,4,5", 0.1f, 0.1f, 0.1f, 0.1f)]
    [InlineData("1,x", 0.1f, 0.1f, 0.1f, 0.1f)]
    public void ConvertHelper_StringToColor(string text, float r, float g, float b, float a)
    {
        AssertColor(ConvertHelper.StringToColor(text, Grey), r, g, b, a);
    }

    [Theory]
    [InlineData("255,128,0", 1, 0.502f, 0, 1)]
    [InlineData("256,0,0", 0.1f, 0.1f, 0.1f, 0.1f)]
    [InlineData("#FF8000", 1, 0.502f, 0, 1)]
    [InlineData("#FF800080", 1, 0.502f, 0, 0.502f)]
    [InlineData("#F", 15 / 255f, 0, 0, 1)]
    [InlineData("#GG0000", 0.1f, 0.1f, 0.1f, 0.1f)]
    public void ConvertHelper_StringToColorByteOrHex(string text, float r, float g, float b, float a)
    {
        AssertColor(ConvertHelper.StringToColorByteOrHex(text, Grey), r, g, b, a);
    }

    [Fact]
    public void ConvertHelper_ColorHex_NeedsItsOwnForm()
    {
        // Without the leading '#' the hex text is refused and the default comes back.
        AssertColor(ConvertHelper.StringToColorHex("FF8000", Grey), 0.1f, 0.1f, 0.1f, 0.1f);
    }

    [Fact]
    public void ConvertHelper_Enums()
    {
        // Names match case-sensitively, so 'bool' fails, and a numeric string is read as the value
        // 1.
        Assert.Equal(EPDType.Bool, ConvertHelper.StringToEnum("Bool", EPDType.Unknow));
        Assert.Equal(EPDType.Int, ConvertHelper.StringToEnum("1", EPDType.Unknow));
        Assert.Equal(EPDType.Unknow, ConvertHelper.StringToEnum("bool", EPDType.Unknow));
        Assert.Equal("Table", ConvertHelper.EnumToString(EPDType.Table));
        // A value with no name is written as its number.
        Assert.Equal("99", ConvertHelper.EnumToString((EPDType)99));
    }

    [Fact]
    public void ConvertHelper_ValuesToStrings_RoundTrip()
    {
        Assert.Equal("-5", ConvertHelper.IntToString(-5));
        Assert.Equal("4294967295", ConvertHelper.UIntToString(uint.MaxValue));
        Assert.Equal("-5000000000", ConvertHelper.Int64ToString(-5000000000L));
        Assert.Equal("1.5", ConvertHelper.FloatToString(1.5f));
        Assert.Equal("0.125", ConvertHelper.DoubleToString(0.125));
        Assert.Equal("True", ConvertHelper.BoolToString(true));

        // Vectors keep '.' decimal points even in a culture that writes 1.5 as "1,5".
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        string v = ConvertHelper.Vector3ToString(new Vector3(1, -2.5f, 0));
        // Components are joined with commas and keep '.' as the decimal point, and parsing reads
        // them back under the same culture.
        Assert.Equal("1,-2.5,0", v);
        Assert.Equal(-2.5f, ConvertHelper.StringToVector3(v, Vector3.zero).y);
        string q = ConvertHelper.QuaternionToString(new Quaternion(0, 0.5f, 0, 1));
        Assert.Equal("0,0.5,0,1", q);
        Assert.Equal(0.5f, ConvertHelper.StringToQuaternion(q, Quaternion.identity).y);
    }

    [Fact]
    public void EnumHelper_GetMenberCount_CountsValues()
    {
        // Twin declares three names, two of which share the value 1, and the count is 3, so names
        // are counted rather than distinct values.
        Assert.Equal(15, EnumHelper.GetMenberCount<EPDType>());
        Assert.Equal(3, EnumHelper.GetMenberCount<Twin>());
    }

    [Fact]
    public void RandomHelper_NextInt_StaysInHalfOpenRange()
    {
        // The upper bound is exclusive, so 5 to 6 can only give 5; a minimum above the maximum
        // throws.
        Assert.Equal(5, RandomHelper.NextInt(5, 6));
        Assert.Throws<ArgumentOutOfRangeException>(() => RandomHelper.NextInt(3, 1));
    }

    [Fact]
    public void StringHelper_Utf8AndAscii()
    {
        byte[] bytes = StringHelper.ToUTF8Byte("héllo");
        // 'é' takes two UTF-8 bytes, so five characters give 6 bytes.
        Assert.Equal(6, bytes.Length);
        byte[] padded = new byte[10];
        Array.Copy(bytes, padded, bytes.Length);
        // The zero bytes after the text are dropped on decoding.
        Assert.Equal("héllo", StringHelper.FromUTF8Byte(padded));
        Assert.Equal("", StringHelper.FromUTF8Byte(null));
        // 'é' has no ASCII code and becomes '?', which is 63.
        Assert.Equal(new byte[] { 97, 63 }, StringHelper.ToASCIIByte("aé"));
    }

    [Fact]
    public void UIntIDGenerator_CountsWrapsToOneAndResets()
    {
        var gen = new UIntIDGenerator();
        Assert.Equal(1u, gen.New());
        Assert.Equal(2u, gen.New());
        // Reset starts the count again from 1.
        gen.Reset();
        Assert.Equal(1u, gen.New());
        // Counting up to uint.MaxValue takes too long: start just below it.
        typeof(UIntIDGenerator).GetField("mIDSeed", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
            .SetValue(gen, uint.MaxValue - 1);
        Assert.Equal(uint.MaxValue, gen.New());
        // After uint.MaxValue the next id is 1, skipping 0.
        Assert.Equal(1u, gen.New());
    }

    [Fact]
    public void UnixTime_BothDirectionsAndTryForms()
    {
        DateTime t = new DateTime(2001, 9, 9, 1, 46, 40);
        Assert.Equal(1000000000L, UnixTime.DateTimeToTimestamp(t));
        // A time before the epoch gives a negative count; one day is -86400 seconds.
        Assert.Equal(-86400L, UnixTime.TryDateTimeToTimestamp(new DateTime(1969, 12, 31), 5));
        // 1.5 seconds gives 2, so the fraction is not truncated.
        Assert.Equal(2L, UnixTime.DateTimeToTimestamp(new DateTime(1970, 1, 1).AddSeconds(1.5)));
        Assert.Equal(t, UnixTime.TimestampToDateTime(1000000000L));
        DateTime def = new DateTime(2000, 1, 1);
        // long.MaxValue seconds is outside DateTime's range, so the Try form returns the default.
        Assert.Equal(def, UnixTime.TryTimestampToDateTime(long.MaxValue, def));
        // long.MinValue gives the epoch itself in the non-Try form.
        Assert.Equal(new DateTime(1970, 1, 1), UnixTime.TimestampToDateTime(long.MinValue));
    }

    [Fact]
    public void MD5_ComputeHash_MatchesKnownDigest()
    {
        Assert.Equal("900150983cd24fb0d6963f7d28e17f72",
            Convert.ToHexString(TorlaBex.Hash.MD5.ComputeHash(StringHelper.ToUTF8Byte("abc"))).ToLowerInvariant());
    }

    [Fact]
    public void PDTable_TypedGetSetAndDefaults()
    {
        var t = new PDTable();
        var o = new object();
        t.SetInt("i", -3);
        t.SetUInt("u", 7);
        t.SetString("s", "x");
        t.SetBool("b", true);
        t.SetObject("o", o);
        // Setting an existing key with the same type overwrites it, so 4 replaces -3.
        t.SetInt("i", 4);
        Assert.Equal(4, t.GetInt("i"));
        Assert.Equal(7u, t.GetUInt("u"));
        Assert.Equal("x", t.GetString("s"));
        Assert.True(t.GetBool("b"));
        Assert.Same(o, t.GetObject("o"));
        Assert.Same(o, t.GetObject<object>("o"));
        // The typed GetObject returns null when the stored object is not of the requested type.
        Assert.Null(t.GetObject<string>("o"));

        // Missing keys give the passed default, or 0, the empty string and so on for the forms
        // without one.
        Assert.Equal(9, t.GetInt("none", 9));
        Assert.Equal(0u, t.GetUInt("none"));
        Assert.Equal("", t.GetString("none"));
        Assert.True(t.GetBool("none", true));
        Assert.Equal("d", t.GetObject("none", "d"));
        Assert.Equal(EPDType.Enum, t.GetEnum("i", EPDType.Enum));
        // Reading a string key as an int gives the default, 6.
        Assert.Equal(6, t.GetInt("s", 6));
    }

    [Fact]
    public void PDTable_SetOfAnotherTypeReplacesHolder_EmptyKeysIgnored()
    {
        var t = new PDTable();
        t.SetString("a", "x");
        // A set of another type replaces the holder, so the string is gone and reading it as a
        // string gives the default.
        t.SetInt("a", 1);
        Assert.Equal(1, t.GetInt("a"));
        Assert.Equal("d", t.GetString("a", "d"));
        t.SetBool("a", true);
        Assert.Equal(-1, t.GetInt("a", -1));
        Assert.True(t.GetBool("a"));

        // Null or empty keys are not stored, and reads with them return the default.
        t.SetInt(null, 1);
        t.SetString("", "x");
        Assert.Equal(2, t.GetInt(null, 2));
        Assert.Equal("d", t.GetString("", "d"));
    }

    private enum Twin { A = 1, B = 1, C }

    /// <summary>
    /// Every parse that fails in the colour rows returns this, so 0.1 in all channels marks a
    /// failure.
    /// </summary>
    private static readonly Color Grey = new Color(0.1f, 0.1f, 0.1f, 0.1f);

    /// <summary>
    /// Compares to 3 decimal places, so 128 / 255 matches 0.502.
    /// </summary>
    private static void AssertColor(Color c, float r, float g, float b, float a)
    {
        Assert.Equal(r, c.r, 3);
        Assert.Equal(g, c.g, 3);
        Assert.Equal(b, c.b, 3);
        Assert.Equal(a, c.a, 3);
    }
}
