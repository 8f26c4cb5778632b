/*
 * Holds an axis's local settings and resolves each Actual value either from them or from an
 * attached axis template, following that setting's UseCustom flag. Attaching a template wires its
 * grid-line and font templates into the child views and subscribes to its change events, which
 * become Actual notices. Local value and flag changes become Actual notices in OnPropertyChanged.
 * While no template is attached, every Actual getter returns the local value.
 */
using ZallaRen.WpfClient.Analyses.BarChart;
using ZallaRen.WpfClient.Utilities;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Media;

namespace ZallaRen.WpfClient.BarChart
{
    /// <summary>
    /// View properties for custom axes such as those found in charts
    /// </summary>
    public class CustomAxisTemplateViewProperties : CustomAxisTemplateProperties
    {
        #region Construction and destruction

        /// <summary>
        /// Class constructor
        /// </summary>
        /// <param name="barChartView">ViewProperties instance to which this axis belongs</param>
        public CustomAxisTemplateViewProperties(BarChartViewProperties barChartView)
            : base(new CustomFontTemplateViewProperties(barChartView))
        {
            // Each axis gets its own major and minor grid-line views for the same chart. The
            // Template setter later points them at the template's grid lines. The
            // MajorGridLinesView and MinorGridLinesView casts rely on these being the stored
            // instances.
            BarChartView = barChartView;
            MajorGridLines = new GridLineTemplateViewProperties(barChartView);
            MinorGridLines = new GridLineTemplateViewProperties(barChartView);
        }

        #endregion

        #region Public members

        /// <summary>
        /// ViewProperties instance to which this axis belongs.
        /// </summary>
        BarChartViewProperties BarChartView { get; }

        /// <summary>Major grid line properties</summary>
        public GridLineTemplateViewProperties MajorGridLinesView => (GridLineTemplateViewProperties)MajorGridLines;

        /// <summary>Minor grid line properties</summary>
        public GridLineTemplateViewProperties MinorGridLinesView => (GridLineTemplateViewProperties)MinorGridLines;

        /// <summary>Font properties</summary>
        public CustomFontTemplateViewProperties FontView => (CustomFontTemplateViewProperties)Font;

        /// <summary>
        /// The template is kept in a field so the setter can unsubscribe the previous template's
        /// handler before replacing it.
        /// </summary>
        private AxisTemplateProperties<GridLineTemplateProperties> m_template;

        /// <summary>Template used for default property values</summary>
        public AxisTemplateProperties<GridLineTemplateProperties> Template
        {
            get => m_template;
            set
            {
                // Unsubscribing first stops a replaced template from still raising Actual notices
                // on this axis.
                if (m_template != null)
                    m_template.PropertyChanged -= HandleTemplatePropertyChanged;

                m_template = value;

                if (m_template != null)
                {
                    m_template.PropertyChanged += HandleTemplatePropertyChanged;

                    // The child views follow the new template: the grid-line views take its major
                    // and minor grid lines, and the font view takes its font.
                    MajorGridLinesView.Template = m_template.MajorGridLines;
                    MinorGridLinesView.Template = m_template.MinorGridLines;
                    FontView.Template = m_template.Font;
                }
                else
                {
                    // A null template is passed to each child view as well, so none stays pointed
                    // at the detached template.
                    MajorGridLinesView.Template = null;
                    MinorGridLinesView.Template = null;
                    FontView.Template = null;
                }

                // An empty name is the WPF convention for all properties having changed, since
                // every Actual value may now resolve differently. It is also sent when the same
                // template is assigned again.
                OnPropertyChanged(string.Empty);
            }
        }

        private void HandleTemplatePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                // When the template swaps its grid-line objects, the matching child view is
                // re-pointed instead of raising a notice.
                case nameof(MajorGridLines):
                    MajorGridLinesView.Template = m_template.MajorGridLines;
                    break;

                case nameof(MinorGridLines):
                    MinorGridLinesView.Template = m_template.MinorGridLines;
                    break;

