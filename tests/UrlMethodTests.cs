/*
 * Checks the link extractors and text macros of UrlMethodCLass against literal pages, with no
 * network involved. Extractors return the matched links joined by ';', each link once. They drop
 * links whose hash is incomplete and repeats that differ only in letter case. executeMethod
 * dispatches by macro name and passes the page first. The text macros cover base64 in a chosen
 * encoding, unescaping, stripping tags and whitespace, regex extraction and replacement, and
 * simplified/traditional Chinese conversion.
 */
using System;
using System.Text;
using Xunit;

namespace mimelia.Tests
{
    public class UrlMethodTests
    {
        private const string Hash = "0123456789abcdef0123456789abcdef01234567";

        private static string Thunder(string link, string encoding)
        {
            return "thunder://" + Convert.ToBase64String(Encoding.GetEncoding(encoding).GetBytes("AA" + link + "ZZ"));
        }

        [Fact]
        public void GetQvodUrlsKeepsEachCompleteLinkOnce()
        {
            string page = "<a href=\"http://www.a.com/123/" + Hash + "/第一集.rmvb\">1</a>"
                + "<a href=\"qvod://456|" + Hash + "|第二集.rmvb|\">2</a>"
                + "<a href=\"QVOD://456|" + Hash.ToUpper() + "|第二集.RMVB|\">again</a>"
                + "<a href=\"qvod://789|short|第三集.rmvb|\">broken</a>";

            Assert.Equal("http://www.a.com/123/" + Hash + "/第一集.rmvb;qvod://456|" + Hash + "|第二集.rmvb|",
                UrlMethodCLass.getQvodUrls(page));
            Assert.Equal("", UrlMethodCLass.getQvodUrls("<p>no link</p>"));
        }

        [Fact]
        public void GetGvodMaxUrlUnescapesThePage()
        {
            string page = "gvod://g.com/" + Hash + "/12/a.rmvb gvod%3A//g.com/" + Hash + "/34/%u7B2C%u4E8C.mkv";

            Assert.Equal("gvod://g.com/" + Hash + "/12/a.rmvb;gvod://g.com/" + Hash + "/34/第二.mkv",
                UrlMethodCLass.getGvodMaxUrl(page));
        }

        [Fact]
        public void GetTom365UrlDecodesQueryLinks()
        {
            string page = "<li><a href=\"../index/vod.htm?qvod%3A%2F%2F1%7C" + Hash + "%7C%E7%94%B5%E5%BD%B1.rmvb%7C?11\" target=\"_blank\">1</a></li>"
                + "<li><a href=\"../index/vod.htm?qvod%3A%2F%2F2%7C" + Hash + "%7Cb.avi%7C?12\" target=\"_blank\">2</a></li>";

            Assert.Equal("qvod://1|" + Hash + "|电影.rmvb|;qvod://2|" + Hash + "|b.avi|",
                UrlMethodCLass.executeMethod("getTom365Url", new object[] { page, "" }));
        }

        [Fact]
        public void GetAllDownMovSiteUrlNewDecodesGb2312ThunderLinks()
        {
            string page = "<a href=\"" + Thunder("http://down.a.com/电影/第一集.rmvb", "gb2312") + "\">1</a>"
                + "<a href=\"ftp://down.a.com/b.mkv\">2</a><a href='FTP://down.a.com/B.MKV'>again</a>"
                + "<a href=\"thunder://not-base64\">broken</a>";

            Assert.Equal("http://down.a.com/电影/第一集.rmvb;ftp://down.a.com/b.mkv",
                UrlMethodCLass.executeMethod("getAllDownMovSiteUrlNew", new object[] { page, "" }));
            Assert.Equal("", UrlMethodCLass.getAllDownMovSiteUrlNew("<p>no link</p>", ""));
        }

        [Fact]
        public void GetAllDownMovSiteUrlUtf8NewDecodesUtf8ThunderLinks()
        {
            string page = "<a href=\"" + Thunder("http://down.a.com/电影.mp4", "utf-8") + "\">1</a>"
                + "<a href=\"http://down.a.com/b.avi\">2</a>";

            Assert.Equal("http://down.a.com/电影.mp4;http://down.a.com/b.avi",
                UrlMethodCLass.getAllDownMovSiteUrlUtf8New(page, ""));
        }

        [Fact]
        public void RegexMacrosExtractReplaceAndChainByName()
        {
            string encoded = UrlMethodCLass.base64Encode(" 甲 a ", "utf-8");
            string page = "<b>" + encoded + "</b><b>%u4E59%41</b>";

            Assert.Equal("甲", UrlMethodCLass.excuteRegExp("<i>甲</i><i>乙</i>", "<i>(?<urlData>.*?)</i>"));
            // Only the named group urlData is returned, so an unnamed group gives an empty string.
            Assert.Equal("", UrlMethodCLass.excuteRegExp("<i>甲</i>", "<i>(.*?)</i>"));
            // The chain runs base64Decode2 and then trimStr on each match. The spaces around and
            // inside " 甲 a " are removed, and the second match, which is not base64, passes
            // through unchanged. Every result is followed by ';'.
            Assert.Equal("甲a;%u4E59%41;", UrlMethodCLass.excuteRegExpAll(page, "<b>(?<urlData>.*?)</b>", "base64Decode2;;trimStr"));
            Assert.Equal(encoded + ";乙A;", UrlMethodCLass.excuteRegExpAll(page, "<b>(?<urlData>.*?)</b>", "unescape"));
            // An unknown macro name blanks each match but keeps its ';'.
            Assert.Equal(";;", UrlMethodCLass.excuteRegExpAll(page, "<b>(?<urlData>.*?)</b>", "noSuchMacro"));
            Assert.Equal("gvod://g.com/" + Hash + "/34/a.rmvb;", UrlMethodCLass.excuteRegExpAll("<b>gvod%3A//g.com/" + Hash + "/34/a.rmvb</b>",
                "<b>(?<urlData>.*?)</b>", "getGvodMaxUrl"));
            // Each run of digits is replaced as a whole, so "22" becomes a single "-".
            Assert.Equal("a-b-c", UrlMethodCLass.repaceStr("a1b22c", "\\d+", "-"));
        }

        [Fact]
        public void TextMacrosEncodeCleanAndConvert()
        {
            foreach (string encoding in new[] { "gb2312", "utf-8" })
            {
                string encoded = UrlMethodCLass.base64Encode("简体 text", encoding);
                Assert.Equal(Convert.ToBase64String(Encoding.GetEncoding(encoding).GetBytes("简体 text")), encoded);
                Assert.Equal("简体 text", UrlMethodCLass.base64Decode(encoded, encoding));
            }
            Assert.Equal("标题正文", UrlMethodCLass.delHtmlLab("<h1 class=\"t\">标题</h1><p>正文</p>"));
            // trimStr removes tabs, line breaks and the ideographic space U+3000 anywhere in the
            // string, not only at the ends.
            Assert.Equal("甲乙丙", UrlMethodCLass.trimStr(" 甲\t乙\r\n\u3000丙 "));
            // Only the brackets and punctuation are removed, and the inner space stays.
            Assert.Equal("第1集 高清", UrlMethodCLass.clearBadChar("《第1集》 [高清]!"));
            // The flag "1" converts traditional characters to simplified, and "0" converts the
            // other way.
            Assert.Equal("简体中文", UrlMethodCLass.jfChange("簡體中文", "1"));
            Assert.Equal("簡體中文", UrlMethodCLass.jfChange("简体中文", "0"));
        }
    }
}
