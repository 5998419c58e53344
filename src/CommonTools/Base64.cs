using System;
using System.Text;

namespace CommonTools
{
    /// <summary>
    /// Base64 of text in a named encoding.
    /// </summary>
    public class Base64
    {
        /// <summary>
        /// The text's bytes in encodeName, as Base64.
        /// </summary>
        public static string EncodeBase64(string encodeName, string text)
        {
            return Convert.ToBase64String(Encoding.GetEncoding(encodeName).GetBytes(text));
        }

        /// <summary>
        /// Base64 back to text in encodeName; text that isn't Base64 comes back unchanged.
        /// </summary>
        public static string DecodeBase64(string text, string encodeName)
        {
            try
            {
                return Encoding.GetEncoding(encodeName).GetString(Convert.FromBase64String(text));
            }
            catch (FormatException)
            {
                return text;
            }
        }
    }
}
