/*
 * Attribute holding a bool array of transform flags. The parameterless constructor stores a single
 * true. The other constructor stores the given array reference directly. It may appear once per
 * target and is not inherited.
 */
using System;

namespace System.Runtime.CompilerServices
{
    [CompilerGenerated]
    [Microsoft.CodeAnalysis.Embedded]
    [AttributeUsage(
        AttributeTargets.Class |
        AttributeTargets.Property |
        AttributeTargets.Field |
        AttributeTargets.Event |
        AttributeTargets.Parameter |
        AttributeTargets.ReturnValue |
        AttributeTargets.GenericParameter,
        AllowMultiple = false,
        Inherited = false)]
    internal sealed class NativeIntegerAttribute : Attribute
    {
        public readonly bool[] TransformFlags;

        public NativeIntegerAttribute()
        {
            TransformFlags = new bool[] { true };
        }

        public NativeIntegerAttribute(bool[] flags)
        {
            TransformFlags = flags;
        }
    }
}
