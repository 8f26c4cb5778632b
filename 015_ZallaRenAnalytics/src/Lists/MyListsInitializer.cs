/*
 * Prepares saved lists for use by validating channel keys and expressions, reloading
 * region-specific default expressions, downloading each channel's entity and building descriptions
 * from the entities' title attributes. A child list goes through the Load overload that takes a
 * parent and a standalone list through the other, and both end in LoadInternal. Problems found are
 * recorded on the list and its channels (HasError, ToolTipError, ParentError, ExpressionError).
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.AnalyticsProperties.Analyses.SeriesList;
using ZallaRen.AnalyticsProperties.Lists;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Translations;
using ZallaRen.Common.Utilities;
using ZallaRen.Communication;
using ZallaRen.Communication.Entity;
using ZallaRen.DataSeries;
using ZallaRen.DataSeries.FormulaLanguage;

namespace ZallaRen.Analytics.Lists
{
    public class MyListsInitializer
    {
        /// <summary>
        /// Value of an entity's "EntityState" meta attribute that LoadInternal treats as deleted,
        /// marking the channel as discontinued.
        /// </summary>
        private const int DeletedEntityState = 4;

        private readonly IDictionaryAttributeCollectionSource dictionaryAttributeCollectionSource;
        private readonly FormulaProvider formulaProvider;
        private readonly DefaultListExpressionProvider defaultListExpressionProvider;
        private readonly IEntityCatalog entityCatalog;
        private readonly ITitleGenerator titleGenerator;

        public MyListsInitializer(IDictionaryAttributeCollectionSource dictionaryAttributeCollectionSource,
                                  FormulaProvider formulaProvider,
                                  DefaultListExpressionProvider defaultListExpressionProvider,
                                  IEntityCatalog entityCatalog,
                                  ITitleGenerator titleGenerator)
        {
            this.dictionaryAttributeCollectionSource = dictionaryAttributeCollectionSource;
            this.formulaProvider = formulaProvider;
            this.defaultListExpressionProvider = defaultListExpressionProvider;
            this.entityCatalog = entityCatalog;
            this.titleGenerator = titleGenerator;
        }
        /// <summary>
        /// Validates the child's channels against the parent's, using the entity-parent rule when
        /// the parent has a ListType, and passes CopyKeyProperties as the per-channel copy
        /// callback.
        /// </summary>
        public async Task Load(MyListProperties list, MyListProperties parentList, CalculationContext calculationContext, CancellationToken cancellationToken)
        {           
            if (parentList.ListType == null)
            {
                ListValidation.ValidateChildChannels(parentList.Channels, list.Channels, CopyKeyProperties);
            }
            else
            {
                ListValidation.ValidateChildChannelsForEntityParent(parentList.Channels, list.Channels, CopyKeyProperties);
            }

            if (list.RegionKey != null)
            {
                // Reload Expressions on Children as this may
                //have been used for different region.
                IEnumerable<string> expressions = await this.defaultListExpressionProvider.GetEntities(parentList.Channels.Select(c => c.Key), list.RegionKey, cancellationToken).ConfigureAwait(false);
                list.Channels.ZipSafeAction(expressions, (c, e) => c.DefaultExpression = e);
            }

            list.ParentList = parentList;
            // The first parent channel with a KeyError supplies the error, e.g. "Unknown key"
            // becomes "Error in parent: Unknown key"; LoadInternal later turns this into HasError.
            list.ParentError = parentList.Channels.FirstOrDefault(c => c.KeyError != null)?.KeyError;
            if (list.ParentError != null)
                list.ParentError = "Error in parent: " + list.ParentError;

            // LoadInternal runs with CancellationToken.None, so the caller's token does not stop
            // its entity downloads or title assembly.
            await this.LoadInternal(list, calculationContext, CancellationToken.None).ConfigureAwait(false);
        }

        public async Task Load(MyListProperties list, CalculationContext calculationContext, CancellationToken cancellationToken)
        {
            // we know that these calls are shortcut and don't actually go to Talrotro,
            // so don't cancel them if the user cancels the download.
            IDictionaryAttributeCollection attributeCollection = await this.dictionaryAttributeCollectionSource.AttributeCollectionAsync.ConfigureAwait(false);

            // A non-empty result flags the list and shows the message as its tooltip; loading
            // still continues.
            string keyError = await ListValidation.ValidateChannelKeys(list.KeyType, list.Channels, attributeCollection, this.entityCatalog, this.titleGenerator, calculationContext, cancellationToken).ConfigureAwait(false);

            if (!string.IsNullOrEmpty(keyError))
            {
                list.HasError = true;
                list.ToolTipError = keyError;
            }

            // A standalone list is its own family, so Family takes the list's full name.
            list.Family = list.FullName;

            if (list.RegionKey != null)
            {
                // Reload Expressions on Children as this may
                //have been used for different region.
                IEnumerable<string> expressions = await this.defaultListExpressionProvider.GetEntities(list.Channels.Select(c => c.Key), list.RegionKey, cancellationToken).ConfigureAwait(false);
                list.Channels.ZipSafeAction(expressions, (c, e) => c.DefaultExpression = e);
            }
            await this.LoadInternal(list, calculationContext, CancellationToken.None).ConfigureAwait(false);
        }

        /// <summary>
        /// Expression validation, entity download and description building happen only for lists
        /// without a ListType; lists with one only get the parent-error flag and the name fallback
        /// for their description.
        /// </summary>
        public async Task LoadInternal(MyListProperties list, CalculationContext calculationContext, CancellationToken cancellationToken)
        {
            // Validate and get Cataog for channels.
            if (list.ListType == null)
            {
                ListValidation.ValidateChannelExpressions(list.Channels, this.formulaProvider);
            }

            if (list.ListType == null)
            {
                // Take channels that are still successfully inside this list and create tasks to get their metaAttributes.
                // Once we have all meta attributes , send them to the AssembleTitle method and get back the sets of Unique Attributes.
                // If we have unique attributes for every channel, build the titleWithMetadata object for the channel descrription which not just 
                // contains those attributes, but is also ordered correctly.

                // Firstly Filtered Channels so we skip failed channels.
                List<ListChannelProperties> channels = list.Channels.Where(c => c.ExpressionError == null).ToList();

                // Downloads are paired with the filtered channels by position, so the catalog's
                // tasks are expected in the same order as the names passed in.
                IEnumerable<Task<DownloadResult<IEntity>>> downloadTask = this.entityCatalog.LoadEntitiesAsync(channels.Select(x => x.ActualIdentifier.Name), calculationContext, cancellationToken);
                var entities = new List<(IEntity, ListChannelProperties)>();
                // Await downloads
                foreach ((Task<DownloadResult<IEntity>> by, ListChannelProperties channel) in downloadTask.Zip(channels, (by, channel) => (by, channel)))
                {
                    // Each download is awaited in turn; a failed one appends its message to the
                    // channel's expression, e.g. "A+B : not found", and leaves that channel out of
                    // title generation.
                    DownloadResult<IEntity> result = await by.ConfigureAwait(false);
                    if (result.DownloadError != null)
                    {
                        channel.ExpressionError = channel.ActualExpression + " : " + result.DownloadError.Message;
                    }
                    else
                    {
                        //Save all successful entities and channels into one valuetuple.
                        entities.Add((result.Data, channel));
                    }
                }
                // Take the Meta Attributes of all entities and generate the common and unique Title Attribtues.
                TitleAttributeConstructorResult titleAttributes = await this.titleGenerator.GetCommonAndUniqueTitleAttributesForEntities(
                    LayoutType.TimeSeries.ToString(),
                    entities.Select(r => r.Item1.MetaAttributes),
                    null, /* title attributes */
                    default(EmptyTitleTreatment),
                    cancellationToken).ConfigureAwait(false);

                // Attributes shared by all loaded entities become the list's default description.
                string defaultDesc = await this.titleGenerator.AssembleTitle(titleAttributes.CommonAttributes, null, CultureInfo.CurrentCulture, null, cancellationToken).ConfigureAwait(false);
                list.DefaultDescription = defaultDesc;
                list.DefaultDescriptionAttributes = new TitleWithMetadata(titleAttributes.CommonAttributes.AsReadOnlyList(), list.DefaultDescription);
                //Loop over all channel entities in order.
                foreach (((IEntity entity, ListChannelProperties channel) entityChannel, List<TitleValue> uniqueAttributes) in entities.Zip(titleAttributes.UniqueAttributeSets, (entityChannel, unique) => (entityChannel, unique)))
                {
                    //Get the unique Description
                    ListChannelProperties channel = entityChannel.channel;

                    // Always do Description.
                    string desc = await this.titleGenerator.AssembleTitle(uniqueAttributes, null, CultureInfo.CurrentCulture, null, cancellationToken).ConfigureAwait(false);
                    channel.Description = desc;



                    // Without a key type, the channel's default key description is built from the
                    // same unique attributes as its Description.
                    if (list.KeyType == null)
                    {
                        string actualKeyDescription = await this.titleGenerator.AssembleTitle(uniqueAttributes, null, CultureInfo.CurrentCulture, null, cancellationToken).ConfigureAwait(false);
                        entityChannel.channel.DefaultKeyDescription = new TitleWithMetadata(uniqueAttributes.AsReadOnlyList(), actualKeyDescription);
                    }

                    // Mark channels whose entity has been deleted as discontinued.
                    if (entityChannel.entity.MetaAttributes.TryGetFirstValue<int>("EntityState", out int state) && state == DeletedEntityState)
                    {
                        entityChannel.channel.IsDiscontinued = true;
                    }

                }

            }

            if (list.ParentError != null)
            {
                list.HasError = true;
            }

            // Falls back to the list name when no common attributes gave a title or when nothing
            // set a description, e.g. for lists with a ListType.
            if (string.IsNullOrEmpty(list.DefaultDescription))
            {
                list.DefaultDescription = list.Name;
                list.DefaultDescriptionAttributes = new TitleWithMetadata(list.Name);
            }
        }

        /// <summary>
        /// Copies the five key-related fields (description, error, value, index, key) from one
        /// channel to another; handed to the child-channel validation as its copy callback.
        /// </summary>
        internal static void CopyKeyProperties(ListChannelProperties source, ListChannelProperties target)
        {
            target.ActualKeyDescription = source.ActualKeyDescription;
            target.KeyError = source.KeyError;
            target.KeyValue = source.KeyValue;
            target.Index = source.Index;
            target.Key = source.Key;
        }
    }
}
