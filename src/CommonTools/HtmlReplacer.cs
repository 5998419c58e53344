using System.Text.RegularExpressions;

namespace CommonTools
{
    /// <summary>
    /// Strips markup and white space from scraped text.
    /// </summary>
    public class HtmlReplacer
    {
        /// <summary>
        /// Removes every HTML tag, keeping the text between them.
        /// </summary>
        public static string replaceHtmlLabel(string html)
        {
            return Regex.Replace(html, "<[^>]*>", "");
        }

        /// <summary>
        /// Removes all white space, full-width spaces included.
        /// </summary>
        public static string TrimStr(string text)
        {
            return Regex.Replace(text, "\\s", "");
        }
    }
}