                default:
                    // Any other name is echoed with an Actual prefix; for example, TickMode
                    // becomes ActualTickMode. The template's own UseCustom flags are dropped
                    // because the getters consult only this axis's flags. The notice goes to the
                    // base, skipping this class's cascade.
                    if (!e.PropertyName.StartsWith("UseCustom", StringComparison.OrdinalIgnoreCase))
                        base.OnPropertyChanged("Actual" + e.PropertyName);
                    break;
            }
        }

        #endregion

        #region Actual properties

        /// <summary>Actual axis location along the chart</summary>
        public AxisLocation ActualAxisLocation
        {
            // With a template attached and UseCustomAxisLocation false, the template's location is
            // returned. If the flag is set or no template is attached, the local AxisLocation is
            // returned.
            get => !UseCustomAxisLocation && Template != null
                ? Template.AxisLocation
                : AxisLocation;
            set
            {
                if (!Equals(ActualAxisLocation, value))
                {
                    // The helper is given the local write and the action that sets
                    // UseCustomAxisLocation, so a change of the resolved value can move the
                    // setting from template to custom. The setters below follow the same pattern.
                    PropertiesBaseUtilities.ChangeCustomProperty(
                        this,
                        BarChartView,
                        nameof(AxisLocation),
                        UseCustomAxisLocation,
                        () => { AxisLocation = value; },
                        () => { UseCustomAxisLocation = true; });
                }
            }
        }

        /// <summary>Actual number of minor tick mark divisions between each major tick mark</summary>
        public int ActualMinorTickMarkDivisions
        {
            // UseCustomMinorTickMarks governs both the division count and
            // ActualShowMinorTickMarks, so the two always resolve from the same source.
            get => !UseCustomMinorTickMarks && Template != null
                ? Template.MinorTickMarkDivisions
                : MinorTickMarkDivisions;
            set
            {
                if (ActualMinorTickMarkDivisions != value)
                {
                    PropertiesBaseUtilities.ChangeCustomProperty(
                        this,
                        BarChartView,
                        nameof(MinorTickMarkDivisions),
                        UseCustomMinorTickMarks,
                        () => { MinorTickMarkDivisions = value; },
                        () => { UseCustomMinorTickMarks = true; });
                }
            }
        }

        /// <summary>Indicates whether the minor tick marks are displayed</summary>
        public bool ActualShowMinorTickMarks
        {
            get => !UseCustomMinorTickMarks && Template != null
                ? Template.ShowMinorTickMarks
                : ShowMinorTickMarks;
            set
            {
                if (ActualShowMinorTickMarks != value)
                {
                    PropertiesBaseUtilities.ChangeCustomProperty(
                        this,
                        BarChartView,
                        nameof(ShowMinorTickMarks),
                        UseCustomMinorTickMarks,
                        () => { ShowMinorTickMarks = value; },
                        () => { UseCustomMinorTickMarks = true; });
                }
            }
        }

        /// <summary>Chart tick mark color.</summary>
        public Color ActualTickMarkColor
        {
            get => !UseCustomTickMarkColor && Template != null
                ? Template.TickMarkColor
                : TickMarkColor;
            set
            {
                if (ActualTickMarkColor != value)
                {
                    PropertiesBaseUtilities.ChangeCustomProperty(
                        this,
                        BarChartView,
                        nameof(TickMarkColor),
                        UseCustomTickMarkColor,
                        () => { TickMarkColor = value; },
                        () => { UseCustomTickMarkColor = true; });
                }
            }
        }

        /// <summary>Tick mode</summary>
        public AxisTickMode ActualTickMode
        {
            get => !UseCustomTickMode && Template != null
                ? Template.TickMode
                : TickMode;
            set
            {
                if (ActualTickMode != value)
                {
                    PropertiesBaseUtilities.ChangeCustomProperty(
                        this,
                        BarChartView,
                        nameof(TickMode),
                        UseCustomTickMode,
                        () => { TickMode = value; },
                        () => { UseCustomTickMode = true; });
                }
            }
        }

        /// <summary>Indicates whether the chart's v-axis shows major grid lines</summary>
        public bool ActualShowMajorGridLines
        {
            // UseCustomGridLines governs major and minor grid-line visibility together in the same
            // way.
            get => !UseCustomGridLines && Template != null
                ? Template.ShowMajorGridLines
                : ShowMajorGridLines;
            set
            {
                if (ActualShowMajorGridLines != value)
                {
                    PropertiesBaseUtilities.ChangeCustomProperty(
                        this,
                        BarChartView,
                        nameof(ShowMajorGridLines),
                        UseCustomGridLines,
                        () => { ShowMajorGridLines = value; },
                        () => { UseCustomGridLines = true; });
                }
            }
        }

        /// <summary>Indicates whether the chart's v-axis shows minor grid lines</summary>
        public bool ActualShowMinorGridLines
        {
            get => !UseCustomGridLines && Template != null
                ? Template.ShowMinorGridLines
                : ShowMinorGridLines;
            set
            {
                if (ActualShowMinorGridLines != value)
                {
                    PropertiesBaseUtilities.ChangeCustomProperty(
                        this,
                        BarChartView,
                        nameof(ShowMinorGridLines),
                        UseCustomGridLines,
                        () => { ShowMinorGridLines = value; },
                        () => { UseCustomGridLines = true; });
                }
            }
        }

        #endregion

        #region Notify property changed

        /// <summary>Property changed</summary>
        /// <param name="propertyName">Property name</param>
        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // BarChartView is assigned only after the base constructor has run. Any notice raised
            // during that constructor takes the plain branch, with no template helper.
            if (BarChartView != null)
            {
                if (propertyName == nameof(UseCustomAxisLocation))
                {
                    // Only UseCustomAxisLocation is routed this way. The action copies the
                    // template's location into AxisLocation and reads Template, so it relies on a
                    // template being attached when it runs. The other UseCustom flags are raised
                    // without such a copy.
                    PropertiesBaseUtilities.ApplyTemplateProperties(
                        this,
                        BarChartView,
                        propertyName,
                        UseCustomAxisLocation,
                        () => { AxisLocation = Template.AxisLocation; },
                        base.OnPropertyChanged);
                }
                else
                {
                    base.OnPropertyChanged(propertyName);
                }
            }
            else
            {
                base.OnPropertyChanged(propertyName);
            }

            // Each Actual notice is raised here when its local value or UseCustom flag changes;
            // template changes are raised by the template handler.
            if (propertyName == nameof(AxisLocation) || propertyName == nameof(UseCustomAxisLocation))
                OnPropertyChanged(nameof(ActualAxisLocation));
            // A flag shared by two settings raises both notices: a UseCustomMinorTickMarks change
            // raises ActualMinorTickMarkDivisions here and ActualShowMinorTickMarks on the next
            // check. Each re-entry carries an Actual name that matches none of these checks, so
            // the recursion goes only one level deep.
            if (propertyName == nameof(MinorTickMarkDivisions) || propertyName == nameof(UseCustomMinorTickMarks))
                OnPropertyChanged(nameof(ActualMinorTickMarkDivisions));
            if (propertyName == nameof(ShowMinorTickMarks) || propertyName == nameof(UseCustomMinorTickMarks))
                OnPropertyChanged(nameof(ActualShowMinorTickMarks));
            if (propertyName == nameof(TickMarkColor) || propertyName == nameof(UseCustomTickMarkColor))
                OnPropertyChanged(nameof(ActualTickMarkColor));
            if (propertyName == nameof(TickMode) || propertyName == nameof(UseCustomTickMode))
                OnPropertyChanged(nameof(ActualTickMode));
            // A UseCustomGridLines change likewise refreshes both ActualShowMajorGridLines and
            // ActualShowMinorGridLines.
            if (propertyName == nameof(ShowMajorGridLines) || propertyName == nameof(UseCustomGridLines))
                OnPropertyChanged(nameof(ActualShowMajorGridLines));
            if (propertyName == nameof(ShowMinorGridLines) || propertyName == nameof(UseCustomGridLines))
                OnPropertyChanged(nameof(ActualShowMinorGridLines));
        }

        #endregion
    }
}
