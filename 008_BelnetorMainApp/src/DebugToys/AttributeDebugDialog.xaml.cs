/*
 * Implements a WPF debug dialog for inspecting the attribute dictionary and downloaded entities.
 * The constructor fills the "attributeDictionary" resource view model from the attribute
 * collection source and the database manager's status, sorted by Id. The checkbox handlers filter
 * that same default view to client-side definitions, or remove the filter. The request button
 * downloads space-separated keys while bypassing the cache, and wraps each result with a title or
 * an error message in Entities. Hierarchy is built from the root attributes on first read, and
 * several handlers copy entities, value lists or tree items to the clipboard as tab-separated
 * text.
 */
using Microsoft.Win32;
using ZallaRen.Common.Entities;
using ZallaRen.Communication;
using ZallaRen.Communication.Download;
using ZallaRen.Communication.Entity;
using ZallaRen.Translations;
using Prism.Commands;
using ZallaRen.WpfClient.ViewModels;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.Utilities;
using ZallaRen;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using ZallaRen.WpfClient.Controls;
using ZallaRen.Common;

namespace Belnetor.MainApp.DebugToys
{
    public sealed partial class AttributeDebugDialog : Dialog
    {
        private readonly IEntityLoader m_loader;
        private readonly ITitleGenerator m_titleGenerator;
        private readonly IDictionaryAttributeCollectionSource m_attributeCollectionSource;
        private readonly DictionaryAttributeDatabaseManager m_manager;
        private readonly IResolver m_resolver;
        /// <summary>
        /// Backs the Entities property; each entity request clears it and refills it with one
        /// wrapper per downloaded key.
        /// </summary>
        private readonly ObservableCollection<EntityWrapper> m_entities = new ObservableCollection<EntityWrapper>();
        /// <summary>
        /// Lazy, so the scan for root attributes runs only when Hierarchy is first read, and then
        /// only once.
        /// </summary>
        private readonly Lazy<IEnumerable<AttributeDefinitionRelationshipViewModel>> m_lazyHiearachy;

        public AttributeDebugDialog(
            IEntityLoader loader,
            ITitleGenerator titleGenerator,
            IDictionaryAttributeCollectionSource attributeCollectionSource,
            DictionaryAttributeDatabaseManager manager,
            IResolver resolver)
        {
            m_attributeCollectionSource = attributeCollectionSource;
            m_manager = manager;
            m_resolver = resolver;
            m_loader = loader;
            m_titleGenerator = titleGenerator;

            m_lazyHiearachy = new Lazy<IEnumerable<AttributeDefinitionRelationshipViewModel>>(LoadHierarchy);
            // CopyAttributeCommand is a get-only property with no change notification, so it is
            // assigned before InitializeComponent sets up the bindings.
            CopyAttributeCommand = new DelegateCommand<object>(HandleCopyAttribute);

            InitializeComponent();
            // LoadDictionary looks up the "attributeDictionary" resource with FindResource, so it
            // must run after InitializeComponent.
            LoadDictionary();
        }

        public ICommand CopyAttributeCommand { get; }

        /// <summary>
        /// Expects an IList of EntityWrapper, such as a list's selected items; any other parameter
        /// is ignored. A failed download writes one line with the error text. A success writes
        /// "PrimName&lt;TAB&gt;name" and then one "key&lt;TAB&gt;value" line per value of each meta
        /// attribute, with a blank line after each entity. For example, a key Color with values red
        /// and blue yields two lines.
        /// </summary>
        private static void HandleCopyAttribute(object obj)
        {
            var entities = obj as IList;
            if (entities == null)
                return;

            var builder = new StringBuilder();
            foreach (EntityWrapper value in entities)
            {
                var entity = value.Entity;
                if (entity == null)
                {
                    builder.AppendLine(value.DownloadError.ToString());
                    continue;
                }
                builder.AppendFormat("{0}\t{1}", "PrimName", entity.PrimaryName);
                builder.AppendLine();
                foreach (var kv in entity.MetaAttributes)
                {
                    foreach (var v in kv.Value)
                    {
                        // Formats with the invariant culture so that numeric and date values are
                        // copied the same way whatever the UI culture is.
                        builder.AppendFormat(CultureInfo.InvariantCulture, "{0}\t{1}", kv.Key, v);
                        builder.AppendLine();
                    }
                }
                builder.AppendLine();
            }
            Clipboard.SetText(builder.ToString());
        }

