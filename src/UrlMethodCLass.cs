/*
 * Static helpers that a scraping step can call by name. executeMethod finds a public method of
 * this class by name, falling back to the JScript global functions, and excuteRegExpAll pipes each
 * regex match through a ';'-separated list of such names. The helpers download pages, resolve
 * relative links, decode Base64, strip markup and pull media links out of page text. The link
 * extractors share one shape: match candidates with a regex, optionally decode or convert them,
 * filter them, and join the survivors with ';'. No state is kept between calls.
 */
namespace mimelia {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Text.RegularExpressions;
    
    /// <summary>
    /// 网页抓取的可以自定义的宏方法
    /// </summary>
    public class UrlMethodCLass : CommonTools.CommonClass {
        
        /// <summary>
        /// 调用参数
        /// </summary>
        public static string getParamData(string data) {
            // Returns its argument unchanged. As a named method it can sit in an excuteRegExpAll
            // list without altering the value.
            return data;
        }
        
        /// <summary>
        /// 处理相对路径转换为绝对路径
        /// </summary>
        public static string getAbsWebUrl(string url, string hostName) {
            string lowerUrl = url.ToLower();
            if ((lowerUrl.IndexOf("http://") == -1)) {
                return ("http://" 
                            + (hostName + ("/" + url)).Replace("//", "/"));
            }
            return url;
        }
        
        /// <summary>
        /// 下载页面
        /// </summary>
        public static string downLoadHtml1(string url, string encode, string hostName) {
            // A null or empty encoding falls back to UTF-8. The timeout handed to the downloader
            // is fixed at 20.
            if (string.IsNullOrEmpty(encode)) {
                encode = "utf-8";
            }
            url = getAbsWebUrl(url, hostName);
            return DownloaderClass.DownObj.DownLoadHtml(url, encode, 20);
        }
        
        /// <summary>
        /// 下载页面
        /// </summary>
        public static string downLoadHtml2(string url, string encode, int timeout, string hostName) {
            // The same as downLoadHtml1, but with a caller-chosen timeout. Resolving the URL
            // before defaulting the encoding changes nothing, since the two steps are independent.
            url = getAbsWebUrl(url, hostName);
            if (string.IsNullOrEmpty(encode)) {
                encode = "utf-8";
            }
            return DownloaderClass.DownObj.DownLoadHtml(url, encode, timeout);
        }
        
        /// <summary>
        /// 下载页面
        /// </summary>
        public static string downLoadHtml(string url, string hostName) {
            // Uses fixed UTF-8 and a timeout of 20, for callers that only have a URL and a host.
            url = getAbsWebUrl(url, hostName);
            return DownloaderClass.DownObj.DownLoadHtml(url, "utf-8", 20);
        }
        
        /// <summary>
        /// 匹配快播的带http地址带qvod地址的
        /// </summary>
        public static string getQvodUrls(string urls) {
            // Builds a ';'-joined list of unique media links in two forms. The first is an http
            // URL whose path has a numeric segment followed by 40 word characters. The second is
            // the pipe-separated form: a number, 40 word characters and a file name. Both must end
            // in one of the listed extensions.
            string str = "";
            List<string> linklist = new List<string>();
            MatchCollection matches = Regex.Matches(urls, "((http://[^/]*?/[\\d]*/[\\w]{40}/[\\s\\S]*?\\.(rmvb|mkv|wmv|rm|avi|asf|m" +
                        "ov|mpg|mpeg|torrent|3gp|mp4|ram|flv|mpe|mpeg4|dvd|qmv))|(qvod://[\\d]*\\|[\\w]{40}" +
                        "\\|[\\s\\S]*?\\.(rmvb|mkv|wmv|rm|avi|asf|mov|mpg|mpeg|torrent|3gp|mp4|ram|flv|mpe|m" +
                        "peg4|dvd|qmv)\\|?))", RegexOptions.IgnoreCase);
            foreach (Match match in matches) {
                // Group 1 spans the whole matched alternative. Regex.Unescape turns backslash
                // escapes left in script text into plain characters before validation.
                string url = match.Groups[1].Value.Trim();
                url = Regex.Unescape(url);
                if (!string.IsNullOrEmpty(url)) {
                    // The anchored checks re-test the unescaped value, so it must still match a
                    // whole pattern. The pipe form is tested first, and the http form only when
                    // that test fails.
                    if ((Regex.IsMatch(url, "^qvod://[\\d]+\\|[\\w]{40}\\|.*?\\.(rmvb|mkv|wmv|rm|avi|asf|mov" +
                                    "|mpg|mpeg|torrent|3gp|mp4|ram|flv|mpe|mpeg4|dvd|qmv)\\|?$", RegexOptions.IgnoreCase) 
                                && (checkInArray(linklist, url) == -1))) {
                        // Any ';' inside a link is removed, because ';' separates the entries of
                        // the result.
                        str = (str + (url.Trim().Replace(";", "") + ";"));
                        linklist.Add(url);
                    }
                    else {
                        if ((Regex.IsMatch(url, "^http://[^/]*?/[\\d]+/[\\w]{40}/[\\s\\S]*?\\.(rmvb|mkv|wmv|rm|avi" +
                                        "|asf|mov|mpg|mpeg|torrent|3gp|mp4|ram|flv|mpe|mpeg4|dvd|qmv)$", RegexOptions.IgnoreCase) 
                                    && (checkInArray(linklist, url) == -1))) {
                            str = (str + (url.Trim().Replace(";", "") + ";"));
                            linklist.Add(url);
                        }
                    }
                }
            }
            // Every accepted entry ends with ';', so subString is given one less than the length
            // to target that last separator. With no matches, str is empty and the length passed
            // is -1.
            return subString(str, (str.Length - 1));
        }
        
