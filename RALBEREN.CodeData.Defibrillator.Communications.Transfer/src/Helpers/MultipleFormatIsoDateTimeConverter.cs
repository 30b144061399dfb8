/*
 * Reads JSON dates by trying a list of formats in turn and returning the first successful parse.
 */
using System;
using System.Collections.Generic;

using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace RALBEREN.CodeData.Defibrillator.Communications.Transfer.Helpers
{
    class MultipleFormatIsoDateTimeConverter : IsoDateTimeConverter
    {
        private string dateTimeFormat;

        private List<string> _dateTimeFormats;

        /// <summary>
        /// Hides the base format so callers set DateTimeFormats instead; the base value is
        /// overwritten on each read.
        /// </summary>
        [Obsolete("DateTimeFormat is not supported in this class")]
        public new string DateTimeFormat { get => dateTimeFormat; set => dateTimeFormat = value; }

        public List<string> DateTimeFormats { get => _dateTimeFormats; set => _dateTimeFormats = value; }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {

            object readDateTime = null;
            // Formats are tried in list order, so the first one that parses wins.
            foreach (var dateFormat in DateTimeFormats)
            {
                try
                {
                    base.DateTimeFormat = dateFormat;
                    readDateTime = base.ReadJson(reader, objectType, existingValue, serializer);
                    break;
                }
                catch (Exception e)
                {
                    // Only parse failures move on to the next format; any other exception
                    // propagates.
                    if (e is FormatException || e is JsonSerializationException)
                    {
                        continue;
                    }
                    throw;
                }
            }

            // Stays null when the list is empty or every format fails.
            return readDateTime;
        }
    }
}