        private void OnEntityRequestClick(object sender, RoutedEventArgs e)
        {
            m_entities.Clear();
            // Empty entries are removed, so repeated spaces do not produce empty keys.
            var keys = editEntityRequest.Text.Split(StringConstants.SpaceSeparator, StringSplitOptions.RemoveEmptyEntries);
            try
            {
                using (new WaitCursor())
                {
                    var i = 0;
                    // Blocks the UI thread on Result under the wait cursor. keys[i] labels the
                    // i-th result, so this pairing relies on the loader returning one result per
                    // key, in key order.
                    foreach (var result in Task.WhenAll(m_loader.DownloadEntitiesAndDeserializeAsync(keys, null, false, CachePreference.AvoidCache, System.Threading.CancellationToken.None)).Result)
                    {
                        string title;
                        EntityData entity;
                        DownloadException ex;
                        // Result returns true and fills entity on success; otherwise ex holds the
                        // download failure, and its message is shown as the title.
                        if (result.Result(out entity, out ex))
                        {
                            // Title generation is asynchronous and is also waited on
                            // synchronously.
                            title = m_titleGenerator.GetTitleForEntity(entity).Result;
                        }
                        else
                        {
                            title = ex.Message;
                        }
                        m_entities.Add(new EntityWrapper(keys[i], title, result));
                        ++i;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, including one raised through Result, is shown in full. Wrappers
                // added before the failure stay in the list.
                MessageBox.Show(ex.ToString(), "Error");
            }
        }

        public IList<EntityWrapper> Entities => m_entities;

        public IEnumerable<AttributeDefinitionRelationshipViewModel> Hierarchy => m_lazyHiearachy.Value;

        private void SortDictionaryClick(object sender, RoutedEventArgs e)
        {
            var viewModel = ((AttributeDictionaryViewModel)FindResource("attributeDictionary"));
            var view = CollectionViewSource.GetDefaultView(viewModel.Dictionary);
            // Clears any existing sort first, so Id ascending is the only sort, as after
            // LoadDictionary.
            view.SortDescriptions.Clear();
            view.SortDescriptions.Add(new System.ComponentModel.SortDescription("Id", System.ComponentModel.ListSortDirection.Ascending));
        }

        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            var viewModel = ((AttributeDictionaryViewModel)FindResource("attributeDictionary"));
            // GetDefaultView returns the same view for the same collection, so this filter acts on
            // the view that LoadDictionary sorted.
            var view = CollectionViewSource.GetDefaultView(viewModel.Dictionary);
            // Keeps only definitions whose IsClientSide is true; items that are not definition
            // view models are hidden.
            view.Filter = o => (o as DictionaryAttributeDefinitionViewModel)?.IsClientSide ?? false;
            view.Refresh();
        }

        private void CheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            var viewModel = ((AttributeDictionaryViewModel)FindResource("attributeDictionary"));
            var view = CollectionViewSource.GetDefaultView(viewModel.Dictionary);
            // A null filter shows every definition again; the sort stays.
            view.Filter = null;
            view.Refresh();
        }

        /// <summary>
        /// Refills the shared view model in place: it clears Dictionary, copies the manager's
        /// status fields, and wraps every definition with one language accessor resolved once for
        /// all of them.
        /// </summary>
        private void LoadDictionary()
        {
            using (new WaitCursor())
            {
                var dictionary = this.m_attributeCollectionSource.AttributeCollection;
                var viewModel = ((AttributeDictionaryViewModel)FindResource("attributeDictionary"));
                // The same collection instance is cleared and refilled, so bindings and its
                // default view stay attached.
                viewModel.Dictionary.Clear();

                var status = this.m_manager.GetStatus();
                viewModel.Version = status.Version;
                viewModel.LastUpdatedToken = status.UpdateToken;
                viewModel.LastFullReload = status.LastFullReload;
                viewModel.LastUpdated = status.LastUpdated;

                var dbLanguage = this.m_resolver.Resolve<IDbLanguageAccessor>();
                foreach (var def in dictionary)
                {
                    viewModel.Dictionary.Add(new DictionaryAttributeDefinitionViewModel(def, dbLanguage));
                }

                var view = CollectionViewSource.GetDefaultView(viewModel.Dictionary);
                view.SortDescriptions.Clear();
                view.SortDescriptions.Add(new System.ComponentModel.SortDescription("Id", System.ComponentModel.ListSortDirection.Ascending));
            }
        }

