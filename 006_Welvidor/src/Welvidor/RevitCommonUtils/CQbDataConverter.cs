/*
 * Holds a read-only byte sequence and converts between it and hex text. The string constructor
 * decodes two hex digits into each byte, and ToString writes each byte back as two uppercase
 * digits. So "0aFF" gives the bytes 0x0A and 0xFF and prints again as "0AFF".
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Text;

namespace Welvidor.RevitCommonUtils
{
    public class CQbDataConverter
    {
        ReadOnlyCollection<byte> m_bytes = null;

        /// <summary>
        /// A null list makes the ReadOnlyCollection constructor throw ArgumentNullException.
        /// </summary>
        public CQbDataConverter(IList<byte> bytes)
        {
            m_bytes = new ReadOnlyCollection<byte>(bytes);
        }

        public CQbDataConverter(string hex)
        {
            if (hex == null) {
                throw new ArgumentException("Given hex was null", "hex");
            }
            m_bytes = new ReadOnlyCollection<byte>(stringToByteArrayFastest(hex));
        }

        public IList<byte> bytes
        {
            get
            {
                return m_bytes;
            }
        }
        public override string ToString()
        {
            // For more information and alternatives, see https://stackoverflow.com/questions/311165/how-do-you-convert-byte-array-to-hexadecimal-string-and-vice-versa
            StringBuilder sb = null;

            // Each byte produces two characters, so the capacity is Count << 1.
            sb = new StringBuilder(m_bytes.Count << 1);

            for (int i = 0; i < m_bytes.Count; ++i) {
                sb.Append(m_bytes[i].ToString("X2"));
            }

            return sb.ToString();
        }

        #region Constructor overload helper functions

        // https://stackoverflow.com/questions/311165/how-do-you-convert-byte-array-to-hexadecimal-string-and-vice-versa
        static List<byte> stringToByteArrayFastest(string hex)
        {
            List<byte> arr = null;

            // Odd length throws, and an empty string gives an empty list.
            if (hex.Length % 2 == 1) {
                throw new ArgumentException("The binary key cannot have an odd number of digits", "hex");
            }

            arr = new List<byte>(hex.Length >> 1);

            for (int i = 0; i < (hex.Length >> 1); ++i) {
                // Byte i is built from the digits at 2i and 2i+1, with the first as the high
                // nibble. For "3F" that is 3 << 4 plus 15, which is 63.
                arr.Add((byte)((getHexVal(hex[i << 1]) << 4) + (getHexVal(hex[(i << 1) + 1]))));
            }

            return arr;
        }


        #endregion

        #region Utility functions
        // https://stackoverflow.com/questions/311165/how-do-you-convert-byte-array-to-hexadecimal-string-and-vice-versa
        static int getHexVal([MarshalAs(UnmanagedType.U2)] char hex)
        {
            // Digits below '9' + 1 (58) subtract '0' (48), uppercase subtracts 55 so 'A' (65) maps to
            // 10, and from 'a' (97) on 87 is subtracted so 'a' also maps to 10. Only digits and A-F
            // in either case give values in 0..15; other characters are not rejected and give
            // out-of-range results.
            return hex - (hex < 58 ? 48 : (hex < 97 ? 55 : 87));

        }

        #endregion

    }
}