        /// <summary>
        /// 正则表达式提取关键字符串
        /// </summary>
        /// <param name="urldata"></param>
        /// <param name="regxpStr"></param>
        /// <returns></returns>
        public static string excuteRegExp(string urldata, string regxpStr) {
            // Returns the named group 'urlData' of the first match only. If nothing matches, or
            // the pattern has no such group, Value is the empty string.
            Regex regexp = new Regex(regxpStr, RegexOptions.None);
            return regexp.Match(urldata).Groups["urlData"].Value;
        }
        
        /// <summary>
        /// 正则匹配所有的数据
        /// </summary>
        public static string excuteRegExpAll(string urldata, string regxpStr, string methods) {
            // The method names run as a pipeline on each match. With methods 'trimStr;delHtmlLab',
            // each value becomes delHtmlLab(trimStr(value)). Empty names, such as the one after a
            // trailing ';', are skipped.
            string[] excuteMethods = methods.Split(new char[] {
                    ';'});
            string str = "";
            Regex regexp = new Regex(regxpStr, RegexOptions.None);
            foreach (Match match in regexp.Matches(urldata)) {
                string str2 = match.Groups["urlData"].Value;
                for (int i = 0; (i 
                            < excuteMethods.Length); i = (i + 1)) {
                    if (!string.IsNullOrEmpty(excuteMethods[i])) {
                        try {
                            // Each call passes one argument, so executeMethod prefers a
                            // one-parameter overload. If the call throws, for example because the
                            // method wants more arguments, the exception is swallowed and the
                            // value keeps its previous state. A name that resolves to nothing
                            // yields null, which then flows into the next method.
                            str2 = executeMethod(excuteMethods[i], new object[] {
                                        str2});
                        }
                        catch {
                        }
                    }
                }
                // Unlike the extractors below, every value, even an empty one, gets a trailing ';'
                // and none is removed, so n matches give n separators.
                str = (str + (str2 + ";"));
            }
            return str;
        }
        
        /// <summary>
        /// Base64解密
        /// </summary>
        public static string base64Decode(string data, string encode) {
            // A null or empty encoding means UTF-8. The decoding itself is done by
            // CommonTools.Base64.
            if (string.IsNullOrEmpty(encode)) {
                encode = "utf-8";
            }
            return CommonTools.Base64.DecodeBase64(data, encode);
        }
        
        /// <summary>
        /// Base64解密
        /// </summary>
        public static string base64Decode2(string data) {
            // A fixed UTF-8 variant, so it can be called by name with a single argument from
            // excuteRegExpAll.
            return CommonTools.Base64.DecodeBase64(data, "utf-8");
        }
        
