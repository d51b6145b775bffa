/*
 * Holds one XML string. Serialize overwrites it with the XmlSerializer form of a value and returns
 * true. Deserialize reads the current string back as T, building a new XmlSerializer on each call.
 */
using System.IO;
using System.Xml.Serialization;

namespace DRAREREX.Serialization
{
    /// <summary>
    /// Сериализация в строку XML и из неё (XmlSerializer)
    /// </summary>
    public class XmlStringSerializer<T> : ISerializer<T>
    {
        /// <summary>
        /// Starts as the constructor's string and changes only through Serialize.
        /// </summary>
        private string _xml;

        public XmlStringSerializer(string xml)
        {
            _xml = xml;
        }

        public static string ToXML(T value)
        {
            using (StringWriter writer = new StringWriter())
            {
                new XmlSerializer(typeof(T)).Serialize(writer, value);
                return writer.ToString();
            }
        }

        /// <summary>
        /// Заменяет хранимую строку XML строкой значения
        /// </summary>
        public bool Serialize(T value)
        {
            _xml = ToXML(value);
            return true;
        }

        public T Deserialize()
        {
            using (StringReader reader = new StringReader(_xml))
                return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
        }
    }
}
