using ZallaRen.Common.Extensions;
using ZallaRen.Utilities.ValueDescription;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

namespace ZallaRen.AnalyticsProperties;

/// <summary>
/// Defines static extension and creation methods for <see cref="ValueDescription{T}"/> and
/// <see cref="ValueDescription{T,JsonElement}"/>.
/// </summary>
[SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1402:File may only contain a single class",
    Justification = "Base classes and helper in file")]
public static class ValueDescription
{
    /// <summary>
    /// Creates a new instance of <see cref="ValueDescription{T}"/>.
    /// </summary>
    /// <param name="value">The strongly typed value</param>
    /// <param name="description">The description</param>
    /// <param name="helpText">The help text</param>
    /// <typeparam name="T">The targeted CLR type value type</typeparam>
    /// <returns>A new instance of the <see cref="ValueDescription{T}"/> type.</returns>
    public static ValueDescription<T> Create<T>(T value, string description, string? helpText = null)
    {
        // Null text is allowed; the constructor stores it as an empty string.
        return new ValueDescription<T>(value, description, helpText);
    }

    /// <summary>
    /// Creates a new instance of <see cref="ImmutableValueDescription{T}"/>
    /// </summary>
    /// <param name="value">The strongly typed value</param>
    /// <param name="description">The description</param>
    /// <param name="helpText">The help text</param>
    /// <typeparam name="T">The targeted CLR type value type</typeparam>
    /// <returns>A new instance of the <see cref="ImmutableValueDescription{T}"/> type</returns>
    public static ImmutableValueDescription<T> CreateImmutable<T>(T value, string description, string? helpText = null)
    {
        return new ImmutableValueDescription<T>(value, description, helpText);
    }
}

/// <summary>
/// Describes a value (typically corresponding to a JSON element) using an description, a data value, and an
/// optional, additional descriptive text.
/// </summary>
/// <typeparam name="TValue">The native type of the value</typeparam>
public class ValueDescription<TValue, TData> : ValueDescription<TValue>
{
    /// <summary>
    /// Initializes a new instance of the <see cref="ValueDescription{TValue, TData}"/> class.
    /// </summary>
    /// <param name="value">The value strongly typed to the CLR type</param>
    /// <param name="data">The data element</param>
    /// <param name="description">The description text</param>
    public ValueDescription(TValue value, TData data, string? description)
        : this(value, data, description, string.Empty)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ValueDescription{TValue, TData}"/> class.
    /// </summary>
    /// <param name="value">The value strongly typed to the CLR type</param>
    /// <param name="data">The data element</param>
    /// <param name="description">The description text</param>
    /// <param name="helpText">A separate description text that may present additional information about the transaction object.</param>
    public ValueDescription(TValue value, TData data, string? description, string? helpText)
        : base(value, description, helpText)
        => m_data = data;

    /// <summary>
    /// Gets or sets the data instance.
    /// </summary>
    public TData Data
    {
        get
        {
            return m_data;
        }

        set
        {
            // Data raises a change notification only when the new value differs under the default
            // equality comparer.
            UpdateProperty(ref m_data, value);
        }
    }

    /// <summary>
    /// Private field for the data element
    /// </summary>
    private TData m_data;
}

/// <summary>
/// Describes a value using an description, a data value, and an optional, additional descriptive text.
/// </summary>
/// <typeparam name="T">The CLR type for the value being described</typeparam>
public class ValueDescription<T> : PropertyChangedBase
{
    /// <summary>
    /// Creates a new instance of a <see cref="ValueDescription{T}"/>
    /// </summary>
    /// <param name="value">The value that is being described</param>
    /// <param name="description">The description</param>
    /// <param name="helpText">Supplies an optional, additional descriptive text.</param>
    public ValueDescription(T value, string? description = null, string? helpText = null)
    {
        Value = value;
        // Nulls are normalized to empty strings, so Description never returns null.
        m_descriptionWithHelpText = new DescriptionWithHelpText(description ?? string.Empty, helpText ?? string.Empty);
    }

    /// <summary>
    /// Gets the strongly CLR type version of the descripted value
    /// </summary>
    public T Value { get; }

    /// <summary>
    /// Gets the description for this value description
    /// </summary>
    public string Description
    {
        get
        {
            return m_descriptionWithHelpText.Description;
        }

        set
        {
            // Changing Description replaces the whole pair while keeping the help text; both
            // property names are then raised by the setter below.
            if (m_descriptionWithHelpText.Description != value)
            {
                DescriptionWithHelpText = new DescriptionWithHelpText(value, m_descriptionWithHelpText.HelpText);
            }
        }
    }

    /// <summary>
    /// Gets or sets the descriptions and any additional help text
    /// </summary>
    public DescriptionWithHelpText DescriptionWithHelpText
    {
        get => m_descriptionWithHelpText;
        set
        {
            ArgumentNullExceptionEx.ThrowIfNull(value);

            // The != operator is used here, so a new instance holding equal text still counts as a
            // change unless that type defines value equality.
            if (value != m_descriptionWithHelpText)
            {
                m_descriptionWithHelpText = value;
                OnPropertyChanged(nameof(DescriptionWithHelpText));
                OnPropertyChanged(nameof(Description));
            }
        }
    }

    /// <summary>
    /// Equality rests only on Value; description and help text are ignored, and derived instances
    /// with equal values compare equal.
    /// </summary>
    public override bool Equals(object obj)
    {
        var other = obj as ValueDescription<T>;
        return other is not null && Equals(Value, other.Value);
    }

    public override int GetHashCode()
    {
        // A null value hashes to 0, which keeps the hash consistent with Equals for null values.
        return Value?.GetHashCode() ?? 0;
    }

    /// <summary>
    /// Field of the descriptions against the value
    /// </summary>
    private DescriptionWithHelpText m_descriptionWithHelpText;
}
