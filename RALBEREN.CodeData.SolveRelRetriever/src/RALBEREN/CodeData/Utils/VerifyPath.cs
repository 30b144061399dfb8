using System;
using System.Linq;

namespace RALBEREN.CodeData.Utils
{
    public static class VerifyPath
    {
        /// <summary>The first of the candidate extensions that the path ends with, else the fallback.</summary>
        public static string Extension(string path, string[] candidates, string fallback)
        {
            return candidates.FirstOrDefault(c => path.EndsWith(c, StringComparison.Ordinal)) ?? fallback;
        }
    }
}
