using System;
using System.Globalization;
using System.Threading;
using ZallaRen.Common.Entities;

namespace ZallaRen.Analytics.Analyses
{
    /// <summary>
    /// Initializes a new instance of channel calculation result.
    /// </summary>
    /// <remarks>
    /// The instance of this class is typically used as input <see cref="ChannelCalculationTask{TCommonProperties, TChannelProperties}"/> created
    /// to produce an output result during the announce or calculate phase of a calculation.
    /// </remarks>
    public sealed class ChannelCalculationResult
    {
        private static long CalculationTagCounter;

        private string m_errorMessage;
        private Series m_series;
        private CalculationResult m_owner;

        /// <summary>
        /// Initializes a new instance of the <see cref="ChannelCalculationResult"/> class.
        /// </summary>
        /// <param name="channelId">The channelId.</param>
        /// <param name="settingsId">The settings id.</param>
        /// <param name="description">The description of the channel.</param>
        /// <param name="metaAttributes">The meta data associated with the channel.</param>
        /// <param name="isOrdinal">If true, this is an ordinal channel.</param>
        /// <param name="listId">The listId of this channel.</param>
        /// <exception cref="System.ArgumentNullException">Argument cannot be null - channelId
        /// or
        /// Argument cannot be null - description</exception>
        /// <exception cref="ArgumentException">The meta data used in a calculation result must be immutable. - metaAttributes</exception>
        public ChannelCalculationResult(string channelId, string settingsId, string description, MetaAttributeCollection metaAttributes, bool isOrdinal, string listId = null)
        {
            Id = channelId ?? throw new ArgumentNullException(nameof(channelId));
            // A null collection is allowed. Only a non-null collection that is still mutable is
            // rejected, so the metadata cannot change under a finished result.
            if (metaAttributes != null && !metaAttributes.IsImmutable)
            {
                throw new ArgumentException("The meta data used in a calculation result must be immutable.", nameof(metaAttributes));
            }

            // The ErrorMessage constructor passes an empty string here instead of null, so it gets
            // past this check.
            SettingsId = settingsId ?? throw new ArgumentNullException(nameof(settingsId));
            Description = description ?? throw new ArgumentNullException(nameof(description));
            // Each copy and each new instance gets a fresh tag, so a copy is never treated as the
            // same calculation run as its source.
            CalculationTag = GetNewCalculationTag();
            MetaAttributes = metaAttributes;
            IsOrdinal = isOrdinal;
            ListId = listId;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ChannelCalculationResult"/> class from the specified other.
        /// </summary>
        /// <param name="other">The other.</param>
        public ChannelCalculationResult(ChannelCalculationResult other)
            : this(other.Id, other.SettingsId, other.Description, other.MetaAttributes, other.IsOrdinal, other.ListId)
        {
            // These go through the guarded setters. The new instance has no owner yet, so they
            // cannot throw for read-only. Series can still throw when the source series does not
            // carry the same collection instance as MetaAttributes.
            Series = other.Series;
            ErrorMessage = other.ErrorMessage;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ChannelCalculationResult"/> class.
        /// </summary>
        /// <param name="channelId">The channelId.</param>
        /// <param name="description">The description of the channel.</param>
        /// <param name="errorMessage">The error message.</param>
        /// <param name="isOrdinal">If true, this is an ordinal channel.</param>
        /// <param name="listId">The listId of this channel.</param>
        /// <remarks>
        /// Do not use. This constructor was added to support calculations written in C#
        /// as a result of Fabric calculations using computation results parsing. If we end up
        /// using it going forwards, it will be changed.
        /// </remarks>
        public ChannelCalculationResult(string channelId, string description, string errorMessage, bool isOrdinal, string listId = null)
            : this(channelId, string.Empty, description, null, isOrdinal, listId)
        {
            ErrorMessage = errorMessage;
        }

        /// <summary>
        /// Copies the property values of the specified calculation result but sets it's ListId to null.
        /// Note that Series and ErrorMessage are also copied.
        /// </summary>
        /// <param name="other">The other object to copy.</param>
        /// <returns>The new copy.</returns>
        public static ChannelCalculationResult CopyWithoutListId(ChannelCalculationResult other)
        {
            // The initializer runs after the copy constructor, so the ListId copied from the
            // source is overwritten with null.
            return new ChannelCalculationResult(other)
            {
                ListId = null
            };
        }

        /// <summary>
        /// Gets the id of the settings used to generate this output series (and the one from which this is an output).
        /// </summary>
        /// <value>The settings id.</value>
        public string SettingsId { get; }

        /// <summary>
        /// Gets the identifier.
        /// </summary>
        /// <value>The identifier.</value>
        public string Id { get; }

        /// <summary>
        /// Gets the description.
        /// </summary>
        /// <value>The description.</value>
        public string Description { get; }

        /// <summary>
        /// Gets the meta data.
        /// </summary>
        /// <value>The meta data.</value>
        public MetaAttributeCollection MetaAttributes { get; }

        /// <summary>
        /// Gets a value indicating whether this instance is ordinal.
        /// </summary>
        /// <value><c>true</c> if this instance is ordinal; otherwise, <c>false</c>.</value>
        public bool IsOrdinal { get; }

        /// <summary>
        /// Gets or sets the list identifier.
        /// </summary>
        /// <value>The list identifier.</value>
        public string ListId { get; set; }

        /// <summary>
        /// Gets or sets the series.
        /// </summary>
        /// <value>The output series.</value>
        public Series Series
        {
            get => m_series;
            set
            {
                // This guard applies only once an owner is attached and that owner is read only.
                // Before an owner is set, the series can be changed freely.
                if (IsReadOnly)
                {
                    throw new InvalidOperationException("The series can only be set during the owning analysis announce or calculate. ");
                }

                m_series = value;
                // The series is stored before this check runs. When it throws, the new series
                // stays assigned even though the call failed. The check compares references, so
                // the series must carry this very collection instance, not an equal copy.
                if (m_series != null && m_series.MetaAttributes != MetaAttributes)
                {
                    throw new InvalidOperationException("The meta data attributes must be the same as the ones produced during announce");
                }
            }
        }

        /// <summary>
        /// Gets or sets the error message of the calculation.
        /// </summary>
        /// <value>
        /// The error message or <c>null</c> if there was no error.
        /// </value>
        public string ErrorMessage
        {
            get => m_errorMessage;

            set
            {
                if (IsReadOnly)
                {
                    throw new InvalidOperationException("The error message can only be set during the owning analysis announce or calculate. ");
                }

                m_errorMessage = value;
            }
        }

        /// <summary>
        /// Gets the calculation tag. The calculation tag allows identification of the calculation run in order to
        /// allow caching of the outputs. Cached outputs are checked against the calculation tag of the current calculation
        /// to determine if the cache must be invalidated and recalculated.
        /// </summary>
        public long CalculationTag { get; }

        /// <summary>
        /// Gets or sets the owner which is typically a calculation result object.
        /// </summary>
        public CalculationResult Owner
        {
            get => m_owner;
            set
            {
                // Once a non-null owner is assigned it cannot be replaced. Assigning null while no
                // owner is set is allowed and leaves the owner unset.
                if (m_owner != null)
                {
                    throw new InvalidOperationException("Owner can only be set once.");
                }

                m_owner = value;
            }
        }

        /// <summary>
        /// Indicates if <see cref="Series"/> and <see cref="ErrorMessage"/> is read only. This property
        /// depends upon if the owner is set and has been made read only.
        /// </summary>
        public bool IsReadOnly => m_owner != null && m_owner.IsReadOnly;

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>A string that represents the current object.</returns>
        public override string ToString()
        {
            // Null Series and ErrorMessage print as empty text. The invariant culture keeps the
            // output the same on every machine.
            return string.Format(CultureInfo.InvariantCulture, "{0}, {1}, Series: {2}, Error: {3}", Id, Description, Series?.Name ?? string.Empty, ErrorMessage ?? string.Empty);
        }

        /// <summary>
        /// Tags come from one process-wide counter, so every instance gets a distinct value, rising
        /// in creation order. The value -1 is never handed out; if the increment lands on it after
        /// a wrap, the method calls itself to take the next value.
        /// </summary>
        private static long GetNewCalculationTag()
        {
            // The increment is atomic, so instances created on several threads at once still get
            // distinct tags.
            long newTag = Interlocked.Increment(ref CalculationTagCounter);

            // The counter only reaches -1 after it wraps past long.MaxValue.
            if (newTag == -1L)
            {
                return GetNewCalculationTag();
            }

            return newTag;
        }
    }
}
