/*
 * Document variable holding a width and a height, handed out as one WPF Size and kept in step with
 * other size variables.
 */
using System;
using System.Windows;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.Common.Extensions;

namespace ZallaRen.AnalyticsProperties.Variables
{
    public partial class SizeVariable : DocumentVariable
    {
        double m_width;
        double m_height;

        [ManuscriptProperty]
        public double Width
        {
            get => m_width;
            set => UpdateProperty(ref m_width, value);
        }

        [ManuscriptProperty]
        public double Height
        {
            get => m_height;
            set => UpdateProperty(ref m_height, value);
        }

        public override VariableType InstanceType =>
            VariableType.Size;

        public override string TypeName =>
            "Size";

        /// <summary>
        /// Ignores both arguments, so Width 120 and Height 40 give Size(120, 40); the Size
        /// constructor throws ArgumentException if either value is negative.
        /// </summary>
        public override object ValueFromField(Type type, string field)
        {
            return new Size(Width, Height);
        }

        /// <summary>
        /// Only another SizeVariable supplies values, and any other variable type is ignored.
        /// </summary>
        public override void UpdateValue(DocumentVariable variable)
        {
            if (variable is SizeVariable value)
            {
                Width = value.Width;
                Height = value.Height;
            }
        }

        /// <summary>
        /// The same action is passed for both Width and Height, so one callback covers either
        /// dimension.
        /// </summary>
        public override void AddUpdateCallback(Action action)
        {
            Observe(nameof(Width), action);
            Observe(nameof(Height), action);
        }
    }
}
