/*
 * Formats numbers, 3D points and vectors as culture-independent text, joins and splits
 * space-separated value lists, clamps comparable values and upcasts list elements.
 * GetSpaceDelimeteredString relies on NPVtoString for each item, while
 * GetListFromSpaceDelimeteredString parses the reverse only for IConvertible element types.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Media.Media3D;
using System.Windows;
using System.Globalization;

namespace BelviLix.Plugins
{
  public class TypeConversion
  {
      public static string NPVtoString<T>(T obj)
      {
          StringBuilder val = new StringBuilder();
          // Floating-point values use the invariant culture, so the decimal separator is always a
          // period; a point (1.5, 2, 3) becomes "1.5 2 3" on any machine.
          if (obj is Point3D)
          {
              Point3D p = (Point3D)(object)obj;
              val.AppendFormat("{0} {1} {2}", p.X.ToString(CultureInfo.InvariantCulture), p.Y.ToString(CultureInfo.InvariantCulture), p.Z.ToString(CultureInfo.InvariantCulture));
          }
          else if (obj is Vector3D)
          {
              Vector3D p = (Vector3D)(object)obj;
              val.AppendFormat("{0} {1} {2}", p.X.ToString(CultureInfo.InvariantCulture), p.Y.ToString(CultureInfo.InvariantCulture), p.Z.ToString(CultureInfo.InvariantCulture));
          }
          else if (obj is double)
          {
              val.Append(((double)(object)obj).ToString(CultureInfo.InvariantCulture));          
          }
          else if (obj is float)
          {
              val.Append(((float)(object)obj).ToString(CultureInfo.InvariantCulture));
          }
          else if (obj is decimal)
          {
              val.Append(((decimal)(object)obj).ToString(CultureInfo.InvariantCulture));
          }
          else
          {
              val.Append(obj.ToString());
          }
          return val.ToString();
      }

      public static string GetSpaceDelimeteredString<T>(IEnumerable<T> vals)
      {
          StringBuilder resultStr = new StringBuilder();
          foreach(T val in vals)
          {
            // A space goes before every item but the first, so there is no leading or trailing
            // space; two points give six numbers, for example "1 2 3 4 5 6".
            if (resultStr.Length > 0)
              resultStr.Append(" ");
            resultStr.Append(NPVtoString(val));
          }

          return resultStr.ToString();
      }

      public static List<T> GetListFromSpaceDelimeteredString<T> (string vals) where T : IConvertible
      {
          List<T> resultList = new List<T>();
          if (!string.IsNullOrEmpty(vals))
          {
              // The text is split on single spaces, and each piece must convert to T under the
              // invariant culture or ChangeType throws; "1.5 2" read as double gives [1.5, 2].
              string[] data = vals.Split(' ');
              for (int i = 0; i < data.Length; i++)
              {
                  resultList.Add((T) Convert.ChangeType(data[i], typeof(T), CultureInfo.InvariantCulture));
              }
          }
          return resultList;
      }

      public static T Clamp<T>(T value, T min, T max) where T: System.IComparable<T> 
      {
          // A value below min returns min and a value above max returns max; Clamp(5, 0, 3)
          // returns 3.
          if (value.CompareTo(min) < 0)
              return min;

          if (value.CompareTo(max) > 0)
              return max;

          return value;
      }

      public static IEnumerable<I> ConvertCollectionToCollectionOf<T, I>(IList<T> lst) where T: I
      {
          foreach (I item in lst)
              yield return item;
      }
  }
}
