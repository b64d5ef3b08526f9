/*
 * Holds the helpers that the test classes reach through using static. Started initializes a module
 * and passes it to ExampleHost.Start with its parameters and analog input values. Values turns an
 * output's Changed events into a queue. Next, WaitUntil and Traced then wait at most five seconds
 * for a change, a condition or a console line. Standard output is captured for the whole test
 * assembly, so Traced can search what the modules write.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using Crestron.Logos.SplusObjects;
using Example;
using Xunit;

namespace Tests
{
    /// <summary>Drives modules as a host does and waits, bounded, for what they do on other threads.</summary>
    static class Host
    {
        public const CrestronStringEncoding Ascii = CrestronStringEncoding.eEncodingASCII;
        const int TimeoutMs = 5000;
        static readonly StringBuilder console = new StringBuilder();

        /// <summary>Keeps all that the modules write to standard output, their trace lines among it.</summary>
        [ModuleInitializer]
        internal static void CaptureConsole() { Console.SetOut(new ConsoleCapture()); }

        /// <summary>
        /// Parameters 10 and 11 carry the user name and password that the expected commands repeat.
        /// </summary>
        public static Dictionary<uint, object> Credentials() { return new Dictionary<uint, object> { [10] = "admin", [11] = "secret" }; }

        public static T Started<T>(T module, Dictionary<uint, object> parameters, Dictionary<uint, ushort> analogInputs) where T : SplusObject
        {
            // Must run before Start and before any lookup by join number, because it is what fills
            // the modules' signal lists.
            module.LogosSplusInitialize();
            ExampleHost.Start(module, parameters, analogInputs);
            return module;
        }

        public static BlockingCollection<string> Values(StringOutput output)
        {
            BlockingCollection<string> values = new BlockingCollection<string>();
            // Each change is queued in order, so Next returns changes oldest first, including ones
            // made before the test asked.
            output.Changed += values.Add;
            return values;
        }

        public static BlockingCollection<ushort> Values(AnalogOutput output)
        {
            BlockingCollection<ushort> values = new BlockingCollection<ushort>();
            output.Changed += values.Add;
            return values;
        }

        public static T Next<T>(this BlockingCollection<T> values)
        {
            // Fails the test with a message after five seconds with no change, instead of blocking
            // forever.
            Assert.True(values.TryTake(out T value, TimeoutMs), "no change within the time-out");
            return value;
        }

        public static void WaitUntil(Func<bool> condition) { Assert.True(SpinWait.SpinUntil(condition, TimeoutMs), "condition not met within the time-out"); }

        /// <summary>
        /// Needs the text to be followed by a newline, so it matches only a finished line that ends
        /// with it. The lock keeps Write from changing the builder during ToString.
        /// </summary>
        public static bool Traced(string line) { lock (console) return console.ToString().Contains(line + Environment.NewLine); }

        /// <summary>A private string variable of a module.</summary>
        public static CrestronString Field(SplusObject module, string name)
        {
            // Throws NullReferenceException if no private instance field has this name, and
            // InvalidCastException if the field is not a CrestronString.
            return (CrestronString)module.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(module);
        }

        sealed class ConsoleCapture : TextWriter
        {
            public override Encoding Encoding => Encoding.UTF8;

            /// <summary>
            /// TextWriter's other Write overloads end up here one character at a time, so every
            /// character is appended under the lock.
            /// </summary>
            public override void Write(char value) { lock (console) console.Append(value); }
        }
    }
}
