#pragma warning disable IDE0130 // Namespace does not match folder structure

using ZallaRen.Utilities.ValueDescription;

namespace ZallaRen.AnalyticsProperties {

    /// <summary>
    /// Pair of value and description. Can be used in any list with display and data binding.
    /// 
    /// Use the AnalysisProperty.ValuesDescription or 
    /// DocumentProperty.ValuesDescription method to initialize this class outside of the class constructor.
    /// </summary>
    public class ImmutableValueDescription<T>: PropertyChangedBase {

        /// <summary>
        /// Creates an instance.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="description">The description.</param>
        /// <param name="helpText">The help text of descriptions etc.</param>
        public ImmutableValueDescription(T value, string? description = null, string? helpText = null) {
            Value = value;
            // A null description or help text becomes an empty string, so Description never
            // returns null.
            DescriptionWithHelpText = new DescriptionWithHelpText(description ?? string.Empty, helpText ?? string.Empty);
        }

        /// <summary>
        /// Gets the value.
        /// </summary>
        public T Value { get; }

        /// <summary>
        /// Gets the description.
        /// </summary>
        public string Description => DescriptionWithHelpText.Description;

        /// <summary>
        /// Gets full description for the value.
        /// </summary>
        public DescriptionWithHelpText DescriptionWithHelpText { get; }

        /// <inheritdoc/>
        public override bool Equals(object? obj) {
            // Equality uses only Value and Description. Help text is ignored, so items that differ
            // only in help text are equal.
            return 
                obj is ImmutableValueDescription<T> that 
                && object.Equals(Value, that.Value) 
                && Description == that.Description;
        }

        /// <inheritdoc/>
        public override int GetHashCode() {
            // A null value hashes to 0 whatever the description is. This stays consistent with
            // Equals because equal items have equal values.
            if (Value is null) {
                return 0;
            }
            return (Value, Description).GetHashCode();
        }
    }
}
