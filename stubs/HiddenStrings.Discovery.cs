// Stand-in for the obfuscator's string store of 005 (i.al). The real strings are not part of the
// project and are not decoded: each id comes back as its invariant decimal text.
using System.Globalization;

internal static class i
{
    public static string al(int id)
    {
        return id.ToString(CultureInfo.InvariantCulture);
    }
}
