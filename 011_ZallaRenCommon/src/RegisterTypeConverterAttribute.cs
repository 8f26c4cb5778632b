/*
 * Assembly-level attribute pairing a type with a converter type; it can be applied several times,
 * once per pairing.
 */
using System;
namespace ZallaRen.Common {
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class RegisterTypeConverterAttribute : Attribute {
        public RegisterTypeConverterAttribute(Type type, Type converterType) {
            Type = type;
            ConverterType = converterType;
        }
        public Type Type { get; }
        public Type ConverterType { get; }
    }
}
