using System;
using System.Linq;
using System.Text;

namespace RALBEREN.CodeData.Utils
{
    /// <summary>
    /// Keeps secrets in the settings files from being read at a glance: the UTF-8 bytes are mixed
    /// with a fixed key and written as Base64. It hides; it does not encrypt.
    /// </summary>
    public static class SettingObfuscator
    {
        private static readonly byte[] Key = Encoding.ASCII.GetBytes("SolveRel.Retriever.Settings");

        public static string Obfuscate(string value)
        {
            return value == null ? null : Convert.ToBase64String(Mix(Encoding.UTF8.GetBytes(value)));
        }

        public static string Deobfuscate(string value)
        {
            return value == null ? null : Encoding.UTF8.GetString(Mix(Convert.FromBase64String(value)));
        }

        private static byte[] Mix(byte[] bytes)
        {
            return bytes.Select((b, i) => (byte)(b ^ Key[i % Key.Length])).ToArray();
        }
    }
}
