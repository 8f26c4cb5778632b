using System.Collections.Generic;
using ZallaRen.Analytics.Analyses.TimeChart;
using ZallaRen.Analytics.Documents.Reader;
using ZallaRen.Analytics.Documents.Validator;
using ZallaRen.Utilities.ValueDescription;

namespace ZallaRen.Analytics.Document
{
    /// <summary>
    /// The balloon style variable.
    /// </summary>
    public class BalloonStyleVariable : EnumVariable<BalloonStyle>
    {
        /// <summary>
        /// Overrides the TypeName property.
        /// </summary>
        public override string TypeName => "Balloon style";

        /// <summary>
        /// Overrides the InstanceType property.
        /// </summary>
        public override VariableType InstanceType => VariableType.BalloonStyle;

        /// <summary>
        /// Gets the values of balloon styles.
        /// </summary>
        public static IEnumerable<ValueDescription<BalloonStyle>> BalloonStyles => BalloonStyleDescriptions;

        /// <summary>
        /// The balloon style descriptions.
        /// </summary>
        private static readonly ValueDescription<BalloonStyle>[] BalloonStyleDescriptions = {
            new ValueDescription<BalloonStyle>(BalloonStyle.Balloon, "Balloon"),
            new ValueDescription<BalloonStyle>(BalloonStyle.Speech, "Speech")
        };
    }
}
