/*
 * Text settings for one tool-tip text whose default text and default font family are chosen per
 * instance rather than fixed by the base class. The default text is reported through
 * HasDefaultValue and GetDefaultValue, and it is written back into Text whenever TextMode changes
 * or while TextMode is 0.
 */
using System.Runtime.CompilerServices;
using ZallaRen.Utilities;

namespace ZallaRen.WpfClient.Analyses.TimeChart;

public partial class ToolTipTextProperties : TextProperties {

    /// <summary>
    /// The nested font settings receive the family name as their own default; the second base
    /// argument is passed as null.
    /// </summary>
    public ToolTipTextProperties(string defaultValue, string defaultFontFamily)
        : base(new ToolTipFontProperties(defaultFontFamily), null) {
        s_DefaultValue = defaultValue;
    }

    public override bool HasDefaultValue(string propertyName) =>
        propertyName == nameof(Text) || base.HasDefaultValue(propertyName);

    public override object? GetDefaultValue(string propertyName) =>
        propertyName == nameof(Text) ? s_DefaultValue : base.GetDefaultValue(propertyName);

    protected override void OnPropertyChanged([CallerMemberName] string? propertyName = null) {
        // Runs before the base notification, so listeners of the change already see the reset
        // Text; with TextMode 0 any property change, even to a font-related one, restores the
        // default text.
        if (propertyName == nameof(TextMode) || TextMode == 0)
            Text = s_DefaultValue;
        base.OnPropertyChanged(propertyName);
    }

    #region Default value
    private string s_DefaultValue;
    #endregion

    public class ToolTipFontProperties : FontProperties {

        public ToolTipFontProperties(string defaultFontFamily)
            : base(System.Windows.FontWeights.Regular, new System.Windows.Media.FontFamily(defaultFontFamily)) {
            s_Family = defaultFontFamily;
        }

        public override bool HasDefaultValue(string propertyName) =>
            propertyName == nameof(FontFamily) || base.HasDefaultValue(propertyName);

        /// <summary>
        /// Builds a new FontFamily from the stored name on each call instead of handing out one
        /// shared instance.
        /// </summary>
        public override object? GetDefaultValue(string propertyName) =>
            propertyName == nameof(FontFamily) ? new System.Windows.Media.FontFamily(s_Family) : base.GetDefaultValue(propertyName);

        #region Default font
        private string s_Family;
        #endregion
    }
}
