/*
 * Builds the AnalysesDescription text value from the AnalysesDescription meta-attribute of every
 * series in Source. The first error series stops the lookup, reports its description at the
 * property token and yields null. Otherwise the split, trimmed entries of all series are merged,
 * with duplicates removed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Analytics.DynamicText.PropertyValues;
using ZallaRen.AnalyticsProperties;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Communication;
using Antlr4.Runtime;
using Antlr4.Runtime.Tree;

namespace ZallaRen.Analytics.DynamicText.Properties
{
	internal sealed class AnalysesDescriptionProperty : NoIndexProperty
	{
		public AnalysesDescriptionProperty(IReadOnlyCollection<(SeriesData, string)> source,
										   Expression                                 expression,
										   IExpressionContext                         context,
										   DynamicTextParser.PropertyContext        propertyContext) : base(
			expression, context, propertyContext)
		{
			Source = source;
		}

		public IReadOnlyCollection<(SeriesData, string)> Source { get; }

		protected override Task<PropertyValue?> TryGetValueOverride(CachePreference cachePreference,
																  CancellationToken cancellationToken)
		{
			var list = new List<string>();

			foreach ((var data, string comment) in Source)
			{
				if (data.IsError)
				{
					ReportError(data.Description, PropertyContext.PROPERTY().Symbol);

					return Task.FromResult<PropertyValue?>(null);
				}

				// Series without the attribute, or with a null value, add nothing, so the result
				// can be an empty list.
				if (data.MetaAttributes.TryGetFirstValue("AnalysesDescription", out string? description) && description != null)
				{
					// Entries that are empty before trimming are dropped, but entries made only of
					// spaces survive as empty strings after Trim.
					foreach (string item in description.Split(StringConstants.CommaSeparator, StringSplitOptions.RemoveEmptyEntries))
					{
						list.Add(item.Trim());
					}
				}
			}

			return Task.FromResult<PropertyValue?>(new StringValue(Expression, "AnalysesDescription", "Analyses description", list.Distinct().ToList()));
		}
	}
}
