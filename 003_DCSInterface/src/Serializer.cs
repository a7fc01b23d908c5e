/*
 * Converts objects to and from XML with XmlSerializer. Serializing uses the object's runtime type
 * and deserializing uses T, so T must match the root element that was written.
 */
using System.IO;
using System.Xml.Serialization;

namespace DCS.Common
{
    /// <summary>
    /// XML序列化帮助类
    /// </summary>
    public static class Serializer
    {
        /// <summary>
        /// 将对象序列化为XML文本
        /// </summary>
        public static string XmlSerialize(object obj)
        {
            using (StringWriter sw = new StringWriter())
            {
                // StringWriter reports UTF-16, so the XML declaration written here says utf-16
                // whatever encoding is used to store the text later.
                new XmlSerializer(obj.GetType()).Serialize(sw, obj);
                return sw.ToString();
            }
        }

        /// <summary>
        /// 将XML文本反序列化为对象
        /// </summary>
        public static T DeXmlSerialize<T>(string xml)
        {
            using (StringReader sr = new StringReader(xml))
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(sr);
            }
        }
    }
}
