/*
 * Wraps a string so that sorting uses StringNumericComparer.Default instead of plain text order,
 * while ToString still shows the raw string.
 */
using System;
using ZallaRen.Utilities;

namespace ZallaRen.WpfClient.Modules.FileStore.ViewModels
{
    public sealed class NumericallyOrderedString : IComparable<NumericallyOrderedString>
    {
        public NumericallyOrderedString(string value)
        {
            Value = value;
        }

        public string Value { get; }

        public override string ToString()
        {
            return Value;
        }

        public int CompareTo(NumericallyOrderedString other)
        {
            // other must not be null, because reading other.Value on a null argument throws.
            return StringNumericComparer.Default.Compare(Value, other.Value);
        }
    }
}
