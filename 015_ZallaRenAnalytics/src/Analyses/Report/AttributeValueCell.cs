/*
 * Builds a report cell that shows one meta attribute value, either of the given series or of an
 * entity reached through a relative reference. The constructor parses the reference text, looks up
 * the attribute definition, and then either initialises at once from the series' meta attributes
 * or stores the reference as pending. A caller gathers pending references through
 * AddRelativeReferencesRequests, downloads them and passes the results to
 * ResolveRelativeReferencesRequests, which records the resolved entity and runs the same
 * initialisation on its meta attributes. InitFromMetaAttributes fills the cell type, value, text
 * and typed value fields that the read-only properties expose. Entity-valued attributes take part
 * in a second gather-and-resolve round that repoints the cell's entity identifier at the
 * downloaded entity.
 */
using ZallaRen.AnalyticsProperties.Analyses.Report;
using ZallaRen.Communication;
using ZallaRen.Communication.Entity;
using ZallaRen.Common.Entities; 
using ZallaRen.Common.Extensions;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Common;
using ZallaRen.Utilities.Async;

namespace ZallaRen.Analytics.Analyses.Report
{
    /// <summary>
    /// A cell in a report that represents a meta attribute of an entity.
    /// Use the attribute reference to specify which attribute should be displayed. This consists of
    /// the id of the attribute and optionally of a reference to another entity: [entityReference.]attributeReference [, valueFormat].
    /// If no entity reference was supplied, that attribute is shown of the entity, otherwise
    /// of the one that it references (i.e. a relative reference). The entity reference is either the metaattribute-id
    /// of a reference attribute (e.g. xls-BBG-Frequency) or the name of a related item (e.g. the name of a DB query).
    /// The display value format is only used to format DateTimes, any other value is ignored.
    /// </summary>
    internal sealed class AttributeValueCell : Cell, IGatherRelativeReferencesToResolve, IGatherEntitiesToResolve
    {
        /// <summary>
        /// Holds the trimmed text after the first comma and stays null when there is none; any
        /// further comma-separated parts are ignored.
        /// </summary>
        private readonly string m_format;
        private readonly DictionaryAttributeDefinition m_attributeDefinition;
        private readonly ITitleGenerator m_titleGenerator;
        /// <summary>
        /// Set to the series on the direct path, null while a relative reference is pending, and
        /// may later be replaced by the entity that an entity-valued attribute names.
        /// </summary>
        private IEntityIdentifier m_entity;
        private string? m_text;
        private object? m_typedValue;
        /// <summary>
        /// Holds the single value or, for several values, the last one after sorting; m_typedValue
        /// is what Value returns and can differ from it.
        /// </summary>
        private object? m_value;
        private ReportCellType m_cellType;
        /// <summary>
        /// Pending relative reference: the item identifier plus the series' meta attributes wrapped
        /// as a parameter dictionary; this exact tuple is the lookup key when the reference is
        /// resolved.
        /// </summary>
        private (ItemIdentifier, IDictionary<string, string?>)? m_relativeReference;

        /// <summary>Creates a new instance of the <see cref="AttributeValueCell"/> class.</summary>
        public AttributeValueCell(string attributeReference, Series series, IDictionaryAttributeCollectionSource attributeCollectionSource, ITitleGenerator titleGenerator, ReportCellStyle cellStyle, ReportCellAlignment alignment = ReportCellAlignment.Left)
        {
            ArgumentNullExceptionEx.ThrowIfNull(attributeReference, nameof(attributeReference));

            m_titleGenerator = titleGenerator;
            CellStyle = cellStyle;
            CellAlignment = alignment;

            string[] parts = attributeReference.Split(Common.StringConstants.CommaSeparator);
            if (parts.Length == 0)
                throw new ArgumentException("The argument must not be empty", nameof(attributeReference));
            if (parts.Length > 1)
                m_format = parts[1].Trim();

            // Element 0 is used as the attribute id and element 1, when present, as the entity
            // reference.
            string[] metaAttributeParts = parts[0].SplitReverse(Common.StringConstants.PeriodSeparator, 2);
            // An unknown attribute id fails construction instead of yielding an empty cell.
            if (!attributeCollectionSource.AttributeCollection.TryGetValue(metaAttributeParts[0], out var attributeDefinition))
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, "The attribute '{0}' used in report was not found.", metaAttributeParts[0]));
            m_attributeDefinition = attributeDefinition;

