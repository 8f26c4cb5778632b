/*
 * Resolves the lists used by a series-list calculation. It loads the content of every list that
 * has a Source and copies each loaded or embedded definition onto the list that refers to it. It
 * validates the channel keys and expressions of embedded and inline lists, and links child lists
 * to their parents. Sourced lists are filled in before the pass over all lists, so their children
 * see the parent's final channels and error state. It returns a case-insensitive name index
 * together with the raw download results.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Analytics.Lists;
using ZallaRen.AnalyticsProperties.Analyses.SeriesList;
using ZallaRen.AnalyticsProperties.Lists;
using ZallaRen.Common.Extensions;
using ZallaRen.Communication;
using ZallaRen.Communication.Entity;

namespace ZallaRen.Analytics.Analyses.SeriesList
{
	public partial class RelativeReferenceHelper : IResolveRelativeReferences
	{
		public async Task<(Dictionary<string, ListPropertiesBase> dictionaryByName, IEnumerable<DownloadResult<IListProperties>> loadTask)> ResolveRelativeReferences(
			ListsProperties lists,
			CalculationContext calculationContext,
			CancellationToken cancellationToken,
			ObservableCollection<MyListProperties> embeddedLists,
			CalculationResult result)
		{
			var attributeCollection = await m_dictionaryAttributeCollectionSource.AttributeCollectionAsync.ConfigureAwait(false);
			var dictionaryByName = new Dictionary<string, ListPropertiesBase>(StringComparer.OrdinalIgnoreCase);
			// Only lists with a Source are loaded, and the results are paired back to these lists
			// by position in the Zip below.
			var unembeddedLists = lists.Lists.Where(l => l.Source != null).ToList();
			var unembeddedListsContent = await m_myListCatalog.LoadLists(unembeddedLists.Select(l => l.Source), calculationContext, cancellationToken).ConfigureAwait(false);
			foreach (var embeddedList in embeddedLists)
			{
				string validationError = await ListValidation.ValidateChannelKeys(embeddedList.KeyType, embeddedList.Channels, attributeCollection, m_entityCatalog, m_titleGenerator, calculationContext, cancellationToken).ConfigureAwait(false);
				if (!string.IsNullOrEmpty(validationError))
				{
					embeddedList.HasError = true;
					embeddedList.ToolTipError = validationError;
				}
				ListValidation.ValidateChannelExpressions(embeddedList.Channels, m_formulaProvider);
			}
			foreach (var (list, downloadResult) in unembeddedLists.Zip(unembeddedListsContent, ValueTuple.Create))
			{
				var embeddedList = (MyListProperties)downloadResult.Data;
				// If the download gave no data or data for a different SourceId, the embedded copy
				// with a matching SourceId is used. If there is none, the download error message
				// or "Not found" is recorded and the list is skipped with its channels unchanged.
				if (embeddedList == null || embeddedList.SourceId != list.SourceId)
				{
					var embedded = embeddedLists.FirstOrDefault(l => l.SourceId == list.SourceId);
					if (embedded == null)
					{
						var nameError = list.ToolTipError = downloadResult.DownloadError?.Message ?? "Not found";
						list.NameError = nameError;
						list.HasError = true;
						continue;
					}
					result.UsedEmbeddedLists.Add(embedded);
					embeddedList = embedded;
				}
				result.UsedInHouseLists.Add(embeddedList);
				// For .mbsf sources the display name comes from the file name, and the list is not
				// put into dictionaryByName in this branch.
				if (list.Source.FileExtension == ".mbsf")
				{
					list.Name = embeddedList.Name = list.Source.FileNameWithoutExtension;
					list.FullName = embeddedList.FullName ?? await m_myListTranslator.GetIdentifierFromPath(embeddedList.Source).ConfigureAwait(false);
				}
				else
				{
					list.FullName = embeddedList.FullName ?? await m_myListTranslator.GetIdentifierFromPath(embeddedList.Source).ConfigureAwait(false);
					list.Name = embeddedList.Name;
					// The indexer overwrites, so a later list whose FullName matches ignoring case
					// replaces an earlier one.
					dictionaryByName[list.FullName] = list;
				}
				list.ListType = embeddedList.ListType;
				list.KeyType = embeddedList.AttributeKey;
				list.Description = embeddedList.Description;
				list.DefaultDescription = embeddedList.DefaultDescription;
				list.Family = embeddedList.FullName;
				list.InUse = true;
				// The channels are replaced entirely by the loaded items, and the Cast throws if
				// any item is not a ListChannelProperties.
				list.Channels.Clear();
				list.Channels.AddRange(embeddedList.ListItems.Cast<ListChannelProperties>());
			}
			foreach (var list in lists.Lists)
			{
				if (list.Source == null)
				{
					AddToDictionary(dictionaryByName, list);
					string validationError = await ListValidation.ValidateChannelKeys(list.KeyType, list.Channels, attributeCollection, m_entityCatalog, m_titleGenerator, calculationContext, cancellationToken).ConfigureAwait(false);
					if (!string.IsNullOrEmpty(validationError))
					{
						list.HasError = true;
						list.ToolTipError = validationError;
					}
					if (list.RegionKey != null)
					{
						// Each channel gets as its default expression the entity returned for its
						// key under the list's region key.
						var regions = await m_defaultListExpressionProvider.GetEntities(list.Channels.Select(c => c.Key), list.RegionKey, cancellationToken).ConfigureAwait(false);
						list.Channels.ZipSafeAction(regions, (c, e) => { c.DefaultExpression = e; });
					}
					ListValidation.ValidateChannelExpressions(list.Channels, m_formulaProvider);
				}
				foreach (var child in list.ChildLists.Items)
				{
					AddToDictionary(dictionaryByName, child);
					child.Parent = list;
					if (list.HasError)
					{
						// Keeps a child's own name error and only marks it failed because of its
						// parent.
						if (child.NameError == null)
							child.NameError = "Parent list error: " + list.NameError;
						child.HasError = true;
					}
					// Each child channel's Parent is set to the matching channel of the parent
					// list.
					ListValidation.ValidateChildChannels<ChildListChannelProperties>(list.Channels, child.Channels, (parent, childChannel) => childChannel.Parent = parent);
					if (child.RegionKey != null)
					{
						// The lookup uses the parent list's channel keys but the child's own
						// region key.
						var regions = await m_defaultListExpressionProvider.GetEntities(list.Channels.Select(c => c.Key), child.RegionKey, cancellationToken).ConfigureAwait(false);
						child.Channels.ZipSafeAction(regions, (c, e) => { c.DefaultExpression = e; });
					}
					ListValidation.ValidateChannelExpressions(child.Channels, m_formulaProvider);
				}
			}
			return (dictionaryByName, unembeddedListsContent);
		}
	}
}
