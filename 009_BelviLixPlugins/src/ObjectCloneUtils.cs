using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Reflection;

namespace BelviLix.Plugins
{
  /// <summary>
  /// Helpers for copying objects.
  /// </summary>
  public class ObjectCloneUtils
  {
    /// <summary>
    /// Clone an object by value
    /// </summary>
    /// <typeparam name="T">Type of the object</typeparam>
    /// <param name="obj">Object to clone</param>
    /// <returns></returns>
    public static T DeepClone<T>(T obj)
    {
        // Every type reachable from obj must be marked [Serializable], or Serialize throws. The
        // copy shares no references with the source.
        using (MemoryStream memStream = new MemoryStream())
        {
            BinaryFormatter binaryFormatter= new BinaryFormatter();
            binaryFormatter.Serialize(memStream, obj);
            memStream.Position = 0;
            return (T)binaryFormatter.Deserialize(memStream);
        }
    }

    /// <summary>
    /// Clone an object by value. Object class should be defined as [Serializable()]
    /// All object properties will be copied regardless of property attribute
    /// </summary>
    /// <param name="obj">The source object</param>
    /// <returns>New object with copied properties value</returns>
    public static object Clone(object obj)
    {
      // A null obj throws here. The type needs a public parameterless constructor for
      // CreateInstance.
      Type ObjType = obj.GetType();
      object CpObj = Activator.CreateInstance(ObjType);
      PropertyInfo[] properties = ObjType.GetProperties();

      foreach (PropertyInfo property in properties)
      {
        // Only public properties that can be read and written are copied. A property whose type is
        // not serializable is left at the new object's default.
        if (property.CanRead && property.CanWrite)
          if (property.PropertyType.IsSerializable)
            property.SetValue(CpObj, property.GetValue(obj, null), null);
      }

      return CpObj;
    }
  }
}
