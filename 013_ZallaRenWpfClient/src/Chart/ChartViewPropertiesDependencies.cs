/*
 * Bundles twelve services and models into one value so they can be passed around together as a
 * single argument.
 */
using System;
using ZallaRen.Analytics.Document;
using ZallaRen.AccountSettings;
using ZallaRen.Analytics.DynamicText;
using ZallaRen.Communication.Entity;
using ZallaRen.Common;
using ZallaRen.UsageStatistics;
using ZallaRen.WpfClient.Controls.FontPickerControl;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.Utilities;

namespace ZallaRen.WpfClient.Chart
{
    /// <summary>
    /// Each positional parameter becomes an init-only property. Record equality compares all twelve
    /// members with their default equality. No argument is checked here, so a null passes through
    /// unchanged.
    /// </summary>
    public sealed record ChartViewPropertiesDependencies(
        ITitleGenerator TitleGenerator,
        IConverter Converter,
        IFontFavorites FontFavorites,
        IPerDocumentResolver Resolver,
        IUsageCounter UsageCounter,
        IKeyboard Keyboard,
        RecordFactory RecordFactory,
        ManuscriptDataModel DataModel,
        IModalDialogHost DialogHost,
        ICommandBarService CommandBarService,
        IDynamicTextConverter DynamicTextConverter,
        IAccountRoleSource AccountRoleSource)
    {
    }
}
