// An example of the program that loads the modules, doing the host's part that a control
// processor's program does: it creates the six modules, ties the modules' TX$ to the gateway's
// MODULESTX$ and the gateway's MODULESRX$ to the modules' RX$, starts each module, and lets a
// user drive their inputs with typed lines while it prints every output change.
using System;
using System.Collections.Generic;
using System.IO;
using Crestron.Logos.SplusObjects;
using UserModule_EVVIZA;
using UserModule_MELRIVO;
using UserModule_NORLAZO;
using UserModule_RALDEVIO;
using UserModule_SOLREVIA;
using UserModule_ZALVORO;

namespace Example
{
    /// <summary>
    /// Host for the six modules. Every module is created and registered first, then the serial
    /// signals are wired, and only then is any module started. Because of that order, text a module
    /// sends from its start-up code already reaches the gateway and is printed.
    /// </summary>
    public sealed class ExampleHost
    {
        /// <summary>
        /// Each module is given this encoding at construction.
        /// </summary>
        const CrestronStringEncoding Ascii = CrestronStringEncoding.eEncodingASCII;
        const string Usage = "expected MODULE push|release JOIN, MODULE analog JOIN VALUE or MODULE serial JOIN TEXT";

        /// <summary>
        /// The keys are the names passed to Add. Apply looks up a typed module name here by exact,
        /// case-sensitive match, so "evviza" is not found.
        /// </summary>
        public readonly Dictionary<string, SplusObject> Modules = new Dictionary<string, SplusObject>();
        readonly TextWriter output;

        public ExampleHost(string ipAddress, TextWriter output)
        {
            this.output = output;
            Add("RALDEVIO", new UserModuleClass_RALDEVIO("RALDEVIO", "001", Ascii));
            Add("MELRIVO", new UserModuleClass_MELRIVO("MELRIVO", "002", Ascii));
            Add("EVVIZA", new UserModuleClass_EVVIZA("EVVIZA", "003", Ascii));
            Add("SOLREVIA", new UserModuleClass_SOLREVIA("SOLREVIA", "004", Ascii));
            Add("ZALVORO", new UserModuleClass_ZALVORO("ZALVORO", "005", Ascii));
            Add("NORLAZO", new UserModuleClass_NORLAZO("NORLAZO", "006", Ascii));

            // Each module's TX$ and RX$, by join number.
            (string name, uint tx, uint rx)[] clients = { ("RALDEVIO", 0, 1), ("MELRIVO", 1, 2), ("SOLREVIA", 0, 1), ("ZALVORO", 0, 0), ("NORLAZO", 0, 0) };
            StringInput modulesTx = Modules["EVVIZA"].m_StringInputList[0];
            StringOutput modulesRx = Modules["EVVIZA"].m_StringOutputList[1];
            foreach ((string name, uint tx, uint rx) in clients)
            {
                // All five clients feed the same gateway input. Add already attached the printer
                // to this output, and delegates run in the order they were added, so a client's
                // text is printed before the gateway gets it.
                Modules[name].m_StringOutputList[tx].Changed += modulesTx.SetValue;
                // One gateway output fans out to the five clients, so each client receives every
                // reply, including replies meant for other clients.
                modulesRx.Changed += Modules[name].m_StringInputList[rx].SetValue;
            }

            // This one dictionary is passed to four modules, which all get the same parameter
            // joins 10 and 11.
            Dictionary<uint, object> credentials = new Dictionary<uint, object> { [10] = "admin", [11] = "secret" };
            Start(Modules["EVVIZA"], new Dictionary<uint, object> { [10] = ipAddress }, new Dictionary<uint, ushort>());
            Start(Modules["RALDEVIO"], credentials, new Dictionary<uint, ushort> { [0] = 1 });
            // Number values here are converted with Convert.ToUInt16, so a value above 65535
            // throws OverflowException. A number given for a string parameter, or text given for a
            // number parameter, throws InvalidCastException in Start.
            Start(Modules["MELRIVO"], new Dictionary<uint, object> { [10] = 2, [11] = "admin", [12] = "secret", [13] = 1, [14] = 1, [15] = 1, [16] = 1 }, new Dictionary<uint, ushort>());
            Start(Modules["SOLREVIA"], credentials, new Dictionary<uint, ushort> { [2] = 4 });
            Start(Modules["ZALVORO"], credentials, new Dictionary<uint, ushort> { [1] = 5 });
            Start(Modules["NORLAZO"], credentials, new Dictionary<uint, ushort> { [1] = 6 });
        }

