// Stand-in for the maker's update web service, which can't be had (not the maker's code): it
// answers the SOAP 1.1 CheckForUpdates call on a loopback address.
using System;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace UpdateService
{
    public static class UpdateServer
    {
        static readonly XNamespace tempuri = "http://tempuri.org/";
        static readonly XNamespace soap = "http://schemas.xmlsoap.org/soap/envelope/";

        /// <summary>
        /// UpdateService.exe prefix-url latest-version download-link, e.g.
        /// UpdateService.exe http://localhost:8731/ 1.1.0 http://localhost/download. Runs until
        /// stopped (Ctrl+C).
        /// </summary>
        public static void Main(string[] args)
        {
            if (args.Length != 3)
            {
                Console.WriteLine("UpdateService.exe <prefix-url> <latest-version> <download-link>");
                return;
            }
            Start(args[0], args[1], args[2]);
            Console.WriteLine("Update service on {0}, latest version {1}. Ctrl+C stops it.", args[0], args[1]);
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>
        /// Listens on the prefix (e.g. http://localhost:8731/, any path below it) and answers
        /// each request on a background thread until the returned listener is closed.
        /// </summary>
        public static HttpListener Start(string prefix, string latest, string link)
        {
            Version latestVersion = new Version(latest);
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            Thread thread = new Thread(delegate()
            {
                try
                {
                    while (true)
                        Answer(listener.GetContext(), latestVersion, link);
                }
                catch (Exception)
                {
                    // GetContext throws once the listener is closed.
                }
            });
            thread.IsBackground = true;
            thread.Start();
            return listener;
        }

        /// <summary>
        /// Reads the version element of the CheckForUpdates request and answers with the download
        /// link when that version is older than the latest one, and with no result otherwise.
        /// Build metadata after '+' (e.g. 1.0.0+abc) is ignored.
        /// A request that can't be read gets status 500.
        /// </summary>
        static void Answer(HttpListenerContext context, Version latest, string link)
        {
            try
            {
                string version = XDocument.Load(context.Request.InputStream).Descendants(tempuri + "version").First().Value;
                XElement response = new XElement(tempuri + "CheckForUpdatesResponse");
                if (new Version(version.Split('+')[0]) < latest)
                    response.Add(new XElement(tempuri + "CheckForUpdatesResult", link));
                XElement envelope = new XElement(soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", soap),
                    new XElement(soap + "Body", response));
                byte[] body = Encoding.UTF8.GetBytes(envelope.ToString(SaveOptions.DisableFormatting));
                context.Response.ContentType = "text/xml; charset=utf-8";
                context.Response.OutputStream.Write(body, 0, body.Length);
            }
            catch (Exception)
            {
                context.Response.StatusCode = 500;
            }
            context.Response.Close();
        }
    }
}
