/*
 * Wraps XmlSerializer for writing objects to files or strings and reading them back. Every method
 * builds a new serializer for T, adding extra_types when it is not null. The file methods close
 * their stream in a finally block even when serialization throws.
 */
using System;
using System.Text;
using System.IO;
using System.Xml.Serialization;
using System.Xml;

namespace BelviLix.Plugins
{
  /// <summary>
  /// XmlSerializer helpers. Pass extra_types when the object graph holds derived types the
  /// serializer cannot find from T. The string forms are also extension methods.
  /// </summary>
  public static class XmlSerializeUtils
  {
    /// <summary>
    /// FileMode.Create overwrites an existing file, and FileShare.None keeps other handles off it
    /// while it is being written.
    /// </summary>
    public static void SerializeObject<T> (T obj, string file_name, Type[] extra_types)
    {
      // Create the output stream.
      FileStream fs = new FileStream(file_name,
        FileMode.Create, FileAccess.Write, FileShare.None);

      // Serialize the file.
      XmlSerializer ser;
      if (extra_types != null)
        ser = new XmlSerializer(typeof(T), extra_types);
      else
        ser = new XmlSerializer(typeof(T));
      try
      {
        ser.Serialize(fs, obj);
      }
      finally
      {
        // Close the file.
        fs.Close();
      }
    }

    public static string SerializeObject<T>(this T obj, Type[] extra_types = null)
    {
      XmlSerializer ser;

      string content = string.Empty;
      if (extra_types != null)
        ser = new XmlSerializer(typeof(T), extra_types);
      else
        ser = new XmlSerializer(typeof(T));

      using (MemoryStream stream = new MemoryStream())
      {
        ser.Serialize(stream, obj);

        // Writing leaves the stream at its end, so it is rewound before the text is read back.
        stream.Position = 0;
        StreamReader sr = new StreamReader(stream);
        content = sr.ReadToEnd();

        stream.Close();
      }

      return content;
    }

    /// <summary>
    /// FileShare.ReadWrite lets the file be opened while another process holds it open for writing;
    /// a missing file throws from the FileStream constructor.
    /// </summary>
    public static T DeserializeObjectFromFile<T> (string file_name, Type[] extra_types = null)
    {
      // Create the input stream.
      FileStream fs = new FileStream(file_name,
        FileMode.Open, FileAccess.Read, FileShare.ReadWrite);

      // Deserialize the version data.
      XmlSerializer ser;
      if (extra_types != null)
        ser = new XmlSerializer(typeof(T), extra_types);
      else
        ser = new XmlSerializer(typeof(T));

      T obj;
      try
      {
        obj = (T) ser.Deserialize(fs);
      }
      finally
      {
        // Close the file.
        fs.Close();
      }

      return obj;
    }

    public static T DeserializeObject<T>(this string xmlContent, Type[] extra_types = null)
    {
      // The string is encoded as UTF-8 bytes for the serializer; as an extension method it can be
      // called as xml.DeserializeObject<T>().
      Byte[] xmlContentBytes = Encoding.UTF8.GetBytes(xmlContent);
      MemoryStream fs = new MemoryStream(xmlContentBytes);

      XmlSerializer ser;
      if (extra_types != null)
        ser = new XmlSerializer(typeof(T), extra_types);
      else
        ser = new XmlSerializer(typeof(T));

      T obj = (T)ser.Deserialize(fs);
      return obj;
    }

    public static bool TryDeserialize<T>(string xmlContent, Type[] extra_types, out T obj) where T : class
    {
      obj = default(T);
      var reader = XmlReader.Create(new StringReader(xmlContent));

      XmlSerializer ser;
      if (extra_types != null)
        ser = new XmlSerializer(typeof(T), extra_types);
      else
        ser = new XmlSerializer(typeof(T));

      // CanDeserialize checks only whether the root element is one this serializer reads; if it is
      // not, the method returns false with obj left null. A matching root with bad content still
      // throws from Deserialize.
      var result = ser.CanDeserialize(reader);
      if (result)
      {
        obj = ser.Deserialize(reader) as T;
      }
      return result;
    }
  }
}
