using System;
using System.IO;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace BelviLix.Plugins
{
    public class Utils
    {
        /// <summary>
        /// Each value is a separate bit, so combinations can be tested with HasFlag. The other
        /// names of each value are those of the Revit layer and the selection views; a system for
        /// both heating and cooling water (kHVACPipe) has both bits.
        /// </summary>
        [Flags]
        public enum PipeSystemType
        {
            NONE = 1, kOtherPipe = 1, Value = 1,
            COOLING = 2, Cooling = 2, kSupplyChiledhWaterPipe = 2, Sanitary = 2,
            HEATING = 4, Heating = 4, kSupplyHotWaterPipe = 4, HeatingSupply = 4,
            kHVACPipe = HEATING | COOLING,
            BOTH = 8
        };

        #region Methods

        //======================================================================================================================================
        public static string GetApplicationTempPath(string applicationName)
        {
            // GetTempPath already ends with a separator, so a plain concatenation is enough.
            string tempFolder = Path.GetTempPath() + applicationName;
            if (!Directory.Exists(tempFolder))
            {
                try
                {
                    Directory.CreateDirectory(tempFolder);
                }
                catch (System.Exception)
                {
                    // Callers must treat an empty string as "no temp folder".
                    return string.Empty;
                }
            }

            // The trailing backslash lets callers append a file name directly.
            return tempFolder + @"\";
        }

        //======================================================================================================================================
        public static IEnumerable<T> FindVisualChildren<T>(DependencyObject depObj)
          where T : DependencyObject
        {
          if (depObj != null)
          {
            // The count is read again on every pass, so it reflects the live visual tree.
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(depObj); i++)
            {
              DependencyObject child = VisualTreeHelper.GetChild(depObj, i);
              if (child != null && child is T)
              {
                yield return (T)child;
              }

              foreach (T childOfChild in FindVisualChildren<T>(child))
              {
                yield return childOfChild;
              }
            }
          }
        }
      #endregion


    }
}
