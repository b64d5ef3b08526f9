// Stand-in for the host library's module base class and its helpers
// (Crestron.Logos.SplusObjects): not the processor's runtime, a small working replacement
// written from the modules' calls.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Crestron.Logos.SplusObjects
{
    /// <summary>
    /// Base of every module class. The host makes a module, calls LogosSplusInitialize (which makes
    /// the signals and lists them by join number), sets its parameters and the starting values of
    /// its tied inputs, then calls FunctionMain.
    /// </summary>
    public abstract class SplusObject
    {
        public readonly Dictionary<uint, DigitalInput> m_DigitalInputList = new Dictionary<uint, DigitalInput>();
        public readonly Dictionary<uint, AnalogInput> m_AnalogInputList = new Dictionary<uint, AnalogInput>();
        public readonly Dictionary<uint, StringInput> m_StringInputList = new Dictionary<uint, StringInput>();
        public readonly Dictionary<uint, StringOutput> m_StringOutputList = new Dictionary<uint, StringOutput>();
        public readonly Dictionary<uint, AnalogOutput> m_AnalogOutputList = new Dictionary<uint, AnalogOutput>();
        public readonly Dictionary<uint, Signal> m_ParameterList = new Dictionary<uint, Signal>();

        protected SplusStructureBase NVRAM;

        protected SplusObject(string instanceName, string referenceId, CrestronStringEncoding encoding) { }

        public virtual object FunctionMain(object obj) { return obj; }

        public virtual void LogosSplusInitialize() { }

        public virtual void LogosSimplSharpInitialize() { }

        protected SplusExecutionContext SplusThreadStartCode(EventArgs args) { return new SplusExecutionContext(); }

        protected SplusExecutionContext SplusFunctionMainStartCode() { return new SplusExecutionContext(); }

        protected void ObjectCatchHandler(Exception e) { Console.WriteLine(e); }

        protected void ObjectFinallyHandler() { }

        protected void ObjectFinallyHandler(EventArgs args) { }

        protected void MakeString(CrestronString target, string format, params object[] args) { target.UpdateValue(Format(format, args)); }

        protected void MakeString(StringOutput target, string format, params object[] args) { target.UpdateValue(Format(format, args)); }

        protected void Trace(string format, params object[] args) { Console.WriteLine(Format(format, args)); }

        protected int IsSignalDefined(DigitalInput input) { return input.Tied ? 1 : 0; }

        static string Format(string format, object[] args) { return string.Format(CultureInfo.InvariantCulture, format, args); }
    }

    public class SplusExecutionContext
    {
        public int SourceCodeLine { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class SplusStructAttribute : Attribute
    {
        public SplusStructAttribute(int size, bool isNvram, bool isGlobal) { }
    }

    /// <summary>Base of a module's non-volatile variables; the modules declare none.</summary>
    public class SplusStructureBase
    {
        public SplusStructureBase(SplusObject caller) { }

        public void PopulateCustomAttributeList(bool value) { }
    }
}
