using ZallaRen.Communication.Entity;
using System.Threading.Tasks;
namespace ZallaRen.Analytics.Providers.Macro.Types
{
    /// <summary>
    /// Provides a type representing all allowed attributes within a specific entity.
    /// </summary>
    /// <seealso cref="DotNetModuleType{T}" />
    public class AttributeSourceType : DotNetModuleType<EntityDefinition>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AttributeSourceType" /> class.
        /// </summary>
        /// <param name="entityName">The name of of the entity monikered attributes are valid for.</param>
        public AttributeSourceType(string entityName) : base("System", $"AttributeSources.{entityName}")
        {
            this.EntityName = entityName;
        }

        /// <summary>
        /// Gets the name of the entity.
        /// </summary>
        /// <value>The name of the entity.</value>
        public string EntityName { get; }

        /// <summary>
        /// Tries the get a property of the specified name on an instance of this type.
        /// </summary>
        /// <param name="context">The execution context processing the request.</param>
        /// <param name="isStatic">if set to <c>true</c> the member must be static when retrieved.</param>
        /// <param name="name">The name of the property retrieve.</param>
        /// <returns>A macro member if it was able to be retrieved; otherwise <c>null</c>.</returns>
        public override async Task<(MacroMember?, MacroMember?)> TryGetProperty(IMacroExecutionContext context, bool isStatic, string name)
        {
            // Attribute sources expose only instance properties; static lookups never resolve.
            if (isStatic)
            {
                return (null, null);
            }

            var entities = context.Entities;
            var attributes = context.Attributes;
            // The indexer is used rather than TryGetValue, so an entity name absent from the
            // context throws here, before any attribute is checked.
            var entity = entities[this.EntityName];
            // Any attribute in the context resolves, whichever entity this source was built for.
            // The property is typed as AttributeDefinitionType so that the attribute's values can
            // be read from it in turn.
            if (attributes.TryGetValue(name, out var attribute))
            {
                // once we have the definition, we don't need the specific subtype, since there's only one property using it
                return (new DotNetPropertyGetter<EntityDefinition, DictionaryAttributeDefinition>(name, new AttributeDefinitionType(name),
                    (IMacroExecutionContext c, EntityDefinition i) => GetAttributeDefinition(c, i, name)), null);
            }

            return (null, null);
        }

        /// <summary>
        /// Looks the definition up again at invocation time rather than capturing it, so the getter
        /// reflects the context it is invoked with. It returns null when the attribute is no longer
        /// present.
        /// </summary>
        private static async Task<DictionaryAttributeDefinition?> GetAttributeDefinition(IMacroExecutionContext context, EntityDefinition instance, string name)
        {
            if (context.Attributes.TryGetValue(name, out var attribute))
            {
                return attribute;
            }

            return null;
        }
    }
}
