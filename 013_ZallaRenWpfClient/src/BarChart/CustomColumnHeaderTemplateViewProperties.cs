/*
 * Resolves a column header's text alignment from its local value or from an attached header
 * template. It also keeps its font view, created with bold weight, pointed at that template's
 * font. Template changes arrive through a subscription and are echoed as Actual notices. Local
 * alignment or flag changes are echoed by OnPropertyChanged.
 */
using ZallaRen.WpfClient.Analyses.BarChart;
using ZallaRen.WpfClient.Utilities;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;

namespace ZallaRen.WpfClient.BarChart
{
    /// <summary>
    /// Column header template properties for WPF charts
    /// </summary>
    public class CustomColumnHeaderTemplateViewProperties : CustomColumnHeaderTemplateProperties
    {
        /// <summary>
        /// This is the chart view passed to ChangeCustomProperty and ApplyTemplateProperties. While
        /// it is null, OnPropertyChanged skips the template helper.
        /// </summary>
        private readonly BarChartViewProperties m_barChartView;

        /// <summary>
        /// Class constructor
        /// </summary>
        /// <param name="barChartView">Chart view properties</param>
        public CustomColumnHeaderTemplateViewProperties(BarChartViewProperties barChartView)
            : base(new CustomFontTemplateViewProperties(FontWeights.Bold, barChartView))
        {
            m_barChartView = barChartView;
        }

        /// <summary>Font properties</summary>
        public CustomFontTemplateViewProperties FontView => (CustomFontTemplateViewProperties)Font;

        private ColumnHeaderTemplateProperties m_template;

        /// <summary>Template used for default property values</summary>
        public ColumnHeaderTemplateProperties Template
        {
            get => m_template;
            set
            {
                // Reassigning the same template does nothing, so no second subscription is made
                // and no notices are raised.
                if (m_template != value)
                {
                    if (m_template != null)
                        m_template.PropertyChanged -= HandleTemplatePropertyChanged;

                    m_template = value;

                    if (m_template != null)
                    {
                        m_template.PropertyChanged += HandleTemplatePropertyChanged;
                        FontView.Template = value.Font;
                    }
                    else
                    {
                        FontView.Template = null;
                    }

                    // The empty name marks every property as changed, since ActualTextAlignment
                    // may now resolve differently. Template is then raised by name.
                    OnPropertyChanged(string.Empty);
                    OnPropertyChanged(nameof(Template));
                }
            }
        }

        /// <summary>Actual horizontal text alignment</summary>
        public TextAlignment ActualTextAlignment
        {
            // With no template, the local TextAlignment is returned even if UseCustomTextAlignment
            // is false.
            get => !UseCustomTextAlignment && Template != null
                ? Template.TextAlignment
                : TextAlignment;
            set
            {
                if (ActualTextAlignment != value)
                {
                    PropertiesBaseUtilities.ChangeCustomProperty(
                        this,
                        m_barChartView,
                        nameof(TextAlignment),
                        UseCustomTextAlignment,
                        () => { TextAlignment = value; },
                        () => { UseCustomTextAlignment = true; });
                }
            }
        }

        private void HandleTemplatePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A template TextAlignment change becomes ActualTextAlignment on the base. Names
            // starting with UseCustom are skipped, since only this header's flag decides the
            // source.
            if (!e.PropertyName.StartsWith("UseCustom", StringComparison.OrdinalIgnoreCase))
                base.OnPropertyChanged("Actual" + e.PropertyName);
        }

        /// <summary>Property changed</summary>
        /// <param name="propertyName">Property name</param>
        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // Any notice raised before m_barChartView is assigned, such as one from the base
            // constructor, bypasses ApplyTemplateProperties.
            if (m_barChartView != null)
            {
                if (propertyName == nameof(UseCustomTextAlignment))
                {
                    // The reset action copies Template.TextAlignment into TextAlignment, so it
                    // relies on a template being set whenever the helper runs it.
                    PropertiesBaseUtilities.ApplyTemplateProperties(
                        this,
                        m_barChartView,
                        propertyName,
                        UseCustomTextAlignment,
                        () => { TextAlignment = Template.TextAlignment; },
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
            // Both the value and its flag change the resolved alignment. The re-entry with
            // ActualTextAlignment reaches only the base, since it matches no case.
            switch (propertyName)
            {
                case nameof(TextAlignment):
                case nameof(UseCustomTextAlignment):
                    OnPropertyChanged($"Actual{nameof(TextAlignment)}");
                    break;
            }
        }
    }
}
