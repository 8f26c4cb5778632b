using System.Collections.Generic;
using ZallaRen.Analytics.Documents.Reader;
using ZallaRen.Analytics.Documents.Validator;
using ZallaRen.Utilities.ValueDescription;

namespace ZallaRen.Analytics.Document
{
    /// <summary>
    /// The orientation variable.
    /// </summary>
    public class OrientationVariable : EnumVariable<OrientationVariable.Orientations>
    {
        /// <summary>
        /// Overrides the TypeName property.
        /// </summary>
        public override string TypeName => "Orientation";

        /// <summary>
        /// Overrides the InstanceType property.
        /// </summary>
        public override VariableType InstanceType => VariableType.Orientation;

        /// <summary>
        /// Gets orientation values.
        /// </summary>
        public static IEnumerable<ValueDescription<Orientations>> OrientationValues => OrientationDescriptions;

        /// <summary>
        /// The orientations.
        /// </summary>
        public enum Orientations
        {
            /// <summary>
            /// The horizontal orientation.
            /// </summary>
            Horizontal,

            /// <summary>
            /// The vertical orientation.
            /// </summary>
            Vertical
        }

        /// <summary>
        /// The orientation descriptions.
        /// </summary>
        private static readonly ValueDescription<Orientations>[] OrientationDescriptions = {
            new ValueDescription<Orientations>(Orientations.Horizontal, "Horizontal"),
            new ValueDescription<Orientations>(Orientations.Vertical, "Vertical")
        };
    }
}
