/*
 * Declares a scatter-chart property set that adds no members of its own beyond a static hook: its
 * constructor forwards every dependency unchanged to the base chart properties, and a static
 * constructor registers a variable-applying callback for this type with ManuscriptUtilities.
 */
using System;
using System.Collections.Generic;
using ZallaRen.AccountSettings;
using ZallaRen.Analytics;
using ZallaRen.Analytics.DynamicText;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Internal;
using ZallaRen.Common;
using ZallaRen.Communication.Entity;
using ZallaRen.WpfClient.Controls.FontPickerControl;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.Utilities;

namespace ZallaRen.WpfClient.Chart {

    public class ScatterChartViewProperties : ChartViewProperties {

        public ScatterChartViewProperties(ITitleGenerator titleGenerator, IConverter converter, IFontFavorites fontFavorites,
            IPerDocumentResolver resolver, Common.Logging.ILogger logger, UsageStatistics.IUsageCounter usageCounter, IKeyboard keyboard,
            Analytics.Document.RecordFactory recordFactory, Analytics.Document.ManuscriptDataModel dataModel,
            IModalDialogHost dialogHost, ICommandBarService commandBarService, IDynamicTextConverter dynamicTextConverter,
            IAccountRoleSource accountRoleSource)
          : base(titleGenerator, converter, fontFavorites, resolver, logger, usageCounter, keyboard,
                recordFactory, dataModel, dialogHost, commandBarService, dynamicTextConverter, accountRoleSource) {

        }

        /// <summary>
        /// Runs once, before the first instance is created or a static member is used, so the
        /// callback is registered only after the type is first touched.
        /// </summary>
        static ScatterChartViewProperties() {
            ManuscriptUtilities.RegisterApplyVariables<ScatterChartViewProperties>(
                new Action<ManuscriptPropertiesBase, IReadOnlyDictionary<string, DocumentVariable>, IConverter>(ApplyVariablesGenerated));
        }

        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase store,
            IReadOnlyDictionary<string, DocumentVariable> variables, IConverter converter) {
            // Passes the base ChartViewProperties type rather than this class, so variables are
            // applied to the store by the rules keyed to the base type.
            ManuscriptUtilities.ApplyVariables(typeof(ChartViewProperties), store, variables, converter);
        }
    }
}
