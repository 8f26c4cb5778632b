/*
 * Macro type for search query builders. Scripts create one with a parameterless Query()
 * constructor and extend it through an instance Include method taking one argument; the argument's
 * macro type picks which overload is built, and the entity and attribute-value overloads resolve
 * the argument to an attribute value through the execution context before passing it to the
 * builder's Include. Static calls, other names and other arities find no member.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ZallaRen.Analytics.Providers.Macro.Instances;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Communication.Entity;

namespace ZallaRen.Analytics.Providers.Macro.Types
{
    public class QueryType : DotNetModuleType<SearchQueryBuilder>
    {
        private const string IncludeName = "Include";

        public QueryType()
            : base("System",
                "Query")
        {
        }
        // Query();
        public override Task<MacroMember> TryGetConstructor(IReadOnlyList<MacroType> parameterTypes)
        {
            // Only the parameterless form exists; any nonzero argument count finds no constructor.
            MacroMember member = null;
            if (parameterTypes.Count == 0)
            {
                member = new DotNetFunction("Query", this, parameterTypes, QueryFactory);
            }
            return Task.FromResult(member);
        }

        public override Task<MacroMember> TryGetFunction(IMacroExecutionContext context,
            bool isStatic,
            string name,
            IReadOnlyList<MacroType> parameterTypes
        )
        {
            if (isStatic)
            {
                return NullMemberResult;
            }

            MacroMember member = null;
            if (name == IncludeName && parameterTypes.Count == 1)
            {
                var param = parameterTypes[0];

                // The checks run in this order, so a type matching more than one branch takes the
                // first; an attribute definition is passed to the builder as it is, without a
                // lookup. A parameter of any other type leaves the member null.
                if (param is AttributeDefinitionType)
                {
                    member = new DotNetFunction<SearchQueryBuilder, DictionaryAttributeDefinition, SearchQueryBuilder>(
                        IncludeName,
                        Query,
                        parameterTypes,
                        (c,i,a) => i.Include(a));
                }
                else if (param is IAttributeType attributeType)
                {
                    member = CreateIncludeAttributeValueFunction(attributeType, parameterTypes);
                }
                else if (param is EntityType)
                {
                    member = new DotNetFunction<SearchQueryBuilder, Common.Entities.IEntity, SearchQueryBuilder>(
                        IncludeName, Query, parameterTypes, IncludeEntityValue);
                }
            }
            return Task.FromResult(member);
        }

        private static async Task<SearchQueryBuilder> IncludeEntityValue(IMacroExecutionContext context, SearchQueryBuilder instance, Common.Entities.IEntity argument)
        {
            // An entity is included by looking up the attribute named by its entity type and the
            // value matching its primary name.
            var attributeValue = await context.Attributes[argument.EntityType].TryGetValue(
                argument.PrimaryName
            ).ConfigureAwait(false);
            return instance.Include(attributeValue);
        }

        private static MacroMember CreateIncludeAttributeValueFunction(
            IAttributeType attributeType,
            IReadOnlyList<MacroType> parameterTypes
        )
        {
            // Picks the .NET type the macro argument is converted to from the attribute's value
            // type; any value type not listed, including plain strings, is handled as a string.
            // The frequency case comes first and turns the frequency into its string form before
            // lookup.
            switch (attributeType)
            {
                case FrequencyType frequencyType:
                    return new DotNetFunction<SearchQueryBuilder, SeriesCalendarFrequency, SearchQueryBuilder>(
                        IncludeName,
                        Query,
                        parameterTypes,
                        (c, i, a) => IncludeAttributeValue(c, i, frequencyType.AttributeName, WellKnownAttributeNames.FrequencyToString(a))
                    );
                // Each typed case hands the converted argument, boxed as object, to
                // IncludeAttributeValue under the attribute's name.
                case AttributeType<int> _:
                    return new DotNetFunction<SearchQueryBuilder, int, SearchQueryBuilder>(
                        IncludeName,
                        Query,
                        parameterTypes,
                        (c, i, a) => IncludeAttributeValue(c, i, attributeType.AttributeName, a)
                    );
                case AttributeType<double> _:
                    return new DotNetFunction<SearchQueryBuilder, double, SearchQueryBuilder>(
                        IncludeName,
                        Query,
                        parameterTypes,
                        (c, i, a) => IncludeAttributeValue(c, i, attributeType.AttributeName, a)
                    );
                case AttributeType<bool> _:
                    return new DotNetFunction<SearchQueryBuilder, bool, SearchQueryBuilder>(
                        IncludeName,
                        Query,
                        parameterTypes,
                        (c, i, a) => IncludeAttributeValue(c, i, attributeType.AttributeName, a)
                    );
                case AttributeType<System.DateTime> _:
                    return new DotNetFunction<SearchQueryBuilder, System.DateTime, SearchQueryBuilder>(
                        IncludeName,
                        Query,
                        parameterTypes,
                        (c, i, a) => IncludeAttributeValue(c, i, attributeType.AttributeName, a)
                    );
                default:
                    return new DotNetFunction<SearchQueryBuilder, string, SearchQueryBuilder>(
                        IncludeName,
                        Query,
                        parameterTypes,
                        (c, i, a) => IncludeAttributeValue(c, i, attributeType.AttributeName, a)
                    );
            }
        }

        private static async Task<SearchQueryBuilder> IncludeAttributeValue(
            IMacroExecutionContext context,
            SearchQueryBuilder instance,
            string name,
            object value)
        {
            // Looks up the attribute collection by name and asks it for the entry matching the
            // value; whatever TryGetValue yields goes to the builder's Include, whose result is
            // returned.
            var attributeValue = await context.Attributes[name].TryGetValue(
                value
            ).ConfigureAwait(false);

            return instance.Include(attributeValue);
        }

        private Task<MacroInstance> QueryFactory(
            IMacroExecutionContext context, MacroInstance macroInstance, IReadOnlyList<MacroInstance> readOnlyList)
        {
            // Each call wraps a newly constructed builder in an instance of this type; the context
            // and arguments are ignored.
            return Task.FromResult((MacroInstance)new DotNetInstance<SearchQueryBuilder>(this, new SearchQueryBuilder()));
        }
    }

}
