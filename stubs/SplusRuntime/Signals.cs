// Stand-in for the host library's signals (Crestron.Logos.SplusObjects): not the processor's
// runtime, a small working replacement written from the modules' calls. The members without a
// caller in the modules (Push, Release, SetValue, Tied, Changed) are the host's side: what the
// program that loads a module uses to drive its inputs and see its outputs.
using System;
using System.Threading;

namespace Crestron.Logos.SplusObjects
{
    /// <summary>One of a module's signals or parameters, by its join number.</summary>
    public abstract class Signal
    {
        public readonly uint Join;
        internal readonly uint ArrayBaseJoin;

        /// <summary>Set by the host on an input that its program ties to a signal.</summary>
        public bool Tied { get; set; }

        protected Signal(uint join, uint arrayBaseJoin)
        {
            Join = join;
            ArrayBaseJoin = arrayBaseJoin;
        }
    }

    public class DigitalInput : Signal
    {
        public DigitalInput(uint join, SplusObject owner) : base(join, join) { }
        public DigitalInput(uint join, uint arrayBaseJoin, SplusObject owner) : base(join, arrayBaseJoin) { }

        public ushort Value { get; private set; }
        public SplusEvent OnDigitalPush { get; } = new SplusEvent();
        public SplusEvent OnDigitalRelease { get; } = new SplusEvent();

        /// <summary>Drives the input high; the push event fires only on a change from 0 to 1.</summary>
        public void Push()
        {
            if (Value == 1)
                return;
            Value = 1;
            OnDigitalPush.Raise(new SignalEventArgs(this));
        }

        /// <summary>Drives the input low; the release event fires only on a change from 1 to 0.</summary>
        public void Release()
        {
            if (Value == 0)
                return;
            Value = 0;
            OnDigitalRelease.Raise(new SignalEventArgs(this));
        }
    }

    public class AnalogInput : Signal
    {
        public AnalogInput(uint join, SplusObject owner) : base(join, join) { }
        public AnalogInput(uint join, uint arrayBaseJoin, SplusObject owner) : base(join, arrayBaseJoin) { }

        public ushort UshortValue { get; private set; }
        public SplusEvent OnAnalogChange { get; } = new SplusEvent();

        public void SetValue(ushort value)
        {
            UshortValue = value;
            OnAnalogChange.Raise(new SignalEventArgs(this));
        }
    }

    /// <summary>A serial input that takes each new text in place of the old, cut to its capacity.</summary>
    public class StringInput : Signal
    {
        protected readonly int Capacity;
        protected string Text = "";

        public StringInput(uint join, int capacity, SplusObject owner) : base(join, join) { Capacity = capacity; }

        public SplusEvent OnSerialChange { get; } = new SplusEvent();

        public virtual void SetValue(string value)
        {
            lock (this)
                Text = CrestronString.Cut(value, Capacity);
            OnSerialChange.Raise(new SignalEventArgs(this));
        }

        public override string ToString() { lock (this) return Text; }

        public static implicit operator string(StringInput input) { return input.ToString(); }
    }

    /// <summary>
    /// A serial input that appends each new text to what it holds; what passes its capacity is
    /// dropped.
    /// </summary>
    public class BufferInput : StringInput
    {
        public BufferInput(uint join, int capacity, SplusObject owner) : base(join, capacity, owner) { }

        public override void SetValue(string value)
        {
            lock (this)
            {
                Text = CrestronString.Cut(Text + value, Capacity);
                Monitor.PulseAll(this);
            }
            OnSerialChange.Raise(new SignalEventArgs(this));
        }

        internal string Gather(string delimiter)
        {
            lock (this)
            {
                int at;
                while ((at = Text.IndexOf(delimiter, StringComparison.Ordinal)) < 0)
                    Monitor.Wait(this);
                string gathered = Text.Substring(0, at + delimiter.Length);
                Text = Text.Substring(gathered.Length);
                return gathered;
            }
        }

        internal void Clear() { lock (this) Text = ""; }
    }

    public class AnalogOutput : Signal
    {
        ushort value;

        public AnalogOutput(uint join, SplusObject owner) : base(join, join) { }

        /// <summary>Raised on every assignment of Value, with the value assigned.</summary>
        public event Action<ushort> Changed;

        public ushort Value
        {
            get { return value; }
            set
            {
                this.value = value;
                Changed?.Invoke(value);
            }
        }
    }

    public class StringOutput : Signal
    {
        public StringOutput(uint join, SplusObject owner) : base(join, join) { }

        /// <summary>Raised on every assignment, with the text assigned.</summary>
        public event Action<string> Changed;

        public void UpdateValue(string value) { Changed?.Invoke(value ?? ""); }
    }

    public class StringParameter : Signal
    {
        public StringParameter(uint join, SplusObject owner) : base(join, join) { }

        public string Value { get; set; } = "";

        public override string ToString() { return Value; }

        public static implicit operator string(StringParameter parameter) { return parameter.Value; }
    }

    public class UShortParameter : Signal
    {
        public UShortParameter(uint join, SplusObject owner) : base(join, join) { }

        public ushort Value { get; set; }
    }

    /// <summary>A module's array of signals, indexed from 1.</summary>
    public class InOutArray<T>
    {
        readonly T[] items;

        public InOutArray(int size, SplusObject owner) { items = new T[size + 1]; }

        public T this[long index]
        {
            get { return items[index]; }
            set { items[index] = value; }
        }
    }
}
