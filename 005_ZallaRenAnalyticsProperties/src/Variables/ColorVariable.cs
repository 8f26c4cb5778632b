/*
 * Holds one WPF colour as a document variable, white by default, with changes raised through
 * UpdateProperty and observable through AddUpdateCallback. The colour is read back either raw or
 * wrapped in a GradientColor, and copied from or to other ColorVariable instances.
 */
using System;
using ZallaRen.Common.Collections;
using ZallaRen.Common.Extensions;
using ZallaRen.AnalyticsProperties.Analyses;

namespace ZallaRen.AnalyticsProperties.Variables
{
    [Manuscript(true, randomOrder: true)]
    [Analysis]
    [VariableMapping(VariableType.StringColor)]
    public partial class ColorVariable : DocumentVariable
    {
        private System.Windows.Media.Color m_color = System.Windows.Media.Colors.White;

        [ManuscriptProperty]
        public System.Windows.Media.Color Color
        {
            get => m_color;
            set => UpdateProperty(ref m_color, value, nameof(Color));
        }

        public override string TypeName => "Color";

        public override VariableType InstanceType => VariableType.StringColor;

        public override object ValueFromField(Type type, string field)
        {
            // The field name is ignored; only the requested type decides whether a GradientColor
            // built from the colour or the bare Color is returned.
            if (type == typeof(GradientColor))
            {
                return new GradientColor(Color);
            }

            return Color;
        }

        public override void UpdateValue(DocumentVariable variable)
        {
            // Variables of any other kind are ignored and Color stays unchanged.
            if (variable is ColorVariable cv)
            {
                Color = cv.Color;
            }
        }

        public override void AddUpdateCallback(Action action)
        {
            Observe(nameof(Color), action);
        }

        public override void ApplyTo(DocumentVariable target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
        {
            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            // Base state is copied even when the target is not a ColorVariable. Color is copied
            // only when no filter is given, or when the filter accepts this variable and the
            // "Color" property name.
            base.ApplyTo(target, recordFactory, filter);

            if (!(target is ColorVariable rv))
            {
                return;
            }

            if (filter == null || filter(this, nameof(Color)))
            {
                rv.Color = Color;
            }
        }
    }
}
