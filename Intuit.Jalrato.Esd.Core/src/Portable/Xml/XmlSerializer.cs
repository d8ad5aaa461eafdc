using System.IO;
using System.Text;
using System.Xml;

namespace Intuit.Jalrato.Esd.Core.Portable.Xml
{
    /// <summary>
    /// Turns the data contracts (e.g. DeliveryPackageData) into XML text and back.
    /// </summary>
    public static class XmlSerializer
    {
        public static string ToXml(object data)
        {
            var settings = new XmlWriterSettings { OmitXmlDeclaration = true, Encoding = new UTF8Encoding(false) };
            using (var text = new StringWriter())
            {
                using (var writer = XmlWriter.Create(text, settings))
                {
                    new System.Xml.Serialization.XmlSerializer(data.GetType()).Serialize(writer, data);
                }
                return text.ToString();
            }
        }

        /// <summary>
        /// Reads xml into a new object of the type of prototype, which is only used for its type.
        /// </summary>
        public static object FromXml(object prototype, string xml)
        {
            using (var reader = new StringReader(xml))
            {
                return new System.Xml.Serialization.XmlSerializer(prototype.GetType()).Deserialize(reader);
            }
        }
    }
}
