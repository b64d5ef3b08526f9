// Stand-in for the host library's TCP client (Crestron.Logos.SplusObjects): not the processor's
// runtime, a small working replacement written from the modules' calls, over a real TCP
// connection.
using System;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Crestron.Logos.SplusObjects
{
    public class SocketEventInfo : EventArgs
    {
        /// <summary>One of the SplusTcpClient status numbers.</summary>
        public readonly int SocketStatus;

        internal SocketEventInfo(int socketStatus) { SocketStatus = socketStatus; }
    }

    /// <summary>
    /// A TCP client. Each status change reaches the OnSocketStatus handlers; each block received is
    /// appended to SocketRxBuf and reaches the OnSocketReceive handlers, which run on the client's
    /// reading thread, one block at a time.
    /// </summary>
    public class SplusTcpClient
    {
        const int NotConnected = 0;
        const int Connected = 2;
        const int ConnectFailed = 3;
        const int BrokenRemotely = 4;
        const int ReconnectDelayMs = 1000;

        readonly int bufferSize;
        readonly object gate = new object();
        TcpClient client;
        bool active;
        int session;
        int status;

        public SplusTcpClient(int bufferSize, SplusObject owner)
        {
            this.bufferSize = bufferSize;
            SocketRxBuf = new CrestronString(CrestronStringEncoding.eEncodingASCII, bufferSize, owner);
        }

        public CrestronString SocketRxBuf { get; }
        public SplusEvent OnSocketStatus { get; } = new SplusEvent();
        public SplusEvent OnSocketReceive { get; } = new SplusEvent();

        internal void Connect(string address, int port, bool reconnect)
        {
            int mine;
            lock (gate)
            {
                if (active)
                    return;
                active = true;
                mine = ++session;
            }
            new Thread(() => Run(address, port, reconnect, mine)) { IsBackground = true }.Start();
        }

        internal void Disconnect()
        {
            lock (gate)
            {
                if (!active)
                    return;
                active = false;
                session++;
                client?.Dispose();
                client = null;
            }
            SetStatus(NotConnected);
        }

        internal void Send(string text)
        {
            lock (gate)
            {
                if (client == null)
                    return;
                byte[] bytes = Encoding.Latin1.GetBytes(text);
                try { client.GetStream().Write(bytes, 0, bytes.Length); }
                catch (IOException) { }
            }
        }

        /// <summary>Connects, reads until the far end closes, and with reconnect starts again.</summary>
        void Run(string address, int port, bool reconnect, int mine)
        {
            while (true)
            {
                TcpClient candidate = new TcpClient();
                int lost = ConnectFailed;
                try
                {
                    candidate.Connect(address, port);
                    lock (gate)
                    {
                        if (session != mine)
                        {
                            candidate.Dispose();
                            return;
                        }
                        client = candidate;
                    }
                    SetStatus(Connected);
                    lost = BrokenRemotely;
                    Read(candidate.GetStream());
                }
                catch (Exception e) when (e is SocketException || e is IOException || e is ObjectDisposedException) { }
                candidate.Dispose();
                lock (gate)
                {
                    if (session != mine)
                        return;
                    client = null;
                    active = reconnect;
                }
                SetStatus(lost);
                if (!reconnect)
                    return;
                Thread.Sleep(ReconnectDelayMs);
                lock (gate)
                {
                    if (session != mine)
                        return;
                }
            }
        }

        void Read(NetworkStream stream)
        {
            byte[] block = new byte[bufferSize];
            int count;
            while ((count = stream.Read(block, 0, block.Length)) > 0)
            {
                SocketRxBuf.UpdateValue(SocketRxBuf + Encoding.Latin1.GetString(block, 0, count));
                OnSocketReceive.Raise(new SocketEventInfo(status), true);
            }
        }

        void SetStatus(int value)
        {
            status = value;
            OnSocketStatus.Raise(new SocketEventInfo(value));
        }
    }

    public class SocketInfo
    {
        public readonly bool ResolveHostName;

        public SocketInfo(int resolveHostName, SplusObject owner) { ResolveHostName = resolveHostName != 0; }
    }

    public static class InitialParametersClass
    {
        /// <summary>Whether the module's sockets may be given a host name; set at start-up.</summary>
        public static bool ResolveHostName;
    }
}
