/*
 * Tests the page downloaders against a LocalSite on a loopback port. Gzip bodies in GBK must come
 * back as readable text whether the target is a host plus a relative path, a full URL, or a URL
 * with an upper-case scheme. Failures must return an empty string and raise the shared error event
 * with the full URL. Tests in this assembly run one at a time because they share
 * DownloaderClass.DownObj's event and, in another class, the process-wide default proxy.
 */
using System;
using System.Collections.Generic;
using System.Net;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace mimelia.Tests
{
    public class DownloadTests
    {
        private const string GbkPage = "<html><head><meta http-equiv=\"Content-Type\" content=\"text/html; charset=gb2312\" />"
            + "</head><body>简体中文页面</body></html>";

        [Fact]
        public void DownloadsGzipGbkPageByHostAndRelativePath()
        {
            using (LocalSite site = new LocalSite())
            {
                // The key is the host without its port plus the path, because LocalSite looks
                // pages up by Uri.Host and PathAndQuery.
                site.Add("127.0.0.1/movies/page.htm", GbkPage, "gbk");

                Assert.Contains("简体中文页面", UrlMethodCLass.downLoadHtml("movies/page.htm", site.Host));
                Assert.Contains("简体中文页面", UrlMethodCLass.downLoadHtml1("/movies/page.htm", "", site.Host));
                Assert.Contains("简体中文页面", UrlMethodCLass.downLoadHtml2("movies/page.htm", "gbk", 5, site.Host));

                // LocalSite's page table uses the default case-sensitive comparer, so the
                // mixed-case path needs its own entry.
                site.Add("127.0.0.1/Movies/Page.htm", GbkPage, "gbk");
                Assert.Contains("简体中文页面", UrlMethodCLass.downLoadHtml("http://" + site.Host + "/Movies/Page.htm", ""));
                Assert.Contains("简体中文页面", UrlMethodCLass.downLoadHtml("HTTP://" + site.Host + "/Movies/Page.htm", ""));
            }
        }

        [Fact]
        public void FailedDownloadGivesEmptyAndRaisesErrorEvent()
        {
            List<string> failed = new List<string>();
            DownloaderClass.onDownloadError handler = (url, errMsg) => failed.Add(url);
            DownloaderClass.DownObj.OnDownloadErrorEvent += handler;
            try
            {
                string closedHost;
                using (LocalSite site = new LocalSite())
                {
                    Assert.Equal("", UrlMethodCLass.downLoadHtml("missing.htm", site.Host));
                    closedHost = site.Host;

                    // A failed response must give its connection back, or the third request waits for one (two per host).
                    site.Add("127.0.0.1/bad.htm", "<meta http-equiv=\"Content-Type\" content=\"text/html; charset=no-such-charset\" />", "utf-8");
                    site.Add("127.0.0.1/page.htm", GbkPage, "gbk");
                    Assert.Equal("", UrlMethodCLass.downLoadHtml2("bad.htm", "", 2, site.Host));
                    Assert.Equal("", UrlMethodCLass.downLoadHtml2("bad.htm", "", 2, site.Host));
                    Assert.Contains("简体中文页面", UrlMethodCLass.downLoadHtml2("page.htm", "", 2, site.Host));
                }
                // The listener is stopped by now, so this request fails at connect time and must
                // still raise the event.
                Assert.Equal("", UrlMethodCLass.downLoadHtml2("page.htm", "", 5, closedHost));

                string bad = "http://" + closedHost + "/bad.htm";
                // There is one entry per failure: the 404, the two undecodable-charset responses,
                // and the refused connection. The successful page.htm request adds nothing.
                Assert.Equal(new[] { "http://" + closedHost + "/missing.htm", bad, bad, "http://" + closedHost + "/page.htm" }, failed);
            }
            finally
            {
                DownloaderClass.DownObj.OnDownloadErrorEvent -= handler;
            }
        }
    }
}
