/*
 * An immutable pair of a display description and an underlying attribute value, used as one item
 * in a list of value choices. None is a single shared instance whose Value is null.
 */
using ZallaRen.Common.Translations;

namespace ZallaRen.WpfClient.Modules.ExcelProvider
{
    public sealed class AttributeValueViewModel
    {
        public AttributeValueViewModel(string description, object value)
        {
            Value = value;
            Description = description;
        }

        /// <summary>
        /// An entry labelled with the description's translation into the given language.
        /// </summary>
        public AttributeValueViewModel(StringWithTranslation description, Language language, object value)
            : this(description.GetTranslation(language) ?? string.Empty, value)
        {
        }

        /// <summary>
        /// This returns a new instance with the same Value rather than changing this one, because
        /// both properties are read-only.
        /// </summary>
        public AttributeValueViewModel WithDesription(string newDescription)
        {
            return new AttributeValueViewModel(newDescription, Value);
        }

        /// <summary>
        /// The "Not specified" choice.
        /// </summary>
        public static AttributeValueViewModel None { get; } = new AttributeValueViewModel("Not specified", null);

        public object Value { get; }

        public string Description { get; }
    }
}
