using System.Collections.Generic;
using ZallaRen.WpfClient.Documents;
using ZallaRen.WpfClient.ViewModels;

namespace ZallaRen.WpfClient.Modules.StyleSheet
{
	/// <summary>
	/// Lists the open data documents that a style sheet can also be applied to, but the one given.
	/// </summary>
	public abstract class ListDataDocumentsBase
	{
		public abstract List<DataDocumentBase> ProvideOtherDocsToApplyStyles(IManuscriptViewModel? exceptMe);
	}
}
