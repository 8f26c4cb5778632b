using ZallaRen.WpfClient.Analyses.BarChart;
using System.Runtime.CompilerServices;
using System.Windows.Media;

namespace ZallaRen.WpfClient.BarChart
{
    /// <summary>
    /// View properties for column category separators
    /// </summary>
    public class ColumnSeparatorViewProperties : SeparatorViewPropertiesBase<CustomColumnSeparatorTemplateViewProperties>
    {
        /// <summary>Template separator color</summary>
        protected override Color TemplateSeparatorColor => Template.ActualSeparatorColor;
        /// <summary>Template separator mode</summary>
        protected override ColumnSeparatorMode TemplateSeparatorMode => Template.ActualSeparatorMode;
        /// <summary>Template separator width</summary>
        protected override double TemplateSeparatorWidth => Template.ActualSeparatorWidth;
        /// <summary>Called when [property changed].</summary>
        /// <param name="propertyName">Name of the property.</param>
        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // Every name is first raised once through the base class.
            base.OnPropertyChanged(propertyName);

            // The three Actual names are raised a second time; any other name gets only the single
            // notice above.
            switch (propertyName)
            {
                case nameof(ActualSeparatorColor):
                case nameof(ActualSeparatorMode):
                case nameof(ActualSeparatorWidth):
                    base.OnPropertyChanged(propertyName);
                    break;
            }
        }
    }
}