            // With a relative reference the cell stays uninitialised until
            // ResolveRelativeReferencesRequests runs. Until then its cell type is the enum
            // default, and m_entity stays null until the reference is resolved.
            if (metaAttributeParts.Length > 1)
            {
                m_relativeReference = ((ItemIdentifier)metaAttributeParts[1], new MetaAttributeWrapperDictionary(series.MetaAttributes));
            }
            else
            {
                m_entity = series;
                // Blocks the constructor until the asynchronous initialisation finishes; any
                // failure surfaces wrapped in an AggregateException.
                InitFromMetaAttributes(series.MetaAttributes).Wait();
            }
        }

        private async Task InitFromMetaAttributes(MetaAttributeCollection metaAttributes)
        {
            if (m_attributeDefinition is null)
                return;

            if (m_attributeDefinition.Id == "FullDescription")
            {
                // We'll just intercept this one, its a virtual attribute as Belnetor doesn't have it.
                m_cellType = ReportCellType.Text;
                // m_entity is set on the direct-attribute path or when a relative reference is
                // resolved. Without it the fallback text is used here.
                if (m_entity?.EntityType is { } entityType)
                    m_text = await m_titleGenerator.GetTitleForEntity(entityType, metaAttributes, null, CancellationToken.None).ConfigureAwait(false);
                else
                    m_text = "Unkown entity type";
                m_typedValue = m_text;
                return;
            }
            // With no values the text stays null, so Content and ToolTip show an empty string and
            // IsBasedOnEntityData is false.
            if (!metaAttributes.TryGetValues(m_attributeDefinition.Id, out var values) || values.Count == 0)
            {
                m_cellType = ReportCellType.Empty;
            }
            else
            {
                IReadOnlyList<object?>? sortedValues = null;
                if (values.Count == 1)
                    m_value = values[0];
                else
                {
                    // Several values are ordered by the definition; the last one in that order
                    // becomes m_value, while the text later lists all of them, so [3, 1, 2] sorted
                    // to [1, 2, 3] gives value 3 and text for 1, 2 and 3.
                    sortedValues = await m_attributeDefinition.SortValues(values, CancellationToken.None).ConfigureAwait(false);
                    m_value = sortedValues[sortedValues.Count - 1];
                }

                // The cell type follows the definition's declared type code, not the runtime type
                // of the value.
                switch (m_attributeDefinition.TypeCode)
                {
                    case TypeCode.Empty:
                    case TypeCode.DBNull:
                        m_cellType = ReportCellType.Empty;
                        break;
                    case TypeCode.Boolean:
                        m_cellType = ReportCellType.Boolean;
                        break;
                    case TypeCode.SByte:
                    case TypeCode.Byte:
                    case TypeCode.Int16:
                    case TypeCode.UInt16:
                    case TypeCode.Int32:
                    case TypeCode.UInt32:
                    case TypeCode.Int64:
                    case TypeCode.UInt64:
                    case TypeCode.Single:
                    case TypeCode.Double:
                    case TypeCode.Decimal:
                        m_cellType = ReportCellType.Number;
                        break;
                    case TypeCode.DateTime:
                        m_cellType = ReportCellType.PointInTime;
                        // Text is produced here only when the value really is a DateTime;
                        // otherwise the generic presentation text below is used.
                        if (m_value is DateTime time)
                        {
                            if (string.IsNullOrEmpty(m_format))
                            {
                                // Without a format the frequency comes from OriginalFrequency,
                                // else ReleaseFrequency; if neither exists m_text stays null and
                                // the presentation text is used instead.
                                if (metaAttributes.TryGetFirstValue<string>("OriginalFrequency", out var frequency)
                                    || metaAttributes.TryGetFirstValue<string>("ReleaseFrequency", out frequency))
                                {
                                    m_text = SeriesCalendarFormatter.FormatPointInTime(CultureInfo.CurrentCulture, null, WellKnownAttributeNames.ParseFrequency(frequency), time);
                                }
                            }
                            else
                            {
                                // With a format the time is first converted to local time, then
                                // formatted with the current culture.
                                DateTime localTime = time.ToLocalTime();
                                m_text = localTime.ToString(m_format, CultureInfo.CurrentCulture);
                            }
                        }
                        break;
                    default:
                        // Every other type code is shown as text unless the definition marks it as
                        // a link kind.
                        switch (m_attributeDefinition.LinkType)
                        {
                            case LinkType.Url:
                                m_cellType = ReportCellType.Url;
                                break;
                            case LinkType.Email:
                                m_cellType = ReportCellType.Email;
                                break;
                            case LinkType.ServerDocPath:
                                m_cellType = ReportCellType.ServerDocPath;
                                break;
                            default:
                                m_cellType = ReportCellType.Text;
                                break;
                        }
                        break;
                }

                // Null here means no earlier branch produced text: one value gives its single
                // presentation text, several give all sorted values' texts joined with ", ".
                if (m_text is null)
                {
                    if (sortedValues is null)
                    {
                        m_text = await m_attributeDefinition.GetValuePresentationText(m_value, CancellationToken.None).ConfigureAwait(false);
                    }
                    else
                    {
                        var textByValue = await TaskUtilities.WhenAll(sortedValues.Select(v => m_attributeDefinition.GetValuePresentationText(v, CancellationToken.None))).ConfigureAwait(false);
                        m_text = string.Join(", ", textByValue);
                    }
                }

                // For string attributes backed by a value list the typed value is the shown text
                // rather than the raw value.
                if (m_attributeDefinition.TypeCode == TypeCode.String && m_attributeDefinition.UsesValueList)
                    m_typedValue = m_text; // value list items do not carry a proper type, its a string, so use that as typed value explicitly
                // For every other case the raw value becomes the typed value, unless it was
                // already set.
                if (m_typedValue is null)
                    m_typedValue = m_value;
            }
        }

        /// <inheritdoc/>
        public override object Content
        {
            get
            {
                if (m_attributeDefinition is { })
                {
                    try
                    {
                        // Only link cell types produce a hyperlink object; every other type falls
                        // through to the plain text.
                        switch (m_cellType)
                        {
                            case ReportCellType.Url:
                                return new SeriesReportGenerator.HyperlinkInformation(m_attributeDefinition.Description, new Uri(m_text!), m_text!);
                            case ReportCellType.Email:
                                return new SeriesReportGenerator.HyperlinkInformation(m_attributeDefinition.Description, new Uri("mailto:" + m_text), m_text!);
                            case ReportCellType.ServerDocPath:
                                // Server document paths get a scheme prefix and always show the
                                // fixed label "Document".
                                return new SeriesReportGenerator.HyperlinkInformation(m_attributeDefinition.Description, new Uri("quanovel:" + m_text), "Document");
                        }
                    }
                    catch (UriFormatException)
                    {
                        // A value that cannot form a URI is shown as a message string instead of
                        // letting the exception escape the getter.
                        return "Invalid URL: " + m_text;
                    }
                }
                return m_text ?? string.Empty;
            }
        }

        /// <inheritdoc/>
        public override IEntityIdentifier EntityIdentifier => m_entity;

        /// <inheritdoc/>
        public override ReportCellType CellType => m_cellType;

        /// <inheritdoc/>
        public override ReportCellAlignment CellAlignment { get; }

        /// <inheritdoc/>
        public override string ToolTip => m_text ?? string.Empty;

        /// <inheritdoc/>
        public override object Value => m_typedValue ?? string.Empty;

        /// <inheritdoc/>
        public override ReportCellStyle CellStyle { get; }

        /// <inheritdoc/>
        public override bool IsBasedOnEntityData => m_cellType != ReportCellType.Empty;

        void IGatherRelativeReferencesToResolve.AddRelativeReferencesRequests(ICollection<(ItemIdentifier, IDictionary<string, string?>)> references)
        {
            // Only a cell with a pending reference adds a request; once resolved the field is
            // null, so repeated calls add nothing.
            if (m_relativeReference is { } relativeReference)
                references.Add(relativeReference);
        }

        async Task IGatherRelativeReferencesToResolve.ResolveRelativeReferencesRequests(IDictionary<(ItemIdentifier Identifier, IDictionary<string, string?>? Parameters), DownloadResult<IEntity>> references)
        {
            // Must run after the requests from AddRelativeReferencesRequests have been downloaded;
            // a cell without a pending reference does nothing.
            if (m_relativeReference is null) return;

            MetaAttributeCollection metaAttributes;
            try
            {
                // The lookup relies on the tuple added earlier being a key of the downloaded
                // results.
                var resolvedEntity = references[m_relativeReference.Value].Result("Failed to resolve relative reference.");
                m_entity = new EntityIdentifier(resolvedEntity.PrimaryName, resolvedEntity.EntityType);
                metaAttributes = resolvedEntity.MetaAttributes;
            }
            finally
            {
                // Clearing in finally means a failed lookup is not retried by a second call; the
                // cell then keeps its default type and a null entity.
                m_relativeReference = null;
            }

            // Initialisation runs on the referenced entity's meta attributes, so the shown value
            // belongs to that entity and not to the series.
            await InitFromMetaAttributes(metaAttributes).ConfigureAwait(false);
        }

        void IGatherEntitiesToResolve.AddEntityRequests(ICollection<string> entities)
        {
            // m_value is set only by initialisation, so for a relative reference this requests
            // nothing until the reference has been resolved.
            if (m_attributeDefinition is { } && m_attributeDefinition.IsEntity && m_value != null)
                entities.Add(m_value.ToString());
        }

        void IGatherEntitiesToResolve.ResolveEntityRequests(IDictionary<string, DownloadResult<IEntity>> entities)
        {
            if (m_attributeDefinition is { } && m_attributeDefinition.IsEntity && m_value != null)
            {
                // Expects the key added in AddEntityRequests; a result without data leaves the
                // current entity identifier unchanged.
                var result = entities[m_value.ToString()];
                if (result.Data is { })
                    m_entity = new EntityIdentifier(result.Data.PrimaryName, result.Data.EntityType);
            }
        }
    }
}
