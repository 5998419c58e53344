using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;

namespace CommonTools
{
    /// <summary>
    /// Helpers shared by the scraping macros; UrlMethodCLass derives from it.
    /// </summary>
    public class CommonClass
    {
        private const string OpenCC = "libopencc.so.1.1";

        [DllImport(OpenCC)]
        private static extern IntPtr opencc_open(string configFileName);

        [DllImport(OpenCC)]
        private static extern IntPtr opencc_convert_utf8(IntPtr opencc, byte[] input, UIntPtr length);

        [DllImport(OpenCC)]
        private static extern void opencc_convert_utf8_free(IntPtr str);

        [DllImport(OpenCC)]
        private static extern int opencc_close(IntPtr opencc);

        /// <summary>
        /// The first length characters of str; a length below 1 gives "".
        /// </summary>
        public static string subString(string str, int length)
        {
            if (length < 1) return "";
            return str.Substring(0, length);
        }

        /// <summary>
        /// Converts Chinese text to Simplified Chinese when true, to Traditional Chinese when
        /// false, through OpenCC.
        /// </summary>
        public static string JfChange(string code, bool isSimplifiedChinese)
        {
            IntPtr opencc = opencc_open(isSimplifiedChinese ? "t2s.json" : "s2t.json");
            if (opencc == new IntPtr(-1)) throw new InvalidOperationException("OpenCC could not load its configuration");
            try
            {
                byte[] input = Encoding.UTF8.GetBytes(code);
                IntPtr output = opencc_convert_utf8(opencc, input, (UIntPtr)input.Length);
                if (output == IntPtr.Zero) throw new InvalidOperationException("OpenCC could not convert the text");
                try
                {
                    int length = 0;
                    while (Marshal.ReadByte(output, length) != 0) length++;
                    byte[] bytes = new byte[length];
                    Marshal.Copy(output, bytes, 0, length);
                    return Encoding.UTF8.GetString(bytes);
                }
                finally
                {
                    opencc_convert_utf8_free(output);
                }
            }
            finally
            {
                opencc_close(opencc);
            }
        }

        /// <summary>
        /// Keeps only letters (Chinese characters included), digits and white space.
        /// </summary>
        public static string clearOtherWord(string code)
        {
            return new string(code.Where(c => char.IsLetterOrDigit(c) || char.IsWhiteSpace(c)).ToArray());
        }
    }
}
