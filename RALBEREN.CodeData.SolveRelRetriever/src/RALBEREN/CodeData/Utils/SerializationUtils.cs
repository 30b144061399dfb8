/*
 * Turns a T into XML text and back through one XmlSerializer, built once per T in the static
 * field: ToXml serializes into a StringWriter, and FromXml deserializes a string and casts the
 * result to T.
 */
using System.IO;
using System.Xml.Serialization;

namespace RALBEREN.CodeData.Utils
{
    public static class SerializationUtils<T>
    {
        private static readonly XmlSerializer Serializer = new XmlSerializer(typeof(T));

        public static string ToXml(T value)
        {
            using (var writer = new StringWriter())
            {
                Serializer.Serialize(writer, value);
                return writer.ToString();
            }
        }

        public static T FromXml(string xml)
        {
            using (var reader = new StringReader(xml))
            {
                return (T)Serializer.Deserialize(reader);
            }
        }
    }
}
