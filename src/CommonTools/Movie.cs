using System.Text.RegularExpressions;

namespace CommonTools
{
    /// <summary>
    /// Conversions between video link forms.
    /// </summary>
    public class Movie
    {
        /// <summary>
        /// http://host/size/hash/name.ext becomes qvod://size|hash|name.ext|; anything else gives "".
        /// </summary>
        public static string httpToQvod(string url)
        {
            Match match = Regex.Match(url, "^http://[^/]+/(\\d+)/(\\w{40})/([^/]+\\.(rmvb|mkv|wmv|rm|avi|asf|mov|mpg|mpeg|torrent" +
                        "|3gp|mp4|ram|flv|mpe|mpeg4|dvd|qmv))$", RegexOptions.IgnoreCase);
            if (!match.Success) return "";
            return "qvod://" + match.Groups[1].Value + "|" + match.Groups[2].Value + "|" + match.Groups[3].Value + "|";
        }
    }
}
