using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using MetroGraphicsPackage.MetroService;
using UpdateService;
using Xunit;

namespace MetroGraphicsPackage.Tests
{
    public class UpdateServiceTests
    {
        private const string Link = "http://localhost/download";

        /// <summary>
        /// Starts the stand-in update service on a free loopback port with the given latest
        /// version and asks it, through the client, about the program's own product version
        /// (1.0.0), as Shell does.
        /// </summary>
        private static string CheckForUpdates(string latest)
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            string prefix = "http://localhost:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
            probe.Stop();
            HttpListener server = UpdateServer.Start(prefix, latest, Link);
            try
            {
                MetroStudioServiceSoapClient service = new MetroStudioServiceSoapClient(new BasicHttpBinding(),
                    new EndpointAddress(prefix + "MetroStudioService.asmx"));
                string version = FileVersionInfo.GetVersionInfo(typeof(MetroStudioServiceSoapClient).Assembly.Location).ProductVersion;
                return service.CheckForUpdates(version);
            }
            finally
            {
                server.Close();
            }
        }

        /// <summary>
        /// With no update service listening, the call fails with a communication error, which
        /// Shell shows as "Cannot connect to server.".
        /// </summary>
        [Fact]
        public void CheckForUpdates_NoServiceFailsToConnect()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            MetroStudioServiceSoapClient service = new MetroStudioServiceSoapClient(new BasicHttpBinding(),
                new EndpointAddress("http://localhost:" + port + "/MetroStudioService.asmx"));

            Assert.ThrowsAny<CommunicationException>(() => service.CheckForUpdates("1.0.0"));
        }

        [Fact]
        public void CheckForUpdates_OlderVersionGetsTheDownloadLink()
        {
            Assert.Equal(Link, CheckForUpdates("1.0.1"));
        }

        [Fact]
        public void CheckForUpdates_LatestVersionGetsNull()
        {
            Assert.Null(CheckForUpdates("1.0.0"));
        }
    }
}
