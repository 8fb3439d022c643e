/*
 * Turns a numeric system-type code string into a label chosen by value range, followed by the code
 * without its first two characters.
 */
using System;

namespace BelviLix.Plugins.Revit.BL
{
    public class ConnectionDescription
    {
        public static string GetDescription(string systemTypeID)
        {
            string description = string.Empty;
            // Convert.ToInt32 throws FormatException for a code that is not numeric.
            int value = System.Convert.ToInt32(systemTypeID);

            // Codes outside every range, such as 230, leave the label empty, so the result is "
            // 0".
            if (value >= 221 && value <= 229)
            {
                description = "Supply";
            }
            else if (value >= 231 && value <= 239)
            {
                description = "Outdoor";
            }
            else if (value >= 241 && value <= 249)
            {
                description = "Extract";
            }
            else if (value >= 251 && value <= 259)
            {
                description = "Exhaust";
            }
            else if (value >= 321 && value <= 329)
            {
                description = "Hydronic supply";
            }
            else if (value >= 331 && value <= 339)
            {
                description = "Heating supply";
            }
            else if (value >= 341 && value <= 349)
            {
                description = "Cooling supply";
            }
            else if (value >= 351 && value <= 359)
            {
                description = "Hydronic return";
            }
            else if (value >= 361 && value <= 369)
            {
                description = "Heating return";
            }
            else if (value >= 371 && value <= 379)
            {
                description = "Cooling return";
            }

            description += " ";
            // Keeps the characters after the first two. For example, "345" falls in 341 to 349 and
            // gives "Cooling supply 5". A code shorter than two characters throws here.
            description += systemTypeID.Substring(2);

            return description;
        }
    }
}
