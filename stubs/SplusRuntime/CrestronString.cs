// Stand-in for the host library's CrestronString (Crestron.Logos.SplusObjects): not the
// processor's runtime, a small working replacement written from the modules' calls.
using System;

namespace Crestron.Logos.SplusObjects
{
    public enum CrestronStringEncoding { eEncodingASCII, eEncodingUTF8 }

    /// <summary>A module's string variable: text that is cut to the capacity it was declared with.</summary>
    public class CrestronString
    {
        readonly int capacity;
        string text = "";

        public CrestronString(CrestronStringEncoding encoding, int capacity, SplusObject owner) { this.capacity = capacity; }

        CrestronString(string text)
        {
            capacity = int.MaxValue;
            this.text = text ?? "";
        }

        public void UpdateValue(string value) { text = Cut(value, capacity); }

        public override string ToString() { return text; }

        public override bool Equals(object other) { return other != null && text == other.ToString(); }

        public override int GetHashCode() { return text.GetHashCode(); }

        public static bool operator ==(CrestronString left, string right) { return (string)left == right; }

        public static bool operator !=(CrestronString left, string right) { return (string)left != right; }

        public static implicit operator string(CrestronString value) { return value?.text; }

        public static implicit operator CrestronString(string value) { return new CrestronString(value); }

        internal static string Cut(string value, int capacity)
        {
            value = value ?? "";
            return value.Length > capacity ? value.Substring(0, capacity) : value;
        }
    }
}
