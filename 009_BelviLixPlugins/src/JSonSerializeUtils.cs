/*
 * Converts objects to and from JSON text with DataContractJsonSerializer, using UTF-8 for the
 * bytes in both directions.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using System.Runtime.Serialization.Json;

namespace BelviLix.Plugins
{
  public class JSonSerializeUtils
  {
    public static String SerializeObject<T>(T t)
    {
      // The serializer is built for the runtime type of t rather than T, so a derived object is
      // written as its own type.
      var serializer = new DataContractJsonSerializer(t.GetType());
      var ms = new MemoryStream();
      serializer.WriteObject(ms, t);
      string retVal = Encoding.UTF8.GetString(ms.ToArray());
      ms.Close();
      return retVal;
    }

    public static T DeserializeObject<T> (string jsonString)
    {
      var serializer = new DataContractJsonSerializer(typeof(T));
      var ms = new MemoryStream(Encoding.UTF8.GetBytes(jsonString));
      T t = (T)serializer.ReadObject(ms);
      return t;
    }
  }
}
