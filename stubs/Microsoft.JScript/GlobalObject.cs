// Stands in for the .NET Framework's Microsoft.JScript assembly, which Mono lacks: only the three
// decoding functions of GlobalObject that mimelia calls.
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Microsoft.JScript
{
    /// <summary>
    /// The JScript global functions that undo escaping.
    /// </summary>
    public class GlobalObject
    {
        /// <summary>
        /// %XX becomes the character with that code, %uXXXX that UTF-16 unit; anything else stays.
        /// </summary>
        public static string unescape(string str)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < str.Length; i++)
            {
                bool wide = i + 1 < str.Length && str[i + 1] == 'u';
                int code = str[i] == '%' ? Hex(str, wide ? i + 2 : i + 1, wide ? 4 : 2) : -1;
                if (code >= 0)
                {
                    sb.Append((char)code);
                    i += wide ? 5 : 2;
                    continue;
                }
                sb.Append(str[i]);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Percent-escaped UTF-8 sequences become their characters.
        /// </summary>
        public static string decodeURIComponent(string encodedURIString)
        {
            return Decode(encodedURIString, "");
        }

        /// <summary>
        /// As decodeURIComponent, but the escapes of the URI's reserved characters stay.
        /// </summary>
        public static string decodeURI(string encodedURI)
        {
            return Decode(encodedURI, ";/?:@&=+$,#");
        }

        private static string Decode(string str, string reserved)
        {
            StringBuilder sb = new StringBuilder();
            List<byte> bytes = new List<byte>();
            for (int i = 0; i < str.Length; i++)
            {
                int code = str[i] == '%' ? Hex(str, i + 1, 2) : -1;
                if (code >= 0 && reserved.IndexOf((char)code) == -1)
                {
                    bytes.Add((byte)code);
                    i += 2;
                    continue;
                }
                if (bytes.Count > 0)
                {
                    sb.Append(Encoding.UTF8.GetString(bytes.ToArray()));
                    bytes.Clear();
                }
                sb.Append(str[i]);
            }
            return sb.Append(Encoding.UTF8.GetString(bytes.ToArray())).ToString();
        }

        /// <summary>
        /// The value of length hex digits at start, or -1 where there are not that many.
        /// </summary>
        private static int Hex(string str, int start, int length)
        {
            int value;
            if (start + length > str.Length
                || !int.TryParse(str.Substring(start, length), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out value))
            {
                return -1;
            }
            return value;
        }
    }
}
