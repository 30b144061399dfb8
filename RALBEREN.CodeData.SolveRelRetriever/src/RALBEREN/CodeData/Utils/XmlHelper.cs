using System.Xml.Linq;

namespace RALBEREN.CodeData.Utils
{
    public static class XmlHelper
    {
        /// <summary>Writes the element to path as an XML document, replacing what is there.</summary>
        public static void WriteToFile(XElement element, string path)
        {
            new XDocument(element).Save(path);
        }
    }
}
