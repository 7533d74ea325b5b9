/*
 * Saves any serializable object to an XML file and loads XmlData back from one. The writer takes
 * its serializer from the object's runtime type, so only XmlData files round-trip through the
 * reader.
 */
using System;
using System.Xml.Serialization;

namespace PreciseWind
{
    class XmlManager
    {
        public static void XmlDataWriter(object obj, String filename)
        {
            XmlSerializer xs = new XmlSerializer(obj.GetType());
            // StreamWriter creates the file or overwrites an existing one.
            System.IO.TextWriter writer = new System.IO.StreamWriter(filename);
            xs.Serialize(writer, obj);
            writer.Close();
        }
        public static XmlData XmlDataReader(String filename)
        {
            XmlSerializer xs = new XmlSerializer(typeof(XmlData));
            using (System.IO.FileStream file = new System.IO.FileStream(filename, System.IO.FileMode.Open,
                      System.IO.FileAccess.Read))
            {
                return (XmlData)xs.Deserialize(file);
            }
        }
    }
}
