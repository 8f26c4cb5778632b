

/*
 * Describes an attribute by name, passing its base the namespace "System" and a name with an
 * "AttributeTypes." prefix.
 */
namespace ZallaRen.Analytics.Providers.Macro.Types
{
    public class AttributeType : ComparableDotNetType<string>, IAttributeType
    {
        /// <summary>
        /// For example, "Obsolete" gives the base "System" and "AttributeTypes.Obsolete", while
        /// AttributeName stays "Obsolete".
        /// </summary>
        public AttributeType(string attributeName) 
            : base("System", $"AttributeTypes.{attributeName}") {
            
            AttributeName = attributeName;
        }

        public string AttributeName { get; }
    }
}
