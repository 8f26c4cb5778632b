/*
 * Wraps one series-list input channel as an entity instance view model for showing information
 * about its series. The constructor passes the channel's title and original series to the base
 * class and copies the revision-aware name, warning, vintage and item identifiers into read-only
 * properties.
 */
using System;
using System.Linq;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Translations;
using ZallaRen.Communication;
using ZallaRen.Communication.Entity;
using ZallaRen.Communication.EntityRestrictions;
using ZallaRen.Translations;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.ViewModels;

namespace Belnetor.MainApp.Documents
{
    public sealed class SeriesListSeriesInfoEntityViewModel : EntityInstanceThatHasAnInstanceViewModel
    {
        public string PrimaryNameWithRevision { get; }
        public DateTimeOffset? Vintage { get; }
        public string? RevisionWarning { get; }
        public ItemIdentifier[] Identifiers { get; }

        /// <summary>
        /// The title is wrapped as a StringWithTranslation and the original series is converted
        /// with ToEntity, so the channel must have an original series when this view model is
        /// built.
        /// </summary>
        public SeriesListSeriesInfoEntityViewModel(SeriesListInputChannelViewProperties channel, IDictionaryAttributeCollectionSource attributeSource, ITitleGenerator titleGenerator, DateTimeOffset? vintage, IDbLanguageAccessor dbLanguageAccessor, IEntityRestrictionsDownloader entityRestrictions) : base(new StringWithTranslation(channel.Title), channel.OriginalSeries.ToEntity(), false, 0, false, false, false, false, attributeSource, titleGenerator, dbLanguageAccessor, entityRestrictions)
        {
            // The revision suffix is appended straight to the primary name, with no separator
            // added here.
            PrimaryNameWithRevision = channel.PrimaryName + channel.RevisionSuffix;
            Vintage = vintage;
            RevisionWarning = channel.RevisionWarning;
            // Only the first entity reference of the channel's result is read, and First throws if
            // the result has none; each macro argument there contributes one identifier, in order.
            Identifiers = channel.Result.EntityRefereces.First().MacroArguments.Select(a => a.Identifier).ToArray();
        }
    }
}
