/*
 * Registers a variable step for statistics2 channel settings that declare nothing of their own and
 * only hand the store to the ListChannelBase handling.
 */
using ZallaRen.Common;
using System.Collections.Generic;
using ZallaRen.Common.Extensions;

namespace ZallaRen.AnalyticsProperties.Analyses.Statistics2
{
	public class Statistics2ChannelProperties : ListChannelBase
	{
		static Statistics2ChannelProperties()
		{
			ManuscriptUtilities.RegisterApplyVariables<Statistics2ChannelProperties>(ApplyVariablesGenerated);
		}

		private static void ApplyVariablesGenerated(
			ManuscriptPropertiesBase __store,
            IReadOnlyDictionary<string, DocumentVariable> __variables,
            IConverter __converter)
        {
			ManuscriptUtilities.ApplyVariables(typeof(ListChannelBase), __store, __variables, __converter);
			// no nested properties in this class.
        }
	}
}
