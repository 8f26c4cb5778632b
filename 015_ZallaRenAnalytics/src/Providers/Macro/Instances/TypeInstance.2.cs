/*
 * Represents a macro type itself as a value that carries the type it refers to. It always has a
 * value and cannot become a list.
 */
using System;
using ZallaRen.Analytics.Providers.Macro.Types;

namespace ZallaRen.Analytics.Providers.Macro.Instances
{
    public class TypeInstance : MacroInstance
    {
        public TypeInstance(MacroTypeType instanceType)
            : base(instanceType)
        {
            ReferencedType = instanceType.ReferencedType;
        }

        public MacroType ReferencedType { get; }

        public override bool HasValue => true;

        public override MacroInstance ToList()
        {
            throw new NotSupportedException($"Cannot create a list of {InstanceType?.ToString()} types.");
        }
    }
}
