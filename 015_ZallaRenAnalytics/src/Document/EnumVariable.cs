using System;

namespace ZallaRen.Analytics.Document
{
    /// <summary>
    /// Class for all variables where the .NET type is an enumeration.
    /// </summary>
    public abstract class EnumVariable<T> : PrimitiveVariable<T>
        where T : struct, Enum
    {
        /// <inheritdoc/>
        public override bool Matches(object o)
        {
            return Convert.ToInt32(this.Value) == Convert.ToInt32(o);
        }

        /// <summary>
        /// The stored number is reinterpreted as the requested enum type, which may differ from T.
        /// </summary>
        public override object ValueFromField(Type type, string field)
        {
            return Enum.ToObject(type, Value);
        }
    }
}
