using System;
using System.Collections.Generic;

namespace BrivoLin.ViewModels.Utils
{
   /// <summary>Class stores state of control (ex. either view model or UI control). State is basically a string, but array can be used
   /// to store other data as type strings as.</summary>
   public partial class VMState
   {
      #region attributes

      private readonly Dictionary<string, string> data = new Dictionary<string, string>();
      #endregion

      #region construction

      /// <summary>
      /// Creates instance of VMState class.
      /// </summary>
      public VMState()
      {
      }
      #endregion

      #region public methods

      /// <summary>
      /// Adds value to the set.
      /// </summary>
      /// <remarks>If key >key< already exists, then value the value of >key< entry is updated to value.</remarks>
      /// <param name="key">Name of the value.</param>
      /// <param name="value">Data to be stored.</param>
      public void AddValue(string key, string value)
      {
         // Null keys and values are rejected so that entries always hold strings.
         if (key == null)
         {
            throw new ArgumentNullException("key");
         }

         if (value == null)
         {
            throw new ArgumentNullException("value");
         }

         if (data.ContainsKey(key))
         {
            data[key] = value;
         }
         else
         {
            data.Add(key, value);
         }
      }

      /// <summary>
      /// Gets state data for specified key.
      /// </summary>
      /// <param name="key">Entry key.</param>
      /// <returns>Value assigned to >key< or empty string.</returns>
      public string GetValue(string key)
      {
         // A missing key gives an empty string, so a stored empty value cannot be told apart from
         // an absent one; a null key throws.
         if (data.ContainsKey(key))
         {
            return data[key];
         }

         return string.Empty;
      }

      /// <summary>
      /// Enumerates entries (key string value) collection.
      /// </summary>
      /// <returns>Entry enumeration.</returns>
      public IEnumerable<KeyValuePair<string, string>> GetEntries()
      {
         // Yields entries in the dictionary's enumeration order, which is not guaranteed; changing
         // the state while enumerating throws.
         foreach (KeyValuePair<string, string> pair in data)
         {
            yield return pair;
         }
      }
      #endregion
   }
}
