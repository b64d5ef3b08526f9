// Stand-in for the host library's SIMPL+ functions (Crestron.Logos.SplusLibrary): not the
// processor's runtime, a small working replacement written from the modules' calls. String
// positions are 1-based, as in SIMPL+.
using System;
using System.Globalization;
using Crestron.Logos.SplusObjects;

namespace Crestron.Logos.SplusLibrary
{
    public static class Functions
    {
        public static bool TestForTrue(int value) { return value != 0; }

        public static int BoolToInt(bool value) { return value ? 1 : 0; }

        /// <summary>The position of match in source at or after start, or 0 when it is absent.</summary>
        public static int Find(string match, string source, int start = 1)
        {
            if (start < 1)
                start = 1;
            if (start - 1 > source.Length)
                return 0;
            return source.IndexOf(match, start - 1, StringComparison.Ordinal) + 1;
        }

        public static int Length(string source) { return source.Length; }

        public static string Mid(string source, int start, int count)
        {
            int from = Math.Max(start, 1) - 1;
            if (from >= source.Length || count <= 0)
                return "";
            return source.Substring(from, Math.Min(count, source.Length - from));
        }

        public static string Right(string source, int count)
        {
            if (count <= 0)
                return "";
            return count >= source.Length ? source : source.Substring(source.Length - count);
        }

        /// <summary>The number formed by the first run of digits in source, or 0 when there is none.</summary>
        public static int Atoi(string source)
        {
            int value = 0;
            int at = 0;
            while (at < source.Length && !char.IsAsciiDigit(source[at]))
                at++;
            for (; at < source.Length && char.IsAsciiDigit(source[at]); at++)
                value = value * 10 + (source[at] - '0');
            return value;
        }

        public static string ItoA(int value) { return value.ToString(CultureInfo.InvariantCulture); }

        /// <summary>Waits until delimiter is in buffer, then removes and returns the text through it.</summary>
        public static string Gather(string delimiter, BufferInput buffer) { return buffer.Gather(delimiter); }

        public static void ClearBuffer(BufferInput buffer) { buffer.Clear(); }

        public static void ClearBuffer(CrestronString buffer) { buffer.UpdateValue(""); }

        /// <summary>The 1-based index, within its array, of the input that raised args.</summary>
        public static int GetLastModifiedArrayIndex(SignalEventArgs args) { return (int)(args.Signal.Join - args.Signal.ArrayBaseJoin) + 1; }

        public static void SocketConnectClient(SplusTcpClient client, string address, int port, int reconnect) { client.Connect(address, port, reconnect != 0); }

        public static void SocketDisconnectClient(SplusTcpClient client) { client.Disconnect(); }

        public static void SocketSend(SplusTcpClient client, string text) { client.Send(text); }
    }
}