        /// <summary>
        /// SelectedValue is the selected view model, so the definition is taken from it. A raw
        /// DictionaryAttributeDefinition is also accepted.
        /// </summary>
        private void CopyAttributeDefinition(object sender, RoutedEventArgs e)
        {
            var definition = attributeList.SelectedValue as DictionaryAttributeDefinition
                ?? (attributeList.SelectedValue as DictionaryAttributeDefinitionViewModel)?.Definition;
            if (definition == null)
                return;

            // Definitions with skipped values get an explanatory message on the clipboard instead
            // of a value list.
            if (definition.AreValuesSkipped)
            {
                Clipboard.SetText("Cannot copy value list from " + definition.Id + " because it has AreValuesSkipped=true");
                return;
            }

            var builder = new StringBuilder();
            // The first line is "Id<TAB>Description", followed by one "Value<TAB>Description" line
            // per value.
            builder.AppendLine(definition.Id + "\t" + definition.Description);
            foreach (var value in definition.GetValueList())
            {
                builder.AppendLine(value.Value + "\t" + value.Description);
            }
            Clipboard.SetText(builder.ToString());
        }

        /// <summary>
        /// Builds one relationship view model per root attribute. It is called only through
        /// m_lazyHiearachy.
        /// </summary>
        private List<AttributeDefinitionRelationshipViewModel> LoadHierarchy()
        {
            var coll = m_attributeCollectionSource.AttributeCollection;
            var roots = coll.FindRootAttributes();
            var list = new List<AttributeDefinitionRelationshipViewModel>();
            foreach (var root in roots)
            {
                list.Add(new AttributeDefinitionRelationshipViewModel(m_attributeCollectionSource, root));
            }
            return list;
        }

        /// <summary>
        /// Copies only when Control is the sole modifier and C is down. For EntityWrapper items,
        /// ToString gives Name.
        /// </summary>
        private void CopyEntityAttribute(object sender, KeyEventArgs e)
        {
            var tree = sender as TreeView;
            if (tree?.SelectedItem == null)
                return;
            if (Keyboard.Modifiers == ModifierKeys.Control && Keyboard.IsKeyDown(Key.C))
                Clipboard.SetText(tree.SelectedItem.ToString());
        }
    }

    /// <summary>
    /// Holds the dictionary list and the database status shown by the dialog; setters go through
    /// UpdateProperty from ViewModelBase.
    /// </summary>
    public sealed class AttributeDictionaryViewModel : ViewModelBase
    {
        public AttributeDictionaryViewModel()
        {
            Dictionary = new ObservableCollection<DictionaryAttributeDefinitionViewModel>();
        }

        public ObservableCollection<DictionaryAttributeDefinitionViewModel> Dictionary { get; }

        public int Version { get => m_version; set => UpdateProperty(ref m_version, value); }

        public string LastUpdatedToken { get => m_lastUpdatedToken; set => UpdateProperty(ref m_lastUpdatedToken, value); }

        public DateTime LastFullReload { get => m_lastFullReload; set => UpdateProperty(ref m_lastFullReload, value); }

        public DateTime LastUpdated { get => m_lastUpdated; set => UpdateProperty(ref m_lastUpdated, value); }

        private int m_version;
        private string m_lastUpdatedToken;
        private DateTime m_lastFullReload;
        private DateTime m_lastUpdated;
    }

    /// <summary>
    /// Read-only wrapper that forwards definition properties for binding and adds a hierarchical
    /// value list.
    /// </summary>
    public sealed class DictionaryAttributeDefinitionViewModel
    {
        private readonly DictionaryAttributeDefinition m_definition;
        private readonly IDbLanguageAccessor m_dbLanguageAccessor;

        public DictionaryAttributeDefinitionViewModel(DictionaryAttributeDefinition definition, IDbLanguageAccessor dbLanguageAccessor)
        {
            m_definition = definition;
            m_dbLanguageAccessor = dbLanguageAccessor;
            // EntityRestrictions stays null when the definition has none; otherwise the
            // restrictions are joined with single spaces.
            if (m_definition.EntityRestrictions != null)
            {
                EntityRestrictions = string.Join(" ", m_definition.EntityRestrictions);
            }
        }

        /// <summary>
        /// Only values without parent values become roots; nested values come from each
        /// HierarhicalAttributeValue's Children.
        /// </summary>
        private List<HierarhicalAttributeValue> LoadValues()
        {
            var list = new List<HierarhicalAttributeValue>();
            foreach (var value in LoadValueList().Where(v => !v.HasParentValues))
            {
                list.Add(new HierarhicalAttributeValue(value));
            }
            return list;
        }

        private IEnumerable<DictionaryAttributeValue> LoadValueList()
        {
            // A definition with skipped values has no list, so a single placeholder value carrying
            // an explanatory description is returned instead.
            if (m_definition.AreValuesSkipped)
            {
                return new[]
                {
                    new DictionaryAttributeValue(
                        null,
                        m_definition,
                        "invalid",
                        -1212,
                        "Cannot list value skipped attribute definitions",
                        string.Empty,
                        m_dbLanguageAccessor)
                };
            }
            return m_definition.GetValueList();
        }

