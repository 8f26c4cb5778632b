/*
 * Holds time-chart tooltip text settings whose Text falls back to a default string supplied at
 * construction, with a font of regular weight in a given family. The overrides report Text as
 * having a default and return that stored string, while other property names go to the base class.
 * Property-change handling writes the default back into Text before notifying listeners.
 */
using System.ComponentModel;
using System.Text.Json.Serialization;
using System.Windows;
using System.Windows.Media;
using ZallaRen.AnalyticsProperties.Analyses.Common;
using ZallaRen.Common;
using ZallaRen.AnalyticsProperties.Analyses.PersistenceInfrastructure.Generator;

namespace ZallaRen.AnalyticsProperties.Analyses.TimeChart;

[GenerateApplyVariablesMethod]
public partial class ToolTipTextProperties : TextProperties
{
    /// <summary>
    /// Kept for the object's lifetime and read both by GetDefaultValue and by the reset in
    /// OnPropertyChanged.
    /// </summary>
    private string defaultValue;

    /// <summary>
    /// Deserialization starts from empty default text and the Arial font family.
    /// </summary>
    [JsonConstructor]
    public ToolTipTextProperties()
        : this(string.Empty, "Arial")
    {
    }

    /// <summary>
    /// Text falls back to <paramref name="defaultValue"/> and the font family to
    /// <paramref name="defaultFontFamily"/>.
    /// </summary>
    public ToolTipTextProperties(string defaultValue, string defaultFontFamily)
        : base(new ToolTipFontProperties(defaultFontFamily), null)
    {
        this.defaultValue = defaultValue;
    }
    
    public override bool HasDefaultValue(string propertyName)
    {
        // Text counts as having a default even when the stored default is empty.
        return propertyName == nameof(Text) || base.HasDefaultValue(propertyName);
    }

    public override object GetDefaultValue(string propertyName)
    {
        if (propertyName != nameof(Text))
        {
            return base.GetDefaultValue(propertyName);
        }

        return defaultValue;
    }

    protected override void OnPropertyChanged(PropertyChangedEventArgs e)
    {
        // Any TextMode change, and any change while TextMode is Default, resets Text to the
        // stored default before listeners are notified.
        if (e.PropertyName == nameof(TextMode) || TextMode == TextMode.Default)
        {
            Text = defaultValue;
        }

        // Runs after any reset, so listeners see Text already holding the default.
        base.OnPropertyChanged(e);
    }
    
    [GenerateApplyVariablesMethod]
    public partial class ToolTipFontProperties : FontProperties
    {       
        /// <summary>
        /// Only the family varies, so the weight stays Regular.
        /// </summary>
        public ToolTipFontProperties(string defaultFontFamily)
            : base(FontWeights.Regular, new FontFamily(defaultFontFamily))
        {
        }
    }
}
