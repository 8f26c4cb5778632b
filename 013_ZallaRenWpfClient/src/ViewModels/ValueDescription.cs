/*
 * Value-and-description pairs for data binding. DescriptionWithHelpText is an immutable pair of
 * strings compared by value. ValueDescription<T> has a fixed value and a replaceable description
 * pair whose changes notify both DescriptionWithHelpText and Description.
 * ImmutableValueDescription<T> fixes both, and ValueDescription<TValue, TData> adds a notifying
 * Data property. Equality uses Value alone in ValueDescription<T> and Value plus Description in
 * the immutable form, so help text never takes part.
 */
using ZallaRen.Utilities;

namespace ZallaRen.WpfClient.ViewModels
{
    public sealed class DescriptionWithHelpText : PropertyChangedBase
    {
        public DescriptionWithHelpText(string description, string helpText)
        {
            Description = description;
            HelpText = helpText;
        }

        public string Description { get; }
        public string HelpText { get; }

        /// <summary>
        /// The operators go through static object.Equals, so two nulls are equal, one null is
        /// unequal, and otherwise the override below decides.
        /// </summary>
        public static bool operator ==(DescriptionWithHelpText first, DescriptionWithHelpText second) => Equals(first, second);
        public static bool operator !=(DescriptionWithHelpText first, DescriptionWithHelpText second) => !Equals(first, second);

        public override bool Equals(object obj) => 
            obj is DescriptionWithHelpText typedObject &&
            Description == typedObject.Description && 
            HelpText == typedObject.HelpText;

        /// <summary>
        /// Combines both string hashes by XOR, using the same two fields that Equals compares.
        /// </summary>
        public override int GetHashCode() => Description.GetHashCode() ^ HelpText.GetHashCode();
    }

    public class ImmutableValueDescription<T> : PropertyChangedBase
    {
        public ImmutableValueDescription(T value, string description = null, string helpText = null)
        {
            Value = value;
            // A null description or help text becomes an empty string, so CreateImmutable(1, null)
            // equals CreateImmutable(1, "").
            DescriptionWithHelpText = new DescriptionWithHelpText(description ?? string.Empty, helpText ?? string.Empty);
        }

        public T Value { get; }

        public string Description => DescriptionWithHelpText.Description;

        public DescriptionWithHelpText DescriptionWithHelpText { get; }

        public override bool Equals(object obj) => obj is ImmutableValueDescription<T> typedObject && Equals(Value, typedObject.Value) && Description == typedObject.Description;
        /// <summary>
        /// A null Value hashes to 0; otherwise it uses the tuple hash of Value and Description,
        /// which are the two fields Equals compares.
        /// </summary>
        public override int GetHashCode() => Value == null ? 0 : (Value, Description).GetHashCode();
    }

    public static class ValueDescription
    {
        public static ValueDescription<T> Create<T>(T value, string description, string helpText = null)
        {
            return new ValueDescription<T>(value, description, helpText);
        }

        public static ImmutableValueDescription<T> CreateImmutable<T>(T value, string description, string helpText = null)
        {
            return new ImmutableValueDescription<T>(value, description, helpText);
        }
    }

    public class ValueDescription<TValue, TData> : ValueDescription<TValue>
    {
        private TData m_data;

        /// <summary>
        /// This overload gives an empty help text.
        /// </summary>
        public ValueDescription(TValue value, TData data, string description)
            : this(value, data, description, string.Empty)
        {
        }

        public ValueDescription(TValue value, TData data, string description, string helpText)
            : base(value, description, helpText)
        {
            m_data = data;
        }

        public TData Data
        {
            get { return m_data; }
            // Changes go through the base class's UpdateProperty under the name Data.
            set { UpdateProperty(ref m_data, value, nameof(Data)); }
        }
    }

    public class ValueDescription<T> : PropertyChangedBase
    {
        private DescriptionWithHelpText m_descriptionWithHelpText;

        public ValueDescription(T value, string description = null, string helpText = null)
        {
            Value = value;
            m_descriptionWithHelpText = new DescriptionWithHelpText(description ?? string.Empty, helpText ?? string.Empty);
        }

        public T Value { get; }

        public string Description
        {
            get => m_descriptionWithHelpText.Description;
            set
            {
                // Builds a new pair that keeps the current help text, and assigns it through the
                // property so that both change notifications are raised.
                if (m_descriptionWithHelpText.Description != value)
                    DescriptionWithHelpText = new DescriptionWithHelpText(value, m_descriptionWithHelpText.HelpText);
            }
        }

        public DescriptionWithHelpText DescriptionWithHelpText
        {
            get => m_descriptionWithHelpText;
            set
            {
                // A null pair is rejected before comparing, so m_descriptionWithHelpText is never
                // null after construction.
                ArgumentNullExceptionEx.ThrowIfNull(value, "value");

                // This uses the value-based operator, so assigning a new pair with the same
                // strings raises no notifications.
                if (value != m_descriptionWithHelpText)
                {
                    m_descriptionWithHelpText = value;
                    OnPropertyChanged(nameof(DescriptionWithHelpText));
                    OnPropertyChanged(nameof(Description));
                }
            }
        }

        /// <summary>
        /// Two instances with equal values but different descriptions are equal, consistent with
        /// GetHashCode using Value only.
        /// </summary>
        public override bool Equals(object obj) => obj is ValueDescription<T> typedObject && Equals(Value, typedObject.Value);

        public override int GetHashCode() => Value == null ? 0 : Value.GetHashCode();
    }
}
