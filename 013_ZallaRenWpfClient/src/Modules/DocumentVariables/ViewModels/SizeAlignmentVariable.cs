/*
 * An enum variable over HorizontalAlignment for size alignment. It exposes a fixed set of four
 * choices with display names, where Stretch is labelled Fill.
 */
using System.Collections.Generic;
using System.Windows;
using ZallaRen.Analytics.Document;
using ZallaRen.AnalyticsProperties;
using ZallaRen.Common.Extensions;
using ZallaRen.Utilities;
using ZallaRen.Utilities.ValueDescription;

namespace ZallaRen.WpfClient.Modules.DocumentVariables.ViewModels
{
    public class SizeAlignmentVariable : EnumVariable<HorizontalAlignment>
    {
        /// <summary>
        /// The array is shared by all instances. Each entry pairs an alignment with the label shown
        /// for it.
        /// </summary>
        private static readonly ValueDescription<HorizontalAlignment>[] AllHorizontalAlignments = new [] {
            new ValueDescription<HorizontalAlignment>(HorizontalAlignment.Stretch, "Fill"),
            new ValueDescription<HorizontalAlignment>(HorizontalAlignment.Left, "Left"),
            new ValueDescription<HorizontalAlignment>(HorizontalAlignment.Right, "Right"),
            new ValueDescription<HorizontalAlignment>(HorizontalAlignment.Center, "Center"),
        };

        /// <summary>
        /// Each read passes the shared array through Wrap rather than returning the array itself.
        /// </summary>
        public static IEnumerable<ValueDescription<HorizontalAlignment>> HorizontalAlignments => 
            AllHorizontalAlignments.Wrap();

        public override string TypeName
        {
            get { return "Size alignment"; }
        }

        public override VariableType InstanceType => VariableType.SizeAlignment;
    }
}
