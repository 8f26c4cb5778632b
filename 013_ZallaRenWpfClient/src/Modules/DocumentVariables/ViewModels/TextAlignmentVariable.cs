/*
 * An enum variable over TextAlignment that can also hand out its value as a HorizontalAlignment
 * when a caller asks for that type.
 */
using System;
using System.Windows;
using ZallaRen.Analytics.Document;

namespace ZallaRen.WpfClient.Modules.DocumentVariables.ViewModels
{
    public class TextAlignmentVariable : EnumVariable<TextAlignment>
    {
        public override string TypeName
        {
            get { return "Text alignment"; }
        }

        public override VariableType InstanceType => VariableType.TextAlignment;

        public override object ValueFromField(Type type, string field)
        {
            var baseValue = Value;
            // Justify becomes Stretch, and the other three names map one to one. Any TextAlignment
            // value outside those four throws InvalidOperationException.
            if (type == typeof (HorizontalAlignment))
            {
                // Convert to horizontal alignment
                return baseValue switch
                {
                    TextAlignment.Left => HorizontalAlignment.Left,
                    TextAlignment.Center => HorizontalAlignment.Center,
                    TextAlignment.Right => HorizontalAlignment.Right,
                    TextAlignment.Justify => HorizontalAlignment.Stretch,
                    _ => throw new InvalidOperationException()
                };
            }
            else
                return baseValue;

        }
    }
}
