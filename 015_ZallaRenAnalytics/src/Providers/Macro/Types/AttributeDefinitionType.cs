using ZallaRen.Analytics.Providers.Macro.Instances;
using ZallaRen.Communication.Entity;
using System;
using System.Globalization;
using System.Threading.Tasks;
namespace ZallaRen.Analytics.Providers.Macro.Types
{
    /// <summary>
    /// Provides a type representing specific attributes of a .NET (CLR) object.
    /// </summary>
    /// <seealso cref="DotNetModuleType{T}" />
    public class AttributeDefinitionType : DotNetModuleType<DictionaryAttributeDefinition>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AttributeDefinitionType" /> class.
        /// </summary>
        /// <param name="attributeName">The name of the attribute.</param>
        public AttributeDefinitionType(string attributeName) : base("System", $"AttributeDefinitions.{attributeName}")
        {
            this.AttributeName = attributeName;
        }

        /// <summary>
        /// Gets the name of the attribute.
        /// </summary>
        /// <value>The name of the attribute.</value>
        public string AttributeName { get; }

        /// <summary>
        /// Tries the get a property of the specified name on an instance of this type.
        /// </summary>
        /// <param name="context">The execution context processing the request.</param>
        /// <param name="isStatic">if set to <c>true</c> the member must be static when retrieved.</param>
        /// <param name="name">The name of the property retrieve.</param>
        /// <returns>A macro member if it was able to be retrieved; otherwise <c>null</c>.</returns>
        public override async Task<(MacroMember?, MacroMember?)> TryGetProperty(IMacroExecutionContext context, bool isStatic, string name)
        {
            if (isStatic)
            {
                return (null, null);
            }

            // Only attributes whose definition uses a value list expose their allowed values as
            // properties. For any other attribute, or an attribute missing from the context, no
            // member is found.
            if (context.Attributes.TryGetValue(this.AttributeName, out var definition) && definition.UsesValueList)
            {
                try
                {
                    // The property name is the attribute value written as text. It is converted
                    // with the invariant culture so that a name such as "1.5" parses the same
                    // under every current culture. For example, "42" against an Int32 definition
                    // becomes the integer 42.
                    var value = Convert.ChangeType(name, definition.TypeCode, CultureInfo.InvariantCulture);
                    // A null result means the converted value is not in the definition's value
                    // list, so the lookup falls through to the empty result below.
                    var attributeValue = await definition.TryGetValue(value).ConfigureAwait(false);
                    if (attributeValue != null)
                    {
                        // The getter returns the looked-up value, not the converted name, so the
                        // property carries the value as the definition stores it.
                        return (CreatePropertyGetter(context, this.AttributeName, definition.TypeCode, name, attributeValue.Value), null);
                    }
                }
                catch (Exception ex) when (ex is FormatException || ex is InvalidCastException || ex is OverflowException || ex is NotSupportedException)
                {
                    // This is used when the name is not exactly the same type as the definition.
                }
            }

            // Reached for static lookups, attributes without value lists, unknown values and names
            // that cannot be converted to the attribute's type.
            return (null, null);
        }

        /// <summary>
        /// Picks the CLR type of the getter from the definition's type code, so comparisons on the
        /// resulting property are typed correctly. Any type code not listed falls to the string
        /// case, and the cast there throws if the stored value is not a string.
        /// </summary>
        private static MacroMember CreatePropertyGetter(IMacroExecutionContext context, string attributeName, TypeCode typeCode, string valueName, Object value)
        {
            // Added a line here for each specific type that could be used in the 
            // switch. For most .NET types, this rather pointless wrapper of a type to a 
            // valueName to a value could be skipped, but this allows for singular properties
            // of a specific type to be handled differently and more efficiently.
            return typeCode switch
            {
                TypeCode.Int32 => CreatePropertyGetter<Int32>(context, attributeName, valueName, (Int32)value),
                TypeCode.Double => CreatePropertyGetter<Double>(context, attributeName, valueName, (Double)value),
                TypeCode.Boolean => CreatePropertyGetter<Boolean>(context, attributeName, valueName, (Boolean)value),
                TypeCode.DateTime => CreatePropertyGetter<DateTime>(context, attributeName, valueName, (DateTime)value),
                TypeCode.String when attributeName == "Frequency" => CreatePropertyGetter<Common.Entities.SeriesCalendarFrequency>(context, attributeName, valueName, Common.WellKnownAttributeNames.ParseFrequency((string)value)),
                _ => CreatePropertyGetter<String>(context, attributeName, valueName, (String)value),
            };
        }


        /// <summary>
        /// The value is captured once when the member is built. Every read returns that same value
        /// whatever the instance passed in.
        /// </summary>
        private static DotNetPropertyGetter<DictionaryAttributeDefinition, T> CreatePropertyGetter<T>(IMacroExecutionContext context, string attributeName, string valueName, T value)
        {
            // Wrapping the result in AttributeType<T> ties the value to its attribute name, so
            // values of two different attributes are distinct macro types even when their CLR type
            // matches.
            return new DotNetPropertyGetter<DictionaryAttributeDefinition, T>(valueName, new AttributeType<T>(attributeName), async (IMacroExecutionContext c, DictionaryAttributeDefinition i) => value);
        }
    }
}
