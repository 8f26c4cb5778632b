using ZallaRen.WpfClient.Analyses.BarChart;
using System;
using System.Runtime.CompilerServices;
using System.Windows.Media;

namespace ZallaRen.WpfClient.BarChart
{
    /// <summary>
    /// View properties for column category separators
    /// </summary>
    public class CustomColumnSeparatorTemplateViewProperties : SeparatorViewPropertiesBase<ColumnSeparatorTemplateProperties>
    {
        /// <summary>Template separator color</summary>
        protected override Color TemplateSeparatorColor => Template.SeparatorColor;
        /// <summary>Template separator mode</summary>
        protected override ColumnSeparatorMode TemplateSeparatorMode => Template.SeparatorMode;
        /// <summary>Template separator width</summary>
        protected override double TemplateSeparatorWidth => Template.SeparatorWidth;

        /// <summary>Called when [template property changed].</summary>
        /// <param name="propertyName">Name of the property.</param>
        protected override void OnTemplatePropertyChanged(string propertyName)
        {
            // Template UseCustom flags do not affect this object's shown values, so they are not
            // passed on.
            if (!propertyName.StartsWith("UseCustom", StringComparison.OrdinalIgnoreCase))
                base.OnPropertyChanged("Actual" + propertyName);
        }

        /// <summary>Called when [property changed].</summary>
        /// <param name="propertyName">Name of the property.</param>
        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            switch (propertyName)
            {
                case nameof(SeparatorColor):
                case nameof(SeparatorMode):
                case nameof(SeparatorWidth):
                    // A change to a stored separator value also changes the matching Actual value.
                    base.OnPropertyChanged("Actual" + propertyName);
                    break;
            }
        }
    }
}
