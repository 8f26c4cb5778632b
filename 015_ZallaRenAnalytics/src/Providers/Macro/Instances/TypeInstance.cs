using System;
using ZallaRen.Analytics.Providers.Macro.Types;

namespace ZallaRen.Analytics.Providers.Macro.Instances
{
    /// <summary>
    /// A macro type instance.
    /// </summary>
    public class TypeInstance : MacroInstance
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="instanceType">The type of the type instance.</param>
        public TypeInstance(MacroTypeType instanceType)
            : base(instanceType)
        {
            // The referenced type is taken from the instance's own MacroTypeType.
            ReferencedType = instanceType.ReferencedType;
        }

        /// <summary>
        /// Gets the type referenced by this instance.
        /// </summary>
        public MacroType ReferencedType { get; }

        /// <inheritdoc />
        public override bool HasValue => true;

        /// <inheritdoc />
        public override MacroInstance ToList()
        {
            // Type values can never be turned into a list.
            throw new NotSupportedException("Cannot create a list of " + InstanceType + " types.");
        }
    }
}
