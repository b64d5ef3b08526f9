using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using ControllerStandIn;
using Example;
using Xunit;
using static Tests.Host;

namespace Tests
{
    /// <summary>
    /// Joins the "port 80" collection, whose definition turns off parallel runs, so this class
    /// never overlaps GatewayTests on the same local port.
    /// </summary>
    [Collection("port 80")]
    public class ExampleTests : IDisposable
    {
        readonly NetworkController controller = new NetworkController(IPAddress.Loopback);
        readonly ExampleHost host = new ExampleHost("127.0.0.1", TextWriter.Null);

        public ExampleTests() { controller.Start(); }

        public void Dispose()
        {
            // Releases EVVIZA's digital input 0 before the controller stops, so no test leaves the
            // gateway connected.
            host.Execute("EVVIZA release 0");
            controller.Stop();
        }

        [Fact]
        public void Routing_and_serial_data_go_through_the_gateway_and_the_controller()
        {
            // The queues are filled from the Changed events, so they are made before any command
            // sends output.
            BlockingCollection<ushort> status = Values(host.Modules["EVVIZA"].m_AnalogOutputList[0]);
            BlockingCollection<ushort> portOut2 = Values(host.Modules["ZALVORO"].m_AnalogOutputList[2]);
            BlockingCollection<string> comRx = Values(host.Modules["MELRIVO"].m_StringOutputList[0]);
            host.Execute("EVVIZA push 0");
            Assert.Equal(2, status.Next());

            host.Execute("ZALVORO analog 3 5");
            Assert.Equal(5, portOut2.Next());
            host.Execute("MELRIVO serial 0 48656C6C6F");
            Assert.Equal("48656C6C6F", comRx.Next());
        }
    }
}
