/*
 * Groups the services used by bar chart view properties into one immutable positional record, with
 * value equality and deconstruction from the language.
 */
using System;
using ZallaRen.Analytics.Document;
using ZallaRen.UsageStatistics;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.Analytics.DynamicText;
using ZallaRen;

namespace ZallaRen.WpfClient.BarChart {
	/// <summary>
	/// DialogHost is the only member that may be null; StringStoreFactory is a delegate that
	/// supplies a string store when called, rather than a held instance.
	/// </summary>
	public sealed record BarChartViewPropertiesDependencies ( 
		IPerDocumentResolver Resolver,
		RecordFactory RecordFactory,
		ManuscriptDataModel DataModel,
		ICommandBarService CommandBarService,
		IModalDialogHost? DialogHost,
		IUsageCounter UsageCounter,
		IDynamicTextConverter DynamicTextConverter,
		Common.IConverter Converter,
		IDocumentUpgrade DocumentUpgrade,
		IApplicationInformation ApplicationInformation,
		Func<IDocumentStringStore> StringStoreFactory );
}