        /// <summary>
        /// Base64加密
        /// </summary>
        public static string base64Encode(string urldata, string encode) {
            if (string.IsNullOrEmpty(encode)) {
                encode = "utf-8";
            }
            // EncodeBase64 takes the encoding first and the data second, the reverse of the
            // argument order DecodeBase64 uses above.
            return CommonTools.Base64.EncodeBase64(encode, urldata);
        }
        
        /// <summary>
        /// 去掉HTML标记
        /// </summary>
        public static string delHtmlLab(string htmlcode) {
            return CommonTools.HtmlReplacer.replaceHtmlLabel(htmlcode);
        }
        
        /// <summary>
        /// 去掉空白字符
        /// </summary>
        public static string trimStr(string htmlcode) {
            return CommonTools.HtmlReplacer.TrimStr(htmlcode);
        }
        
        /// <summary>
        /// 简体繁体转换
        /// </summary>
        public static string jfChange(string code, string isSimplifiedChinese) {
            bool isS = false;
            // Only the exact string '1' selects true for JfChange. Any other value, including '0'
            // or an empty string, selects false, and a null argument throws here.
            if ((isSimplifiedChinese.ToString() == "1")) {
                isS = true;
            }
            else {
                isS = false;
            }
            return CommonTools.CommonClass.JfChange(code, isS);
        }
        
        /// <summary>
        /// 清除不需要的符号
        /// </summary>
        public static string clearBadChar(string code) {
            return CommonTools.CommonClass.clearOtherWord(code);
        }
        
        /// <summary>
        /// 正则替换
        /// </summary>
        /// <param name="str"></param>
        /// <param name="regStr"></param>
        /// <param name="reValue"></param>
        /// <returns></returns>
        public static string repaceStr(string str, string regStr, string reValue) {
            // regStr is compiled on each call with no options, so matching is case-sensitive and
            // '.' stops at line breaks. reValue may use $1-style group references as Regex.Replace
            // defines them.
            Regex regexp = new Regex(regStr, RegexOptions.None);
            return regexp.Replace(str, reValue);
        }
        
        /// <summary>
        /// 执行方法
        /// </summary>
        public static string executeMethod(string mname, object[] mparams) {
            // Looks up the public methods of this class, inherited public ones included, whose
            // name equals mname exactly. OrderBy on 'parameter count differs' sorts false before
            // true, so an overload whose count matches mparams comes first; if none matches, the
            // first in reflection order is taken. Example: getGvodMaxUrl with one argument picks
            // the one-parameter overload. Private helpers such as privateGetMaxUrl are never
            // found, because GetMethods returns public members only.
            Type thisType = typeof(UrlMethodCLass);
            Type globalObjectType = typeof(Microsoft.JScript.GlobalObject);
            string retVal = "";
            MethodInfo mf = thisType.GetMethods().Where(m => m.Name == mname).OrderBy(m => m.GetParameters().Length != mparams.Length).FirstOrDefault();
            if ((mf == null)) {
                // Falls back to the static functions of the JScript global object, such as
                // unescape or decodeURI, when this class has no method of that name.
                mf = globalObjectType.GetMethod(mname);
            }
            if ((mf != null)) {
                // Invoke with a null target only works for static methods. The result is turned
                // into text with ToString.
                retVal = mf.Invoke(null, mparams).ToString();
            }
            else {
                // Null tells the caller the name is unknown, as distinct from an empty result.
                return null;
            }
            return retVal;
        }
        