        /// <summary>
        /// Rebuilt on every read, because LoadValues is not cached.
        /// </summary>
        public IEnumerable<HierarhicalAttributeValue> ValueList => LoadValues();
        public TypeCode TypeCode => m_definition.TypeCode;
        public bool IsEntity => m_definition.IsEntity;
        public bool CanHaveMultipleValues => m_definition.CanHaveMultipleValues;
        public bool IsContributorEditable => m_definition.IsContributorEditable;
        public bool IsTranslatable => m_definition.IsTranslatable;
        public bool IsHiddenFromUser => m_definition.IsHiddenFromUser;
        public bool IsSearchable => m_definition.IsSearchable;
        public bool IsAlias => m_definition.IsAlias;
        public bool IsIndexed => m_definition.IsIndexed;
        public bool UseSingleValueInTitle => m_definition.UseSingleValueInTitle;
        public LinkType LinkType => m_definition.LinkType;
        public bool IsClientSide => m_definition.IsClientSide;
        public string Description => m_definition.Description;
        public string Comment => m_definition.Comment;
        public char? ListSeparator => m_definition.ListSeparator;
        public bool UsesValueList => m_definition.UsesValueList;
        public bool IsRecommendedToUsers => m_definition.IsRecommendedToUsers;
        public string Id => m_definition.Id;
        public int ServerId => m_definition.ServerId;
        public string Restriction => m_definition.Restriction;

        public string EntityRestrictions { get; }

        internal DictionaryAttributeDefinition Definition => m_definition;
    }
    public sealed class EntityWrapper : ViewModelBase
    {
        private readonly DownloadResult<IEntityData> m_downloadResult;

        /// <summary>
        /// Converts the typed download result into an IEntityData result so that both constructors
        /// store the same kind of result.
        /// </summary>
        public EntityWrapper(string name, string title, DownloadResult<EntityData> downloadResult)
            : this(name, title, downloadResult.With<IEntityData>(data => data))
        {

        }

        public EntityWrapper(string name, string title, DownloadResult<IEntityData> downloadResult)
        {
            Name = name;
            Title = title;
            m_downloadResult = downloadResult;
        }

        public override string ToString() => Name;

        /// <summary>
        /// Shows the error when there is one and otherwise the data, so a single bound property
        /// covers both outcomes.
        /// </summary>
        public object Value => m_downloadResult.DownloadError != null ? (object)m_downloadResult.DownloadError : m_downloadResult.Data;
        public IEntityData Entity => m_downloadResult.Data;
        public string Name { get; }
        public string Title { get; }
        public DownloadItemCacheStatus CacheStatus => m_downloadResult.CacheStatus;
        public Exception DownloadError => m_downloadResult.DownloadError;
    }
    /// <summary>
    /// Tree node over a dictionary attribute value whose children are created on first access.
    /// </summary>
    public sealed class HierarhicalAttributeValue
    {
        private readonly Lazy<List<HierarhicalAttributeValue>> m_lazyChildren;

        public HierarhicalAttributeValue(DictionaryAttributeValue value)
        {
            AttributeValue = value;
            m_lazyChildren = new Lazy<List<HierarhicalAttributeValue>>(() =>
            {
                // Returns null rather than an empty list when there are no sub-values.
                if (!value.HasSubValues) return null;
                // Capacity counts all sub-values, but only those with the same
                // AttributeDefinitionId as the parent are kept.
                var list = new List<HierarhicalAttributeValue>(value.SubValues.Count());
                foreach (var subvalue in value.SubValues.Where(v => v.AttributeDefinitionId == value.AttributeDefinitionId))
                {
                    list.Add(new HierarhicalAttributeValue(subvalue));
                }
                return list;
            });
        }

        public string Value => AttributeValue.Value?.ToString();
        public int ServerId => AttributeValue.ServerId;
        public string Description => AttributeValue.Description;
        public string Comment => AttributeValue.Comment;
        public List<HierarhicalAttributeValue> Children => m_lazyChildren.Value;
        public DictionaryAttributeValue AttributeValue { get; }
    }
    /// <summary>
    /// Presents a MetaAttributeCollection ordered by key; any other value passes through unchanged.
    /// It is one-way, so ConvertBack throws.
    /// </summary>
    public class MetaAttributeSorterConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is MetaAttributeCollection metas)
            {
                // OrderBy is deferred; the sorted sequence is enumerated when the binding reads
                // it.
                return metas
                    .OrderBy(v => v.Key);
            }
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Shared instance, so the converter can be referenced without declaring a resource.
        /// </summary>
        public static MetaAttributeSorterConverter Instance { get; } = new MetaAttributeSorterConverter();
    }
}
