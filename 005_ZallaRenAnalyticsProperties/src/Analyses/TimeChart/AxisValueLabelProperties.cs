/*
 * Adds a graph style source to the axis value label settings inherited from
 * AxisValueLabelPropertiesBase, and reports a fixed horizontal orientation for IAxisLabelTemplate.
 * ApplyTo, variable resolution and store loading each pass to the base first and then deal with
 * StyleSource.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;

using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;

namespace ZallaRen.AnalyticsProperties.Analyses.TimeChart
{
    public class AxisValueLabelProperties : AxisValueLabelPropertiesBase, IAxisLabelTemplate
    {
        private GraphStyleSource m_styleSource;

        [ManuscriptProperty("Axis value label style source", IsStyle = true, Default = default(GraphStyleSource))]
        public GraphStyleSource StyleSource
        {
            get { return m_styleSource; }
            set { UpdateProperty(ref m_styleSource, value); }
        }

        /// <summary>
        /// The getter ignores all state and always returns Orientation.Horizontal.
        /// </summary>
        public Orientation HorizontalOrientation
        {
            get { return Orientation.Horizontal; }
        }

        /// <summary>
        /// Throws on a null target and lets the base copy its settings. StyleSource is copied only
        /// when target is also an AxisValueLabelProperties and the filter is null or accepts
        /// "StyleSource".
        /// </summary>
        public override void ApplyTo(StyleFontPropertiesBase target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
        {
            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            base.ApplyTo(target, recordFactory, filter);

            AxisValueLabelProperties axisValueLabelProperties = target as AxisValueLabelProperties;
            if (axisValueLabelProperties == null)
            {
                return;
            }

            if (filter == null || filter(this, nameof(StyleSource)))
            {
                axisValueLabelProperties.StyleSource = StyleSource;
            }
        }

        /// <summary>
        /// This type has no variable-source properties, so variable resolution only delegates to
        /// the base type's registered handler.
        /// </summary>
        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter) {
            ManuscriptUtilities.ApplyVariables(typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisValueLabelPropertiesBase), __store, __variables, __converter);
        }

        /// <summary>
        /// StyleSource comes from the store, cast or converted via __converter. Next come the
        /// IPropertyDefault default, where a null default keeps the current value, and then
        /// default(GraphStyleSource), matching the attribute Default.
        /// </summary>
        protected override void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory) {
            base.LoadRecordFromStoreGenerated(__store, __converter, __factory);
            var vStyleSource = __store.GetPropertyObject("StyleSource");
            if (vStyleSource != null)
                if (vStyleSource is GraphStyleSource)
                    StyleSource = (GraphStyleSource) vStyleSource;
                else StyleSource = __converter.ChangeType<GraphStyleSource>(vStyleSource);
            else if (this is IPropertyDefault pdStyleSource && pdStyleSource.HasDefaultValue("StyleSource")) {
                var dvStyleSource = pdStyleSource.GetDefaultValue("StyleSource");
                if (dvStyleSource is GraphStyleSource)
                    StyleSource = (GraphStyleSource) dvStyleSource;
                else if (dvStyleSource != null) StyleSource = __converter.ChangeType<GraphStyleSource>(dvStyleSource);
            }
            else StyleSource = default(GraphStyleSource);
            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }

        /// <summary>
        /// Registers the variable handler once for this type before first use.
        /// </summary>
        static AxisValueLabelProperties() {
            ManuscriptUtilities.RegisterApplyVariables<AxisValueLabelProperties>(ApplyVariablesGenerated);
        }
    }
}
