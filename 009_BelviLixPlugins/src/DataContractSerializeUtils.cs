/*
 * Writes a type's XML schema, or an instance of it, to a file using data contract serialization,
 * and reads an instance back. Each method opens its own file stream and closes it in a finally
 * block, so the file is released even when the serializer throws.
 */
using System.Runtime.Serialization;
using System.Xml.Schema;
using System.IO;
using System.Xml;

namespace BelviLix.Plugins
{
  public class DataContractSerializeUtils
  {
    public static void WriteObjectSchema<T>(string file_name)
    {
      XsdDataContractExporter exporter = new XsdDataContractExporter();
      // When the type cannot be exported nothing is done and no file is created.
      if (exporter.CanExport(typeof(T)))
      {
        FileStream fs = new FileStream(file_name, FileMode.Create);
        exporter.Export(typeof(T));
        try
        {
          // Only the schemas in the namespace of T's root element are written, one after another
          // into the same stream.
          foreach (XmlSchema schema in exporter.Schemas.Schemas(exporter.GetRootElementName(typeof(T)).Namespace))
          {
            schema.Write(fs);
          }
        }
        finally
        {
          fs.Close();
        }
      }
    }

    public static void SerializeObject<T>(T obj, string file_name)
    {
      // Create the output stream.
      FileStream fs = new FileStream(file_name,
        FileMode.Create, FileAccess.Write, FileShare.None);

      // Serialize the file.
      DataContractSerializer ser =
        new DataContractSerializer(typeof(T));
      try
      {
        ser.WriteObject(fs, obj);
      }
      finally
      {
        // Close the file.
        fs.Close();
      }
    }

    public static T DeserializeObject<T>(string file_name)
    {
      // Create the input stream.
      FileStream fs = new FileStream(file_name,
          FileMode.Open, FileAccess.Read, FileShare.ReadWrite);

      // Deserialize the version data.
      XmlDictionaryReader reader =
          XmlDictionaryReader.CreateTextReader(fs,
              new XmlDictionaryReaderQuotas());
      DataContractSerializer ser =
          new DataContractSerializer(typeof(T));
      T obj;
      try
      {
        // Passing true makes the serializer check that the root element's name and namespace match
        // T's contract before reading.
        obj = (T)ser.ReadObject(reader, true);
      }
      finally
      {
        // Close the file.
        reader.Close();
        fs.Close();
      }
      return obj;
    }
  }
}
