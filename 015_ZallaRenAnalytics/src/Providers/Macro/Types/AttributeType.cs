using ZallaRen.Communication.Entity;
namespace ZallaRen.Analytics.Providers.Macro.Types
{
    /// <summary>
    /// Provides a type representing specific attributes.
    /// </summary>
    /// <seealso cref="ComparableDotNetType{T}" />
    /// <seealso cref="IAttributeType" />
    public class AttributeType<T> : ComparableDotNetType<T>, IAttributeType
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AttributeType{T}" /> class.
        /// </summary>
        /// <param name="attributeName">Name of the attribute.</param>
        public AttributeType(string attributeName) : base("System", $"AttributeTypes.{attributeName}")
        {
            // The name is also part of the type's name, so two AttributeType<T> instances for
            // different attributes identify different types.
            this.AttributeName = attributeName;
        }

        /// <summary>
        /// Gets the name of the attribute.
        /// </summary>
        /// <value>The name of the attribute.</value>
        public string AttributeName { get; }
    }
}
