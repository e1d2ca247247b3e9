using System;
using System.Net;
using System.Net.Sockets;
using FenvoRix.OnSiteHicora.Stubs;
using Xunit;

namespace FenvoRix.OnSiteHicora.Tests
{
    // Starts the stand-in Hicora server on a free loopback port and points the library's setting at it.
    public class HicoraServerFixture : IDisposable
    {
        public const string CLIENT = "SampleClient";
        public const string SECRET = "sample-secret";
        public const string USER = "sample.user";
        public const string PASSWORD = "sample-password";

        private readonly HicoraServer m_Server;
        private readonly string m_BaseAddress;

        public HicoraServerFixture()
        {
            m_BaseAddress = "http://127.0.0.1:" + FreePort() + "/api";
            // HttpListener accepts only prefixes that end in a slash, so the server gets one,
            // while the library setting keeps the address without it.
            m_Server = new HicoraServer(m_BaseAddress + "/");
            m_Server.Start();
            My.MySettings.Default["HicoraBaseAddress"] = m_BaseAddress;
        }

        public string BaseAddress
        {
            get { return m_BaseAddress; }
        }

        public static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public void Dispose()
        {
            m_Server.Stop();
        }
    }

    [CollectionDefinition("Hicora server")]
    public class HicoraServerCollection : ICollectionFixture<HicoraServerFixture>
    {
    }
}
