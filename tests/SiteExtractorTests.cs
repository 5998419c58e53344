/*
 * Points the process-wide default proxy at a LocalSite, so the extractors' requests to their fixed
 * hosts reach pages added under those host names instead of the network. Each test builds a list
 * or player page, registers the pages the extractor should fetch from it, and checks the
 * ';'-joined links it returns. xUnit creates a new instance for each test, so every test gets its
 * own site, and Dispose restores the previous proxy.
 */
using System;
using System.Net;
using Xunit;

namespace mimelia.Tests
{
    /// <summary>
    /// The extractors that fetch from their own sites, with LocalSite standing in as the proxy.
    /// </summary>
    public class SiteExtractorTests : IDisposable
    {
        private const string Hash = "0123456789abcdef0123456789abcdef01234567";
        private readonly LocalSite site = new LocalSite();
        private readonly IWebProxy proxy = WebRequest.DefaultWebProxy;

        public SiteExtractorTests()
        {
            WebRequest.DefaultWebProxy = new WebProxy("http://" + site.Host);
        }

        public void Dispose()
        {
            WebRequest.DefaultWebProxy = proxy;
            site.Dispose();
        }

        [Fact]
        public void GetQvodMaxUrlsFollowsFirstListLink()
        {
            // The links are escaped with %3A and %uXXXX as unescape() expects. The first is an
            // http link with a port, and the expected output shows it rewritten into the
            // pipe-separated form. The repeated entry is dropped, and the entry with a short hash
            // is left out.
            site.Add("www.16lou.com/play/7.htm", "<script>var VideoInfoList=unescape(\"http%3A//v.16lou.com%3A8080/123/" + Hash
                + "/%u7B2C%u4E00%u96C6.rmvb$$qvod%3A//456%7C" + Hash + "%7C第二集.rmvb%7C$$qvod%3A//456%7C" + Hash
                + "%7C第二集.rmvb%7C$$qvod%3A//9%7Cshort%7Cx.rmvb%7C\");</script>", "gbk");
            string list = "<ul><li><a title='1' href='/play/7.htm' target=\"_blank\">1</a></li>"
                + "<li><a title='2' href='/play/8.htm' target=\"_blank\">2</a></li></ul>";

            Assert.Equal("qvod://123|" + Hash + "|第一集.rmvb|;qvod://456|" + Hash + "|第二集.rmvb|",
                UrlMethodCLass.getQvodMaxUrls(list, "http://www.16lou.com/list.htm"));
            // A list whose link points to a page that was never added yields "-2" rather than an
            // empty string.
            Assert.Equal("-2", UrlMethodCLass.getQvodMaxUrls("<li><a href='/none.htm' target=\"_blank\">x</a></li>", "x"));
        }

        [Fact]
        public void GetXiguaDyUrlFollowsPlayerThenPlayData()
        {
            site.Add("www.xiguady.com/player/42-1-1.htm",
                "<script type=\"text/javascript\" src=\"/playdata/42/1.js\"></script>", "gbk");
            // The play data holds an http link with a hash as well, and the expected output shows
            // it converted to the same pipe-separated form as the first entry.
            site.Add("www.xiguady.com/playdata/42/1.js", "var VideoListJson=[['qvod',['第1集$qvod://11|" + Hash
                + "|西瓜一.rmvb|','第2集$http://x.com/22/" + Hash + "/西瓜二.mp4']]]", "gbk");
            string page = "<li><a title='西瓜' href='/player/42-1-1.htm' target=\"_blank\">播放</a></li>";

            Assert.Equal("qvod://11|" + Hash + "|西瓜一.rmvb|;qvod://22|" + Hash + "|西瓜二.mp4|",
                UrlMethodCLass.getXiguaDyUrl(page, ""));
        }

        [Fact]
        public void GetDyfangyingshiUrlFetchesEachPlayId()
        {
            // The ID in each Play.htm link becomes the id query of the fetched page. The third
            // page returns a plain http link and is left out of the result.
            site.Add("www.2kk.cc/iframeplay_new.htm?id=5", "viewplay1(\"qvod://5|" + Hash + "|方舟.rmvb|\")", "utf-8");
            site.Add("www.2kk.cc/iframeplay_new.htm?id=6", "viewplay1(\"qvod://6|" + Hash + "|b.avi|\")", "utf-8");
            site.Add("www.2kk.cc/iframeplay_new.htm?id=7", "viewplay1(\"http://x.com/c.avi\")", "utf-8");
            string page = "<a href=\"Play.htm?ID=5&MovieID=1&ListID=1\" target=\"_play\">1</a>"
                + "<a href=\"Play.htm?ID=6&MovieID=1&ListID=1\" target=\"_play\">2</a>"
                + "<a href=\"Play.htm?ID=7&MovieID=1&ListID=1\" target=\"_play\">3</a>";

            Assert.Equal("qvod://5|" + Hash + "|方舟.rmvb|;qvod://6|" + Hash + "|b.avi|",
                UrlMethodCLass.getDyfangyingshiUrl(page, ""));
        }
    }
}