        /// <summary>
        /// 获取网页里面的最大的视频地址
        /// </summary>
        /// <param name="content"></param>
        /// <param name="isMax"></param>
        /// <returns></returns>
        private static string privateGetMaxUrl(string content, bool isMax) {
            // With isMax set, the content is percent-unescaped before matching, so encoded links
            // become visible to the pattern.
            string code = content;
            if (isMax) {
                code = Microsoft.JScript.GlobalObject.unescape(content);
            }
            string urls = "";
            List<string> linklist = new List<string>();
            // Singleline lets '.*?' run across line breaks, so a candidate can span lines. The
            // extension list here has one entry fewer than the one in getQvodUrls.
            MatchCollection matches = Regex.Matches(code, "((http://.*?/[\\d]*/[\\w]{40}/.*?\\.(rmvb|mkv|wmv|rm|avi" +
                        "|asf|mov|mpg|mpeg|torrent|3gp|mp4|ram|flv|mpe|mpeg4|dvd))|(qvod://[\\d]*\\|[\\w]{" +
                        "40}\\|.*?\\.(rmvb|mkv|wmv|rm|avi|asf|mov|mpg|mpeg|torrent|3gp|mp4|ram|flv|mpe|mp" +
                        "eg4|dvd)\\|?))", (RegexOptions.IgnoreCase 
                            | RegexOptions.Singleline));
            foreach (Match match in matches) {
                string url = match.Groups[1].Value.Trim();
                url = Regex.Unescape(url);
                // http candidates are converted by CommonTools.Movie.httpToQvod, so the test below
                // only needs to check and keep the pipe-separated form.
                if ((url.ToLower().IndexOf("http://") != -1)) {
                    url = CommonTools.Movie.httpToQvod(url);
                }
                // A link is kept only if it is non-empty, fully matches the pipe form, and is not
                // already listed (compared ignoring case).
                if ((!string.IsNullOrEmpty(url) 
                            && (Regex.IsMatch(url, "^qvod://[\\d]*\\|[\\w]{40}\\|.*?\\.(rmvb|mkv|wmv|rm|avi|asf|mov" +
                                    "|mpg|mpeg|torrent|3gp|mp4|ram|flv|mpe|mpeg4|dvd)\\|?$", RegexOptions.IgnoreCase) 
                                && (checkInArray(linklist, url) == -1)))) {
                    urls = (urls + (url.Trim().Replace(";", "") + ";"));
                    linklist.Add(url);
                }
            }
            return subString(urls, (urls.Length - 1));
        }
        
        /// <summary>
        /// 获取网页里面的最大的视频地址
        /// </summary>
        /// <param name="content"></param>
        /// <returns></returns>
        private static string privateGetMaxUrl(string content) {
            // The default overload unescapes the content first.
            return privateGetMaxUrl(content, true);
        }
        
        /// <summary>
        /// 获取大家通用的PP加密的地址
        /// </summary>
        private static string getPPUrl(string code) {
            // The content is URI-decoded and then unescaped, removing both layers of encoding
            // before matching.
            string code1 = Microsoft.JScript.GlobalObject.unescape(Microsoft.JScript.GlobalObject.decodeURI(code));
            string urls = "";
            MatchCollection matches = Regex.Matches(code1, "((http://.*?/[\\d]*/[\\w]{40}/.*?\\.(rmvb|mkv|wmv|rm|avi|asf" +
                        "|mov|mpg|mpeg|torrent|3gp|mp4|ram|flv|mpe|mpeg4|dvd))|(qvod://[\\d]*\\|[\\w]{40}\\|." +
                        "*?\\.(rmvb|mkv|wmv|rm|avi|asf|mov|mpg|mpeg|torrent|3gp|mp4|ram|flv|mpe|mpeg4|dvd)\\|" +
                        "))", (RegexOptions.IgnoreCase 
                            | RegexOptions.Singleline));
            foreach (Match match in matches) {
                string url = match.Groups[1].Value.Trim();
                if ((url.ToLower().IndexOf("http://") != -1)) {
                    url = CommonTools.Movie.httpToQvod(url);
                }
                // Unlike privateGetMaxUrl, there is no anchored check and no duplicate test: any
                // converted value containing the pipe scheme is kept. Regex.Unescape also runs
                // after the conversion rather than before it.
                if ((!string.IsNullOrEmpty(url) 
                            && (url.ToLower().IndexOf("qvod://") != -1))) {
                    url = Regex.Unescape(url);
                    urls = (urls + (url.Trim().Replace(";", "") + ";"));
                }
            }
            return subString(urls, (urls.Length - 1));
        }
        
        /// <summary>
        /// 把HTTP地址转换为快播的地址
        /// </summary>
        private static string qvodUrlToHttp(string url) {
            if ((url.ToLower().IndexOf("qvod://") == -1)) {
                if ((url.ToLower().IndexOf("http://") != -1)) {
                    return CommonTools.Movie.httpToQvod(url).Replace(";", "");
                }
                else {
                    return null;
                }
            }
            else {
                return url;
            }
        }
        
