/*
 * Defines a variable that holds one of four nested Docking values and offers them as labelled
 * choices. The static constructor registers a callback with ManuscriptUtilities. That callback
 * forwards application to the handler for EnumVariable<Docking>.
 */
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Numerics;

namespace ZallaRen.AnalyticsProperties.Analyses
{
    public class DockVariable : EnumVariable<DockVariable.Docking>
    {
        /// <summary>
        /// Underlying values run from 0 to 3 in declaration order. The default value of Docking is
        /// therefore Left.
        /// </summary>
        public enum Docking
        {
            Left,
            Top,
            Right,
            Bottom,
        }

        public override string TypeName
        {
            get { return "Dock"; }
        }

        public override VariableType InstanceType
        {
            get { return VariableType.Dock; }
        }


        /// <summary>
        /// The choice order is Top, Bottom, Right, Left. It differs from the enum's declaration
        /// order, so a maintainer cannot rely on one to match the other.
        /// </summary>
        private static readonly IReadOnlyCollection<ValueDescription<Docking>> AllDockings =

            new List<ValueDescription<Docking>>
                {
                    new ValueDescription<Docking>(Docking.Top, "Top"),
                    new ValueDescription<Docking>(Docking.Bottom, "Bottom"),
                    new ValueDescription<Docking>(Docking.Right, "Right"),
                    new ValueDescription<Docking>(Docking.Left, "Left")
                };

        /// <summary>
        /// This is an instance property, unlike the static lists in the sibling classes, yet it
        /// returns the same shared collection from every instance.
        /// </summary>
        public IEnumerable<ValueDescription<Docking>> Dockings
        {
            get { return AllDockings; }
        }

        static DockVariable()
        {
            ManuscriptUtilities.RegisterApplyVariables<DockVariable>(ApplyVariablesGenerated);
        }

        /// <summary>
        /// Keyed on EnumVariable&lt;Docking&gt;, passing all three arguments unchanged.
        /// </summary>
        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, ZallaRen.Common.IConverter __converter)
        {
            ManuscriptUtilities.ApplyVariables(typeof(EnumVariable<Docking>), __store, __variables, __converter);
        }
    }
}
