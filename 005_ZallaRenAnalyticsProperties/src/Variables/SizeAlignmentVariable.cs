/*
 * Enum variable over HorizontalAlignment that offers a fixed list of four choices with display
 * labels and reports itself as the size-alignment variable type.
 */
using System.Collections.Generic;
using System.Windows;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.Common.Extensions;

namespace ZallaRen.AnalyticsProperties.Variables
{
    public partial class SizeAlignmentVariable : EnumVariable<HorizontalAlignment>
    {
        /// <summary>
        /// Stretch is labelled "Fill", and the array order Fill, Left, Right, Center is the order
        /// in which the choices are listed.
        /// </summary>
        static readonly ValueDescription<HorizontalAlignment>[] AllHorizontalAlignments = new[]
        {
            new ValueDescription<HorizontalAlignment>(HorizontalAlignment.Stretch, "Fill"),
            new ValueDescription<HorizontalAlignment>(HorizontalAlignment.Left, "Left"),
            new ValueDescription<HorizontalAlignment>(HorizontalAlignment.Right, "Right"),
            new ValueDescription<HorizontalAlignment>(HorizontalAlignment.Center, "Center"),
        };

        /// <summary>
        /// Each access passes the same static array to Wrap.
        /// </summary>
        public static IEnumerable<ValueDescription<HorizontalAlignment>> HorizontalAlignments => 
            AllHorizontalAlignments.Wrap();

        public override string TypeName =>
            "Size alignment";

        public override VariableType InstanceType =>
            VariableType.SizeAlignment;
    }
}
