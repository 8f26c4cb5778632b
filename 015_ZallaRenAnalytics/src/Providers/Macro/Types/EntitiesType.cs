/*
 * A static module whose properties are the entity definitions visible in the execution context,
 * together with two static string functions that escape and unescape names. IsValid always returns
 * false and NullInstance is null, so no .NET value is ever treated as an instance of this type. A
 * property lookup produces a getter typed with a new EntityDefinitionType for that entity name,
 * and the getter reads the definition from the context when it is invoked.
 */
using ZallaRen.Analytics.Providers.Macro.Instances;
using ZallaRen.Common.Entities;
using ZallaRen.Communication.Entity;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ZallaRen.Analytics.Providers.Macro.Types
{
    public class EntitiesType : DotNetModuleType
    {
        public EntitiesType()
            : base("System", "Entities")
        {
        }

        public override bool IsValid(Type type) => false;

        public override MacroInstance NullInstance => null;

        public override async Task<(MacroMember, MacroMember)> TryGetProperty(
            IMacroExecutionContext context,
            bool isStatic,
            string name)
        {
            // Only static lookups are served; instance property lookups return the default pair of
            // two nulls.
            if (!isStatic)
            {
                return default;
            }

            // The property name is used directly as the key into context.Entities.
            if (context.Entities.TryGetValue(name, out var entity))
            {
                // A hidden entity returns the same default pair as an unknown name, so the two
                // cases cannot be told apart.
                if (!entity.IsHiddenFromUser)
                {
                    // The type's name is built from the entity name, so for an entity "Country" it
                    // is "EntityDefinitions.Country".
                    var type = new EntityDefinitionType(name);
                    // The second member of the pair is always null here.
                    return (
                        new DotNetPropertyGetter<EntityDefinition>(
                            name,
                            type,
                            c => GetEntityInstance(c, name)),
                        null);
                }
            }

            return default;
        }

        /// <summary>
        /// This method contains no await, so it completes synchronously. It reads the definition
        /// from context.Entities at invocation time rather than keeping the one found during
        /// lookup.
        /// </summary>
        private static async Task<EntityDefinition> GetEntityInstance(IMacroExecutionContext context, string name)
        {
            return context.Entities[name];
        }

        public override async Task<MacroMember> TryGetFunction(
            IMacroExecutionContext context,
            bool isStatic,
            string name,
            IReadOnlyList<MacroType> parameterTypes)
        {
            if (isStatic)
            {
                switch (name)
                {
                    // The ?. guard makes a null parameter list fail the match instead of throwing.
                    // The argument is checked with an `is StringType` pattern, not with Equals.
                    case "EscapeName" when parameterTypes?.Count == 1 && parameterTypes[0] is StringType: return new DotNetStaticFunction<string, string>(name, MacroType.String, new[] { MacroType.String }, (c, n) => Identifier.Quote(n));
                    case "UnescapeName" when parameterTypes?.Count == 1 && parameterTypes[0] is StringType: return new DotNetStaticFunction<string, string>(name, MacroType.String, new[] { MacroType.String }, (_, n) => Identifier.Unquote(n));
                }
            }

            // Non-static lookups and unmatched static names fall to the module base, which can
            // only offer == and != against this same type.
            return await base.TryGetFunction(context, isStatic, name, parameterTypes).ConfigureAwait(false);
        }
    }
}
