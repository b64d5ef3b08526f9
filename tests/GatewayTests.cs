/*
 * Tests the EVVIZA gateway module by itself. Pushing digital input 0 makes it connect to the
 * address in parameter 10 and report status 2. A command put on string input 0 is then sent as an
 * HTTP POST, and the reply is handed on through string output 1. One test talks to a
 * NetworkController. The other accepts the connection itself on loopback port 80, so it can read
 * the raw POST and choose the answers.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using ControllerStandIn;
using Crestron.Logos.SplusObjects;
using UserModule_EVVIZA;
using Xunit;
using static Tests.Host;

namespace Tests
{
    /// <summary>
    /// Every class marked with this collection runs one at a time, because they all listen on
    /// loopback port 80.
    /// </summary>
    [CollectionDefinition("port 80", DisableParallelization = true)]
    public class Port80 { }

    [Collection("port 80")]
    public class GatewayTests : IDisposable
    {
        /// <summary>
        /// ReadPost requires that the POST body be exactly this string.
        /// </summary>
        public const string Command = "{\"p_targetId\":6,\"p_cmd\":\"connection\",\"p_userName\":\"admin\",\"p_password\":\"secret\",\"p_data\":[{\"portOut\":\"2\",\"portIn\":\"5\"}]}";
        public const string Reply = "{\"p_targetId\":6,\"p_cmd\":\"connection\",\"p_rspStatus\":\"OK\",\"p_msg\":\"done\",\"p_data\":[{\"portOut\":\"2\",\"portIn\":\"5\",\"rspStatus\":\"OK\",\"msg\":\"done\"}]}";
        /// <summary>
        /// Parameter 10 is the address the gateway connects to. No analog inputs are set.
        /// </summary>
        readonly UserModuleClass_EVVIZA gateway = Started(new UserModuleClass_EVVIZA("EVVIZA", "003", Host.Ascii), new Dictionary<uint, object> { [10] = "127.0.0.1" }, new Dictionary<uint, ushort>());
        readonly BlockingCollection<ushort> status;
        readonly BlockingCollection<string> modulesRx;

        public GatewayTests()
        {
            status = Values(gateway.m_AnalogOutputList[0]);
            modulesRx = Values(gateway.m_StringOutputList[1]);
        }

        /// <summary>
        /// Releasing digital input 0 sets status back to 0, as the first test checks.
        /// </summary>
        public void Dispose() { gateway.m_DigitalInputList[0].Release(); }

        [Fact]
        public void Connects_posts_module_commands_and_hands_on_each_reply()
        {
            NetworkController controller = new NetworkController(IPAddress.Loopback);
            controller.Start();
            try
            {
                gateway.m_DigitalInputList[0].Push();
                Assert.Equal(2, status.Next());
                gateway.m_StringInputList[0].SetValue(Command);
                Assert.Equal(Reply, modulesRx.Next());
                // Polls the captured console, because the trace line is not asserted to exist the
                // moment the reply is handed on.
                WaitUntil(() => Traced("PROCESSOR cmd: connection, status: OK, msg: done"));
                gateway.m_DigitalInputList[0].Release();
                Assert.Equal(0, status.Next());
            }
            finally
            {
                controller.Stop();
            }
        }

        [Fact]
        public void Reply_without_p_cmd_is_dropped()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 80);
            listener.Start();
            try
            {
                gateway.m_DigitalInputList[0].Push();
                // Waits until the gateway's connection is queued, so AcceptTcpClient does not
                // block.
                WaitUntil(listener.Pending);
                using TcpClient connection = listener.AcceptTcpClient();
                NetworkStream stream = connection.GetStream();
                // Bounds each read, so a POST that never comes fails the test instead of hanging
                // it.
                stream.ReadTimeout = 5000;
                gateway.m_StringInputList[0].SetValue(Command);
                ReadPost(stream);
                // This answer has no p_cmd. The next modulesRx.Next must still return Reply, so
                // the test fails if this answer were handed on.
                Answer(stream, "{\"error\":\"denied\"}");
                gateway.m_StringInputList[0].SetValue(Command);
                ReadPost(stream);
                Answer(stream, Reply);
                Assert.Equal(Reply, modulesRx.Next());
            }
            finally
            {
                listener.Stop();
            }
        }

        static void ReadPost(NetworkStream stream)
        {
            string request = "";
            byte[] block = new byte[4096];
            Match post;
            // Reads until the headers end and the body is as long as the lower-case content-length
            // header says. Singleline lets .* match across line breaks. For example,
            // "content-length:5" with a body of "ab" so far gives 2 < 5, so the loop reads again.
            while (!(post = Regex.Match(request, "\r\ncontent-length:(\\d+)\r\n.*?\r\n\r\n(.*)$", RegexOptions.Singleline)).Success
                || post.Groups[2].Length < int.Parse(post.Groups[1].Value))
            {
                int count = stream.Read(block, 0, block.Length);
                Assert.True(count > 0, "the gateway closed the connection");
                request += Encoding.ASCII.GetString(block, 0, count);
            }
            // The request line and the HOST header must be exactly the first two lines.
            Assert.StartsWith("POST /mnc/secure_api.php HTTP/1.1\r\nHOST: 127.0.0.1\r\n", request);
            Assert.Equal(int.Parse(post.Groups[1].Value), post.Groups[2].Length);
            Assert.Equal(Command, post.Groups[2].Value);
        }

        static void Answer(NetworkStream stream, string body)
        {
            // Using the string length as Content-Length is right only because the ASCII body has
            // one byte per character.
            byte[] response = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: " + body.Length + "\r\n\r\n" + body);
            stream.Write(response, 0, response.Length);
        }
    }
}
