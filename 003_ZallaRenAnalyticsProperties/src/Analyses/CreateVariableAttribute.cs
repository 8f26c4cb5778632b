using System;

namespace ZallaRen.AnalyticsProperties.Analyses
{
    /// <summary>
    /// Value kinds of the variables that <see cref="CreateVariableAttribute"/> declares.
    /// </summary>
    public enum VariableTypeEnum
    {
        String,
        Boolean,
        Integer
    }

    /// <summary>
    /// Declares the variable that can be made for a record's property at the given position: its
    /// value kind and its starting value (null for none).
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
    public sealed class CreateVariableAttribute : Attribute
    {
        public CreateVariableAttribute(int index, VariableTypeEnum type, object? value)
        {
            Index = index;
            Type = type;
            Value = value;
        }

        public int Index { get; }

        public VariableTypeEnum Type { get; }

        public object? Value { get; }
    }
}
