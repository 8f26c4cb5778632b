/*
 * Tracks recently used style sheets by Mri and exposes them as value and description pairs.
 * SetUsed records a use and RemoveStyleSheetUri drops an entry.
 */
using System.Collections.Generic;

using ZallaRen.AnalyticsProperties;
using ZallaRen.Common;

namespace ZallaRen.WpfClient.Modules.StyleSheet
{
	public interface IMostRecentlyUsedStyleSheetService
	{
		void SetUsed(Mri path);
		void RemoveStyleSheetUri(Mri path);

		IEnumerable<ValueDescription<Mri, string>> StyleSheets { get; }
	}
}