        /// <summary>
        /// 获取hotvod里面的最大的视频地址
        /// </summary>
        /// <param name="content"></param>
        /// <param name="ismax"></param>
        /// <returns></returns>
        public static string getGvodMaxUrl(string content, bool ismax) {
            // With ismax set, the content is unescaped first, as in privateGetMaxUrl.
            string code = content;
            if (ismax) {
                code = Microsoft.JScript.GlobalObject.unescape(content);
            }
            string urls = "";
            // In this scheme the 40 word characters come before the numeric segment, the reverse
            // of the http form used above.
            MatchCollection matches = Regex.Matches(code, "(gvod://.*?/[\\w]{40}/[\\d]*/.*?\\.(rmvb|mkv|wmv|rm|avi|asf|m" +
                        "ov|mpg|mpeg|torrent|3gp|mp4|ram|flv|mpe|mpeg4|dvd))", (RegexOptions.IgnoreCase 
                            | RegexOptions.Singleline));
            foreach (Match match in matches) {
                // The anchored re-check requires the match to be the whole link. No duplicates are
                // removed, so a repeated link appears more than once.
                if (Regex.IsMatch(match.Groups[1].Value, "^gvod://.*?/[\\w]{40}/[\\d]*/.*?\\.(rmvb|mkv|wmv|rm|avi|asf|mov|mpg" +
                                "|mpeg|torrent|3gp|mp4|ram|flv|mpe|mpeg4|dvd)$", RegexOptions.IgnoreCase)) {
                    // ';' is stripped before unescaping, and the separator is appended afterwards.
                    urls = (urls + (Regex.Unescape(match.Groups[1].Value.Trim().Replace(";", "")) + ";"));
                }
            }
            return subString(urls, (urls.Length - 1));
        }
        
        /// <summary>
        /// 获取网页里面的最大的视频地址
        /// </summary>
        /// <param name="content"></param>
        /// <returns></returns>
        public static string getGvodMaxUrl(string content) {
            return getGvodMaxUrl(content, true);
        }
        
        /// <summary>
        /// 16路的最大视频地址的处理
        /// </summary>
        public static string getQvodMaxUrls(string code, string weburl) {
            // Any exception during the lookup or the download makes the method return an empty
            // string.
            try {
                string htmlcode = code;
                // When a page URL is given, the first list-item link in the supplied HTML is
                // followed: its href is appended to a fixed host, and that page replaces htmlcode.
                // An empty download returns '-2', a code distinct from the empty string returned
                // on exceptions.
                if (!string.IsNullOrEmpty(weburl)) {
                    string url = ("http://www.16lou.com" 
                                + Regex.Match(htmlcode, "<li><a.*?href=\'([^\']*)\' target=\"_blank\">.*?</a></li>", (RegexOptions.IgnoreCase 
                                        | RegexOptions.Singleline)).Groups[1].Value);
                    htmlcode = DownloaderClass.DownObj.DownLoadHtml(url);
                    if (string.IsNullOrEmpty(htmlcode)) {
                        return "-2";
                    }
                }
                // Keeps only the text after 'var VideoInfoList=' up to the next ';' or '<'. If
                // that text is absent, an empty string is passed on and privateGetMaxUrl finds
                // nothing to match.
                htmlcode = Regex.Match(htmlcode, "var VideoInfoList=([^;<]*)", (RegexOptions.IgnoreCase 
                                | RegexOptions.Singleline)).Groups[1].Value;
                return privateGetMaxUrl(htmlcode);
            }
            catch (Exception) {
                return "";
            }
        }
        
        /// <summary>
        /// 获取西瓜电影的地址
        /// </summary>
        public static string getXiguaDyUrl(string code, string weburl) {
            string htmlcode = "";
            // Makes two downloads in a row. First, the player-page link matching
            // /player/<number>-1-1.htm is fetched from a fixed host. Then the first /playdata/
            // script referenced by that page is fetched and searched for links.
            Regex regexp = new Regex("<li><a title=\'.*?\' href=\'(/player/[\\d]+\\-1\\-1.htm)\' target=\"_blank\">.*?</a></li>", (RegexOptions.IgnoreCase 
                            | RegexOptions.Singleline));
            htmlcode = DownloaderClass.DownObj.DownLoadHtml("http://www.xiguady.com" 
                            + regexp.Match(code).Groups[1].Value);
            regexp = new Regex("<script type=\"text/javascript\" src=\"(/playdata/.*?)\"></script>");
            htmlcode = DownloaderClass.DownObj.DownLoadHtml("http://www.xiguady.com" 
                            + regexp.Match(htmlcode).Groups[1].Value);
            // privateGetMaxUrl's default overload unescapes the script text before links are
            // matched.
            return privateGetMaxUrl(htmlcode);
        }
        
