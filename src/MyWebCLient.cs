/*
 * Performs an HTTP GET and returns the body as a string. The body is buffered and gunzipped if it
 * parses as gzip. It is decoded with the caller's encoding, or gbk, then decoded again with any
 * charset named in a meta tag found in that first text. A non-OK status ends in an exception.
 */
using System;
using System.IO;
using System.Net;
using System.IO.Compression;
using System.Text.RegularExpressions;
using System.Text;
namespace mimelia
{
    public class MyWebCLient
    {
        /// <summary>
        /// Reads the gzip stream in 4096-byte chunks, and throws on non-gzip input, which
        /// DownloadData uses to detect uncompressed bodies.
        /// </summary>
        public byte[] DeCompress(byte[] data)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                using (GZipStream gs = new GZipStream(new MemoryStream(data), CompressionMode.Decompress, true))
                {
                    byte[] buffer = new byte[4096];
                    int count;
                    while ((count = gs.Read(buffer, 0, buffer.Length)) != 0)
                    {
                        ms.Write(buffer, 0, count);
                    }
                }
                return ms.ToArray();
            }
        }
        public static string getHtmlEncodeName(string code)
        {
            // The backreferences \1 and \2 require the same quote, or none, on both sides of each
            // attribute value. With no match the group value is an empty string.
            string reg = @"<meta http-equiv=([""']?)Content-Type\1\s*content=([""']?)text/html;\s*charset=(?<charset>.*?)\2\s*/?>";
            Regex re = new Regex(reg, RegexOptions.IgnoreCase | RegexOptions.Multiline);
            return re.Match(code).Groups["charset"].Value;
        }
        public string DownloadData(string url, string encoding,int timeout)
        {
            HttpWebRequest hwRequest = (HttpWebRequest)WebRequest.Create(url);
            hwRequest.Method = "GET";
            // timeout is in seconds, so 20 becomes 20000 ms for both connecting and reading.
            hwRequest.Timeout = timeout * 1000;
            hwRequest.ReadWriteTimeout = timeout * 1000;
            hwRequest.Headers.Add("Accept-Ranges", "bytes");
            hwRequest.UserAgent = "Mozilla/5.0 (Windows NT 5.1; rv:2.0.1) Gecko/20100101 Firefox/4.0.1";
            hwRequest.Accept = "text/html,application/xhtml+xml,application/xml;q=0.9,*/*;q=0.8";
            // Asking for gzip means the body may come back compressed, so it is passed through
            // DeCompress below.
            hwRequest.Headers.Add("Accept-Encoding", "gzip");
            hwRequest.Headers.Add("Accept-Language", "zh-cn,zh;q=0.5");
            hwRequest.Headers.Add("Accept-Charset", "GB2312,utf-8;q=0.7,*;q=0.7");
            using HttpWebResponse hwResponse = (HttpWebResponse)hwRequest.GetResponse();

            if (hwResponse.StatusCode == HttpStatusCode.OK)
            {
                Stream htmlStream = hwResponse.GetResponseStream();
                string html = "";
                MemoryStream mss = new MemoryStream();
                byte[] bt = new byte[2048];
                int readLength = 0;
                while ((readLength = htmlStream.Read(bt, 0, bt.Length)) != 0)
                {
                    mss.Write(bt, 0, readLength);
                }
                bt = mss.ToArray();
                // If decompression throws, the raw bytes are kept unchanged.
                try
                {
                    bt = DeCompress(mss.ToArray());
                }
                catch
                {
                    bt = mss.ToArray();
                }
                if (string.IsNullOrEmpty(encoding)) encoding = "gbk";
                html = Encoding.GetEncoding(encoding).GetString(bt);
                string pageEncode = getHtmlEncodeName(html);
                // The declared meta charset takes precedence, so the same bytes are decoded a
                // second time.
                if (!string.IsNullOrEmpty(pageEncode)) html = Encoding.GetEncoding(pageEncode).GetString(bt);
                mss.Dispose();
                htmlStream.Close();
                hwResponse.Close();
                return html;
            }
            // Reached only for a non-200 status that GetResponse returned without throwing.
            throw new Exception("httperr:"+hwResponse.StatusCode);
        }
    }

}
