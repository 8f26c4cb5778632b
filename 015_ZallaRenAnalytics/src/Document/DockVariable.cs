using System.Collections.Generic;
using ZallaRen.Analytics.Documents.Reader;
using ZallaRen.Analytics.Documents.Validator;
using ZallaRen.Utilities.ValueDescription;

namespace ZallaRen.Analytics.Document
{
    /// <summary>
    /// The dock variable.
    /// </summary>
    public class DockVariable : EnumVariable<DockVariable.Docking>
    {
        /// <summary>
        /// Gets type name.
        /// </summary>
        public override string TypeName => "Dock";

        /// <summary>
        /// Gets the instance type.
        /// </summary>
        public override VariableType InstanceType => VariableType.Dock;

        /// <summary>
        /// Gets the dockings.
        /// </summary>
        public IEnumerable<ValueDescription<Docking>> Dockings => AllDockings;

        /// <summary>
        /// The docking.
        /// </summary>
        public enum Docking
        {
            /// <summary>
            /// The left docking.
            /// </summary>
            Left,

            /// <summary>
            /// The top docking.
            /// </summary>
            Top,

            /// <summary>
            /// The right docking.
            /// </summary>
            Right,

            /// <summary>
            /// The bottom docking.
            /// </summary>
            Bottom
        }

        /// <summary>
        /// The all dockings.
        /// </summary>
        private static readonly ValueDescription<Docking>[] AllDockings = {
                                                                              new ValueDescription<Docking>(Docking.Top, "Top"),
                                                                              new ValueDescription<Docking>(Docking.Bottom, "Bottom"),
                                                                              new ValueDescription<Docking>(Docking.Right, "Right"),
                                                                              new ValueDescription<Docking>(Docking.Left, "Left")
                                                                          };
    }
}
