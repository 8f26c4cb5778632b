using System.Collections.Generic;

using ZallaRen.AnalyticsProperties.Analyses.Common;
using ZallaRen.Common;

using JetBrains.Annotations;

namespace ZallaRen.AnalyticsProperties.Analyses.Common
{
    /// <summary>
    /// Main title text, bold and centred by default.
    /// </summary>
    public class MainTitleProperties : TextProperties
    {
        #region Constructors

        [UsedImplicitly]
        static MainTitleProperties()
        {
            ManuscriptUtilities.RegisterApplyVariables<MainTitleProperties>(ApplyVariablesGenerated);
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public MainTitleProperties()
            : base(new FontProperties(System.Windows.FontWeights.Bold), System.Windows.TextAlignment.Center)
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="font"><see cref="FontProperties" /> to apply to this object.</param>
        protected MainTitleProperties(FontProperties font)
            : base(font, System.Windows.TextAlignment.Center)
        {
        }
        #endregion

        #region AnalyticsPropertiesWpfGenerator Members

        /// <summary>
        /// Applies the variables to the settings.
        /// </summary>
        /// <param name="store">the store which is using this.</param>
        /// <param name="vars">the variables</param>
        /// <param name="converter">the converter.</param>
        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase store, IReadOnlyDictionary<string, Analyses.DocumentVariable> vars, IConverter converter)
        {
            // Variables are resolved against TextProperties, as the title adds no variable source
            // of its own.
            ManuscriptUtilities.ApplyVariables(typeof(TextProperties), store, vars, converter);
        }
        #endregion
    }
}
