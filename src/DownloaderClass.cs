/*
 * Fetches a page as text through MyWebCLient and reports failures through OnDownloadErrorEvent
 * instead of exceptions. An empty result raises the event and returns the empty data. An exception
 * raises the event with its message and returns an empty string. The shorter overloads pass an
 * empty encoding and a 20-second timeout.
 */
using System;
using System.Drawing.Imaging;
using System.Web;
using System.Security.Cryptography;

namespace mimelia
{
    public class DownloaderClass
    {
        public delegate void onDownloadError(string url,string errMsg);
        public event onDownloadError OnDownloadErrorEvent = null;

        public static DownloaderClass DownObj=new DownloaderClass();
        /// <summary>
        /// An empty urlEncode makes DownloadData fall back to gbk, and timeout is given in seconds.
        /// </summary>
        public string DownLoadHtml(string url,string urlEncode,int timeout)
        {
            try
            {
                MyWebCLient mc = new MyWebCLient();
                string data= mc.DownloadData(url, urlEncode, timeout);
                if(string.IsNullOrEmpty(data) && OnDownloadErrorEvent != null)
                     OnDownloadErrorEvent(url, "数据库null");
                return data;
            }
            catch (Exception ex)
            {
                if (OnDownloadErrorEvent != null) OnDownloadErrorEvent(url, ex.Message);
                return "";
            }
        }
        public string DownLoadHtml(string url, string encode)
        {
            return DownLoadHtml(url, encode, 20);
        }
        public string DownLoadHtml(string url)
        {
            return DownLoadHtml(url, "", 20);
        }

        public string DownloadHtml(string url, int timeout)
        {
            return DownLoadHtml(url, "", timeout);
        }
    }


}
