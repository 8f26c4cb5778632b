/*
 * Gathers the services, converters, data model and string-store factory that pie chart view
 * properties depend on into one positional record.
 */
using ZallaRen.Analytics.Document;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.Analytics.DynamicText;
using ZallaRen.Common;
using ZallaRen.AccountSettings;
using System;
using ZallaRen.UsageStatistics;

namespace ZallaRen.WpfClient.PieChart {
    /// <summary>
    /// Being a positional record, it compares by value across all twelve members and supports
    /// deconstruction; StringStoreFactory is a delegate, so a string store is obtained by invoking
    /// it rather than held here as an instance.
    /// </summary>
    public sealed record PieChartViewPropertiesDependencies(
        IPerDocumentResolver Resolver,
        RecordFactory RecordFactory,
        ManuscriptDataModel DataModel,
        ICommandBarService CommandBarService,
        IModalDialogHost DialogHost,	
        IUsageCounter UsageCounter,
        IDynamicTextConverter DynamicTextConverter,
        IConverter Converter,
        IDocumentUpgrade DocumentUpgrade,
        IApplicationInformation ApplicationInformation,
        IAccountRoleSource AccountRoleSource,
        Func<IDocumentStringStore> StringStoreFactory);
}
