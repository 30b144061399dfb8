using System;
using System.IO;

namespace RALBEREN.CodeData.Parser
{
    public static class ParserExtensions
    {
        /// <summary>Separates the device type from the rest of a 12-lead file's name.</summary>
        public const char DeviceTypeSeparator = '_';

        /// <summary>
        /// The device a 12-lead file came from, read from the name that TwelveLeadFileManager
        /// gives it ("PCRSeries5_..."). A file named otherwise came from a monitor's serial or
        /// folder source, so it counts as PCRSeries5.
        /// </summary>
        public static DefibType FileNameToDeviceType(string filePath)
        {
            string name = Path.GetFileName(filePath) ?? string.Empty;
            int separator = name.IndexOf(DeviceTypeSeparator);
            DefibType type;
            if (separator > 0 && Enum.TryParse(name.Substring(0, separator), false, out type) && Enum.IsDefined(typeof(DefibType), type))
                return type;
            return DefibType.PCRSeries5;
        }
    }
}
