/*
 * Pairs a fixed value with a description and a help text; a null text is stored as an empty
 * string.
 */
using ZallaRen.Common;

namespace ZallaRen.AnalyticsProperties
{
    public class ImmutableValueDescription<T> : PropertyChangedBase
    {
        public ImmutableValueDescription(T value, string? description = null, string? helpText = null)
        {
            Value = value;
            DescriptionWithHelpText = new DescriptionWithHelpText(description ?? string.Empty, helpText ?? string.Empty);
        }

        public T Value { get; }

        public string Description => DescriptionWithHelpText.Description;

        public DescriptionWithHelpText DescriptionWithHelpText { get; }

        /// <summary>
        /// Equality uses only Value and Description, so two instances that differ only in help text
        /// are equal, and a null description equals an empty one.
        /// </summary>
        public override bool Equals(object? obj)
        {
            return obj is ImmutableValueDescription<T> other &&
                   Equals(Value, other.Value) &&
                   Description == other.Description;
        }

        public override int GetHashCode()
        {
            // Every null Value hashes to 0, which agrees with Equals because two instances are
            // equal only when both Values are null.
            return Value == null ? 0 : (Value, Description).GetHashCode();
        }
    }
}
