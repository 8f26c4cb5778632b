/*
 * Holds one series' settings: a stored input channel id, plus an error text, an error flag and a
 * series object marked as presentation values. ApplyTo copies all four onto another instance, and
 * each one can be skipped through an optional filter on the property name.
 * LoadRecordFromStoreGenerated restores only the input channel id from a property store. If the
 * store has no value, it falls back to a default from IPropertyDefault and then to an empty
 * string.
 */
using System;
using System.Collections.Generic;
using ZallaRen.AnalyticsProperties;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Entities;

namespace ZallaRen.AnalyticsProperties.Analyses.BarChart
{
public class UnusedSeriesProperties : ChannelPropertiesBase, ISeriesProperties, IGeneratedApplyProperties<UnusedSeriesProperties>, IGeneratedApplyProperties, IGeneratedLoadRecord
{
private string m_inputChannelId = string.Empty;

        /// <summary>
        /// Only this property carries ManuscriptProperty, and it is the only one
        /// LoadRecordFromStoreGenerated reads from the store.
        /// </summary>
        [ManuscriptProperty("Input channel id", Default = "")]
        public string InputChannelId
        {
            get { return m_inputChannelId; }
            set { UpdateProperty(ref m_inputChannelId, value, nameof(InputChannelId)); }
        }

        private string m_errorText;
        [PresentationProperty]
        public string ErrorText
        {
            get { return m_errorText; }
            set { UpdateProperty(ref m_errorText, value, nameof(ErrorText)); }
        }

        private bool m_hasInputError;
        [PresentationProperty]
        public bool HasInputError
        {
            get { return m_hasInputError; }
            set { UpdateProperty(ref m_hasInputError, value, nameof(HasInputError)); }
        }

        private Series m_series;
        [PresentationProperty]
        public Series Series
        {
            get { return m_series; }
            set { UpdateProperty(ref m_series, value, nameof(Series)); }
        }
static UnusedSeriesProperties()
{
ManuscriptUtilities.RegisterApplyVariables<UnusedSeriesProperties>(ApplyVariablesGenerated);
}
void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, Func<object, string, bool> filter)
{
ApplyTo((UnusedSeriesProperties)target, recordFactory, filter);
}
public virtual void ApplyTo(UnusedSeriesProperties target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
{
if (target == null)
{
throw new ArgumentNullException("target");
}
// Each property is copied only when the filter is null or returns true for this object and the
// property name.
if (filter == null || filter(this, "InputChannelId"))
{
target.InputChannelId = InputChannelId;
}
if (filter == null || filter(this, "Series"))
{
target.Series = Series;
}
if (filter == null || filter(this, "HasInputError"))
{
target.HasInputError = HasInputError;
}
if (filter == null || filter(this, "ErrorText"))
{
target.ErrorText = ErrorText;
}
}
private static void ApplyVariablesGenerated(ManuscriptPropertiesBase @__store, IReadOnlyDictionary<string, DocumentVariable> @__variables, IConverter @__converter)
{
}
void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase @__store, IConverter @__converter, IRecordFactory @__factory)
{
LoadRecordFromStoreGenerated(@__store, @__converter, @__factory);
}
protected virtual void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase @__store, IConverter @__converter, IRecordFactory @__factory)
{
// A stored value that is already a string is used directly; any other non-null value goes through
// the converter.
var @__value = @__store.GetPropertyObject("InputChannelId");
if (@__value != null)
{
var @__valueCast = @__value as string;
if (@__valueCast != null)
{
InputChannelId = @__valueCast;
}
else
{
InputChannelId = @__converter.ChangeType<string>(@__value);
}
}
else
{
// IPropertyDefault is checked only when the store has no value. A default that is null sets the id
// to null, and an object with no default gets "".
var @__managedDefault = this as IPropertyDefault;
if (@__managedDefault != null && @__managedDefault.HasDefaultValue("InputChannelId"))
{
var @__defaultValue = @__managedDefault.GetDefaultValue("InputChannelId");
if ((@__defaultValue as string) != null)
{
InputChannelId = @__defaultValue as string;
}
else if (@__defaultValue != null)
{
InputChannelId = @__converter.ChangeType<string>(@__defaultValue);
}
else
{
InputChannelId = null;
}
}
else
{
InputChannelId = "";
}
}
// The state is notified only after the input channel id has been set.
if (this is IManuscriptPropertiesState @__state)
{
@__state.DoneSettingPropertiesFromSet();
}
}
}
}
