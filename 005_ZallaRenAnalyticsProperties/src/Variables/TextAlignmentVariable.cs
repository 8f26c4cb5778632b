/*
 * Enum variable over TextAlignment that can also hand out its value as a HorizontalAlignment.
 */
using System;
using System.Windows;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.Common.Extensions;

namespace ZallaRen.AnalyticsProperties.Variables
{
    public partial class TextAlignmentVariable : EnumVariable<TextAlignment>
    {
        public override string TypeName =>
            "Text alignment";

        public override VariableType InstanceType => 
            VariableType.TextAlignment;

        /// <summary>
        /// Only a request for HorizontalAlignment converts, with Justify becoming Stretch; every
        /// other type gets the TextAlignment unchanged, and the field name is ignored.
        /// </summary>
        public override object ValueFromField(Type type, string field)
        {
            var horizonalAlignment = Value;

            // An undefined enum value, such as one cast from an integer, falls to the last arm and
            // throws InvalidOperationException.
            return type == typeof(HorizontalAlignment) ?
                horizonalAlignment switch
                {
                    TextAlignment.Left => HorizontalAlignment.Left,
                    TextAlignment.Center => HorizontalAlignment.Center,
                    TextAlignment.Right => HorizontalAlignment.Right,
                    TextAlignment.Justify => HorizontalAlignment.Stretch,
                    _ => throw new InvalidOperationException()
                } :
                horizonalAlignment;
        }
    }
}
