/*
 * Builds a readable label from a system type code given as a decimal string. The code's value
 * picks a word from ranges of nine, and everything after the first two characters is appended.
 */
using System;
using MagiDefines;

namespace BelviLix.Plugins.Revit.BL
{
    public class ConnectionDescription
    {
        public static string GetDescription(string systemTypeID)
        {
            string ret = string.Empty;
            // Throws FormatException for non-numeric text. A value outside every range, such as
            // 230, leaves the word empty, so the label then starts with a space.
            int systemTypeInt = Convert.ToInt32(systemTypeID);
            if ((systemTypeInt >= 221) && (systemTypeInt <= 229))
            {
                ret = "Supply";
            }
            else if ((systemTypeInt >= 231) && (systemTypeInt <= 239))
            {
                ret = "Outdoor";
            }
            else if ((systemTypeInt >= 241) && (systemTypeInt <= 249))
            {
                ret = "Extract";
            }
            else if ((systemTypeInt >= 251) && (systemTypeInt <= 259))
            {
                ret = "Exhaust";
            }
            else if ((systemTypeInt >= 321) && (systemTypeInt <= 329))
            {
                ret = "Hydronic supply";
            }
            else if ((systemTypeInt >= 331) && (systemTypeInt <= 339))
            {
                ret = "Heating supply";
            }
            else if ((systemTypeInt >= 341) && (systemTypeInt <= 349))
            {
                ret = "Cooling supply";
            }
            else if ((systemTypeInt >= 351) && (systemTypeInt <= 359))
            {
                ret = "Hydronic return";
            }
            else if ((systemTypeInt >= 361) && (systemTypeInt <= 369))
            {
                ret = "Heating return";
            }
            else if ((systemTypeInt >= 371) && (systemTypeInt <= 379))
            {
                ret = "Cooling return";
            }

            ret += " ";
            // For "225" this gives "Supply 5". A string shorter than two characters throws
            // ArgumentOutOfRangeException, and a two-character string leaves nothing after the
            // space.
            ret += systemTypeID.Substring(2);

            return ret;
        }
    }
}
