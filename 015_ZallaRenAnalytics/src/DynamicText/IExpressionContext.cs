/*
 * Context in which dynamic text expressions are evaluated, forming a tree through child contexts.
 * It collects document data, used values per formatting group, default texts and disabled
 * properties. A context can override its parent's series list, custom values, display calendar,
 * index or legend text. Prepare readies it with formatted values keyed first by string and then by
 * observation value.
 */
using System.Collections.Generic;
using ZallaRen.AnalyticsProperties;
using ZallaRen.Common.Entities;

namespace ZallaRen.Analytics.DynamicText
{
    public interface IExpressionContext : IExpressionContextData
    {
        IExpressionContext CreateChildContext();
        IReadOnlyCollection<IExpressionContext> ChildContexts { get; }
        IReadOnlyDictionary<string, AnalyticsProperties.Analyses.DocumentVariable> Variables { get; }
        void Prepare(IDictionary<string, IDictionary<ObservationValue, string>> formattedValues);
        /// <summary>
        /// Lets callers check whether Prepare has already run on this context.
        /// </summary>
        bool PrepareDone { get; }
        void SetDocumentData(DocumentPropertyMetadata metadata, object value);
        void UpdateDocumentData(string name, object value);
        void ReferenceDocumentData(string name);
        void AddUsedValue(string formattingGroup, ObservationValue value);
        void SetDefaultText(string name, string value);
        void OverrideParent(IReadOnlyList<(string seriesName, string defaultFormattingGroup)> seriesAndDefaultFormattingGroup);
        void OverrideParent(ICustomValueProvider customValues);
        void OverrideParent(SeriesCalendar displayRangeCalendar);
        void OverrideParent(PointInTime index, bool indexIsEndOfInterval);
        void OverrideParentLegendText(IReadOnlyCollection<string> legendText);
        void AddDisabledProperty(string propertyName, string reason);
    }
}
