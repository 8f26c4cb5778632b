using ZallaRen.Communication.Entity;
using System;
using System.Threading.Tasks;
namespace ZallaRen.Analytics.Providers.Macro.Types
{
    /// <summary>
    /// Provides a type representing specific attributes of a .NET (CLR) object.
    /// </summary>
    /// <seealso cref="DotNetModuleType" />
    public class AttributesType : DotNetModuleType
    {
        ///<inheritdoc />
        public AttributesType() : base("System", "Attributes")
        {
        }

        ///<inheritdoc />
        public override bool IsValid(Type type)
        {
            // This type stands only for the root of attribute lookups, so no CLR type ever maps
            // onto it.
            return false;
        }

        ///<inheritdoc />
        public override MacroInstance? NullInstance
        {
            // There is no null value for this type, so it cannot be produced as an absent or
            // default instance.
            get => null;
        }

        /// <summary>
        /// Tries the get a property of the specified name on an instance of this type.
        /// </summary>
        /// <param name="context">The execution context processing the request.</param>
        /// <param name="isStatic">if set to <c>true</c> the member must be static when retrieved.</param>
        /// <param name="name">The name of the property retrieve.</param>
        /// <returns>A macro member if it was able to be retrieved; otherwise <c>null</c>.</returns>
        public override async Task<(MacroMember?, MacroMember?)> TryGetProperty(IMacroExecutionContext context, bool isStatic, string name)
        {
            // do not allow returning attributes for entities that are hidden from the user
            if (context.Entities.TryGetValue(name, out var entity) && !entity.IsHiddenFromUser)
            {
                // return the per-entity  attribute list
                return (new DotNetPropertyGetter<EntityDefinition>(name, new AttributeSourceType(name), (IMacroExecutionContext c) => GetAttributeSource(c, name)), null);
            }

            // Unknown entities and entities hidden from the user both give no member, so a hidden
            // entity looks the same as one that does not exist.
            return (null, null);
        }

        /// <summary>
        /// Called only after TryGetProperty has confirmed the name exists, so the indexer is
        /// expected to find it. It throws if the entity has since been removed from the context.
        /// </summary>
        private static async Task<EntityDefinition?> GetAttributeSource(IMacroExecutionContext context, string name)
        {
            // this is done for consistency / static analysis purposes
            return context.Entities[name];
        }
    }
}
