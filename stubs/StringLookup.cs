// Stand-in for the obfuscator's string store of the Retriever (004). The real strings are not part
// of the project and are not decoded: each id comes back as its invariant decimal text.
using System.Globalization;

internal static class StringLookup
{
    public static string Get(int id)
    {
        return id.ToString(CultureInfo.InvariantCulture);
    }
}