        public static void Main(string[] args)
        {
            ExampleHost host = new ExampleHost(args.Length > 0 ? args[0] : "127.0.0.1", Console.Out);
            string line;
            // ReadLine gives null at the end of input, which ends the loop and the program.
            while ((line = Console.ReadLine()) != null)
                host.Execute(line);
        }

        /// <summary>
        /// The host's start of a module whose signals are made: sets its parameters (each a string
        /// or a number) and the starting values of its tied analog inputs, then runs its start-up
        /// code.
        /// </summary>
        public static void Start(SplusObject module, IDictionary<uint, object> parameters, IDictionary<uint, ushort> analogInputs)
        {
            foreach (KeyValuePair<uint, object> parameter in parameters)
            {
                // The parameter's own class decides the conversion, not the type of the value
                // supplied.
                if (module.m_ParameterList[parameter.Key] is StringParameter text)
                    text.Value = (string)parameter.Value;
                else
                    ((UShortParameter)module.m_ParameterList[parameter.Key]).Value = Convert.ToUInt16(parameter.Value);
            }
            foreach (KeyValuePair<uint, ushort> input in analogInputs)
            {
                module.m_AnalogInputList[input.Key].Tied = true;
                module.m_AnalogInputList[input.Key].SetValue(input.Value);
            }
            // Start-up code runs last, so it sees the parameters and analog values set above.
            module.FunctionMain(null);
        }

        /// <summary>Applies one typed line to a module's input, or prints why it can't.</summary>
        public void Execute(string line)
        {
            // Splitting into at most four parts keeps any spaces inside the serial text. For
            // example, "ZALVORO serial 3 a b" gives the text "a b". Two spaces in a row make an
            // empty word, which fails the JOIN or name check.
            string reason = Apply(line.Split(' ', 4));
            if (reason != null)
                output.WriteLine("cannot use \"{0}\": {1}", line, reason);
        }

        string Apply(string[] words)
        {
            if (words.Length < 3)
                return Usage;
            if (!Modules.TryGetValue(words[0], out SplusObject module))
                return "no module " + words[0];
            if (!uint.TryParse(words[2], out uint join))
                return "JOIN must be a number";
            // "X serial 1 " with a trailing space still counts as having a value: the fourth part
            // is empty, so the input is set to "".
            bool hasValue = words.Length == 4;
            switch (words[1])
            {
                case "push":
                case "release":
                    // A push or release that carries any extra text is rejected rather than
                    // ignored.
                    if (hasValue)
                        return Usage;
                    if (!module.m_DigitalInputList.TryGetValue(join, out DigitalInput digital))
                        return words[0] + " has no digital input " + join;
                    if (words[1] == "push")
                        digital.Push();
                    else
                        digital.Release();
                    return null;
                case "analog":
                    // TryParse rejects negative numbers and numbers above 65535, such as "70000".
                    // A missing value gives the same message.
                    if (!hasValue || !ushort.TryParse(words[3], out ushort value))
                        return "VALUE must be a number from 0 to 65535";
                    if (!module.m_AnalogInputList.TryGetValue(join, out AnalogInput analog))
                        return words[0] + " has no analog input " + join;
                    analog.SetValue(value);
                    return null;
                case "serial":
                    if (!hasValue)
                        return Usage;
                    if (!module.m_StringInputList.TryGetValue(join, out StringInput serial))
                        return words[0] + " has no serial input " + join;
                    serial.SetValue(words[3]);
                    return null;
                default:
                    return Usage;
            }
        }

        /// <summary>Lists a module whose signals it makes, ties its inputs and prints its output changes.</summary>
        void Add(string name, SplusObject module)
        {
            // The module is initialised before its signal lists are read in the loops below.
            module.LogosSplusInitialize();
            Modules.Add(name, module);
            // Every input is marked tied, not only the ones wired in the constructor, so any join
            // can be driven from the console.
            foreach (DigitalInput input in module.m_DigitalInputList.Values)
                input.Tied = true;
            foreach (AnalogInput input in module.m_AnalogInputList.Values)
                input.Tied = true;
            foreach (StringInput input in module.m_StringInputList.Values)
                input.Tied = true;
            foreach (AnalogOutput signal in module.m_AnalogOutputList.Values)
                signal.Changed += value => output.WriteLine("{0} analog {1} = {2}", name, signal.Join, value);
            foreach (StringOutput signal in module.m_StringOutputList.Values)
                signal.Changed += value => output.WriteLine("{0} serial {1} = {2}", name, signal.Join, value);
        }
    }
}