        /// <summary>
        /// 获取Tom365的地址信息
        /// </summary>
        public static string getTom365Url(string code, string weburl) {
            string urls = "";
            // Each link carries the pipe-scheme URL percent-encoded in its query string, ending
            // before a '?' and a number. decodeURIComponent restores it before the scheme test.
            Regex regexp = new Regex("<li><a href=\"../index/vod.htm\\?(qvod%3A%2F%2F.*?)\\?\\d+\" target=\"_blank\">" +
                        ".*?</li>", (RegexOptions.IgnoreCase 
                            | RegexOptions.Singleline));
            MatchCollection matches = regexp.Matches(code);
            foreach (Match match in matches) {
                string url = match.Groups[1].Value;
                if ((string.IsNullOrEmpty(url) == false)) {
                    url = Microsoft.JScript.GlobalObject.decodeURIComponent(url);
                    if ((url.IndexOf("qvod://") != -1)) {
                        urls = (urls + (url.Trim() + ";"));
                    }
                }
            }
            return subString(urls, (urls.Length - 1));
        }
        
        /// <summary>
        /// 获取电影方舟的URL地址信息
        /// </summary>
        public static string getDyfangyingshiUrl(string code, string weburl) {
            string urls = "";
            // The ID of each play link triggers one download of a separate frame page, so the
            // number of requests grows with the number of matches.
            Regex regexp = new Regex("<a href=\"Play.htm\\?ID=(\\d+)&MovieID=[0-9]+&ListID=[0-9]+\" target=\"_play\">.*?</" +
                        "a>", (RegexOptions.IgnoreCase 
                            | RegexOptions.Singleline));
            MatchCollection matches = regexp.Matches(code);
            foreach (Match match in matches) {
                string id = match.Groups[1].Value;
                string htmlcode = DownloaderClass.DownObj.DownLoadHtml(("http://www.2kk.cc/iframeplay_new.htm?id=" 
                                    + id), "utf-8");
                Regex regexqvod = new Regex("viewplay1\\(\"([^\"]*)\"", (RegexOptions.IgnoreCase 
                                | RegexOptions.Singleline));
                // The link is the first double-quoted argument of the viewplay1 call in that page.
                // Values without the pipe scheme are dropped.
                string qvodUrl = regexqvod.Match(htmlcode).Groups[1].Value;
                if ((string.IsNullOrEmpty(qvodUrl) == false)) {
                    if ((qvodUrl.ToLower().IndexOf("qvod://") != -1)) {
                        urls = (urls + (qvodUrl.Trim() + ";"));
                    }
                }
            }
            return subString(urls, (urls.Length - 1));
        }
        
        /// <summary>
        /// A linear, case-insensitive search that returns the index of the first entry equal to
        /// url, or -1. The extractors treat -1 as 'not seen yet' to drop duplicates, so collecting
        /// n links costs up to about n²/2 comparisons.
        /// </summary>
        public static int checkInArray(List<string> list, string url) {
            for (int i = 0; (i < list.Count); i = (i + 1)) {
                if ((url.ToLower() == list[i].ToLower())) {
                    return i;
                }
            }
            return -1;
        }
        
