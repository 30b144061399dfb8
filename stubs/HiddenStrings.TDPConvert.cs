// Stand-in for the obfuscator's string store of TDPConvert (003, j.ap). The real strings are not part
// of the project and are not decoded: each id comes back as its invariant decimal text.
using System.Globalization;

internal static class j
{
    public static string ap(int id)
    {
        return id.ToString(CultureInfo.InvariantCulture);
    }
}
