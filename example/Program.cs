/*
 * Downloads the page given on the command line and prints it, or passes it with the remaining
 * arguments to a macro named by the second argument and prints that macro's result. Exit code 0
 * means output was printed, 1 means the download came back empty, and 2 means bad usage or an
 * unknown macro.
 */
using System;
using System.Linq;
using System.Text;
using mimelia;

namespace Example
{
    /// <summary>
    /// Example.exe URL [MACRO [ARG...]]: prints the page at URL, or what the macro makes of it.
    /// </summary>
    public class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length == 0)
            {
                Console.Error.WriteLine("usage: Example.exe URL [MACRO [ARG...]]");
                return 2;
            }
            // There is no byte order mark, so redirected output starts directly with the page
            // text.
            Console.OutputEncoding = new UTF8Encoding(false);
            DownloaderClass.DownObj.OnDownloadErrorEvent += (url, errMsg) => Console.Error.WriteLine(url + ": " + errMsg);
            string page = UrlMethodCLass.downLoadHtml(args[0], "");
            if (string.IsNullOrEmpty(page)) return 1;
            if (args.Length == 1)
            {
                Console.WriteLine(page);
                return 0;
            }
            // The page is always the macro's first argument, so "URL m a b" calls m with {page, a,
            // b}.
            object[] macroArgs = new object[] { page }.Concat(args.Skip(2)).ToArray();
            string result = UrlMethodCLass.executeMethod(args[1], macroArgs);
            if (result == null)
            {
                Console.Error.WriteLine("no macro named " + args[1]);
                return 2;
            }
            Console.WriteLine(result);
            return 0;
        }
    }
}