        /// <summary>
        /// 获取下载电影网站地址信息
        /// </summary>
        public static string getAllDownMovSiteUrlNew(string code, string weburl) {
            string urls = "";
            List<string> linklist = new List<string>();
            // A candidate is either a prefixed Base64 token (the first alternative, which stops at
            // quotes, angle brackets, '?', '&', '(', ')', '%' or '@') or a direct mms, rtsp, ftp
            // or http URL whose path ends in a media extension.
            MatchCollection matches = Regex.Matches(code, "((thunder://[^\"\'<>\\?&\\(\\)%@]*)|((mms|rtsp|ftp|http)://" +
                        "[^<\'\"\\?>]*?/[^<\'\">\\?]*?\\.(rmvb|mkv|wmv|rm|avi|asf|mov|mpg|mpeg|torrent" +
                        "|3gp|mp4|ram|flv|mpe|mpeg4)))", (RegexOptions.IgnoreCase 
                            | RegexOptions.Singleline));
            foreach (Match match in matches) {
                string url = match.Groups[1].Value.Trim();
                // A prefixed token has its prefix removed regardless of case and is Base64-decoded
                // as GB2312. The first direct media URL in the decoded text then replaces it; if
                // none is found, url becomes empty and fails the test below.
                if ((url.ToLower().IndexOf("thunder://") != -1)) {
                    url = Regex.Replace(url, "thunder://", "", (RegexOptions.IgnoreCase 
                                    | RegexOptions.Singleline));
                    url = CommonTools.Base64.DecodeBase64(url, "gb2312");
                    url = Regex.Match(url, "((mms|rtsp|ftp|http)://[^<\'\"\\?>]*?/[^<\'\"\\?>]*?\\.(rmvb|mkv|wmv|rm|avi" +
                                    "|asf|mov|mpg|mpeg|torrent|3gp|mp4|ram|flv|mpe|mpeg4))", RegexOptions.IgnoreCase).Groups[1].Value;
                }
                // A value is accepted only if it is, as a whole, one direct media URL without '?',
                // quotes or angle brackets, and has not been seen yet (ignoring case).
                if ((Regex.IsMatch(url, "^((mms|rtsp|ftp|http)://[^<\'\"\\?>]*?/[^<\'\"\\?>]*?\\.(rmvb|mkv|w" +
                                "mv|rm|avi|asf|mov|mpg|mpeg|torrent|3gp|mp4|ram|flv|mpe|mpeg4))$", RegexOptions.IgnoreCase) 
                            && (checkInArray(linklist, url) == -1))) {
                    linklist.Add(url);
                    urls = (urls + (url + ";"));
                }
            }
            linklist.Clear();
            linklist = null;
            return subString(urls, (urls.Length - 1));
        }
        
        /// <summary>
        /// 获取下载电影网站地址信息
        /// </summary>
        public static string getAllDownMovSiteUrlUtf8New(string code, string weburl) {
            string urls = "";
            List<string> linklist = new List<string>();
            // Performs the same extraction as getAllDownMovSiteUrlNew, with candidates, filtering
            // and joining unchanged.
            MatchCollection matches = Regex.Matches(code, "((thunder://[^\"\'<>\\?&\\(\\)%@]*)|((mms|rtsp|ftp|http)://" +
                        "[^<\'\"\\?>]*?/[^<\'\">\\?]*?\\.(rmvb|mkv|wmv|rm|avi|asf|mov|mpg|mpeg|torrent" +
                        "|3gp|mp4|ram|flv|mpe|mpeg4)))", (RegexOptions.IgnoreCase 
                            | RegexOptions.Singleline));
            foreach (Match match in matches) {
                string url = match.Groups[1].Value.Trim();
                if ((url.ToLower().IndexOf("thunder://") != -1)) {
                    url = Regex.Replace(url, "thunder://", "", (RegexOptions.IgnoreCase 
                                    | RegexOptions.Singleline));
                    // Decoding the token as UTF-8 instead of GB2312 is the only difference from
                    // getAllDownMovSiteUrlNew.
                    url = CommonTools.Base64.DecodeBase64(url, "utf-8");
                    url = Regex.Match(url, "((mms|rtsp|ftp|http)://[^<\'\"\\?>]*?/[^<\'\"\\?>]*?\\.(rmvb|mkv|wmv|rm|avi" +
                                    "|asf|mov|mpg|mpeg|torrent|3gp|mp4|ram|flv|mpe|mpeg4))", RegexOptions.IgnoreCase).Groups[1].Value;
                }
                if ((Regex.IsMatch(url, "^((mms|rtsp|ftp|http)://[^<\'\"\\?>]*?/[^<\'\"\\?>]*?\\.(rmvb|mkv|w" +
                                "mv|rm|avi|asf|mov|mpg|mpeg|torrent|3gp|mp4|ram|flv|mpe|mpeg4))$", RegexOptions.IgnoreCase) 
                            && (checkInArray(linklist, url) == -1))) {
                    linklist.Add(url);
                    urls = (urls + (url + ";"));
                }
            }
            linklist.Clear();
            linklist = null;
            return subString(urls, (urls.Length - 1));
        }
    }
}
