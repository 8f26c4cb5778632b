/*
 * Builds MyListDataModel instances through NewList and checks them by saving with
 * SaveToXmlDocument, reopening with InitializeAsTimeSeriesList and reading the snapshot back as
 * MyListProperties through Read. The RequiredVersion tests compare the document's version with
 * ClientApplicationVersion, which defaults to 2.4. Fake answers interface calls from a table keyed
 * by member name; other test classes use it too. The last test feeds MyListsRepository a storage
 * built from it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Xml.Linq;
using Belnetor.MainApp.Modules.MyListsActivity;
using Belnetor.MainApp.Modules.MyListsActivity.ViewModels;
using Unity;
using Xunit;
using ZallaRen;
using ZallaRen.Analytics.Document;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Lists;
using ZallaRen.Common;
using ZallaRen.Communication;
using ZallaRen.FileStorage;

namespace Belnetor.Tests.MainApp
{
    /// <summary>
    /// The data of a list of My lists: a new list is written as the list document that the lists
    /// activity stores and reads back, a list of regions as an entity list, and the dirty flag
    /// follows the edits and their undo.
    /// </summary>
    public class MyListsTests
    {
        internal sealed class Application : IApplicationInformation
        {
            /// <summary>
            /// The default version 2.4 lies between the 2.3 and 2.5 that the RequiredVersion tests
            /// write; both members can be set on creation.
            /// </summary>
            public Version ClientApplicationVersion { get; init; } = new(2, 4);
            public bool IsDevelopmentBuild { get; init; }
            public string ClientApplicationName => "MainApp";
            public string ClientApplicationId => "mapp";
            public bool IsAutoUpdated => false;
            public bool? Is64BitPackage => true;
            public string HelpSubfolder => "mainapp";
            public bool UnpackTranslationsToMetaAttributeCollection => true;
        }

        /// <summary>
        /// One converter both writes the records and reads them back, and it logs to NullLogger.
        /// </summary>
        internal static readonly IConverter Converter = new ZallaRen.Common.Converter(ZallaRen.Common.Logging.NullLogger.Instance);

        /// <summary>
        /// A null application becomes a default Application. The same instance goes into the
        /// container and into the constructor, so both see the same version and build flag.
        /// </summary>
        internal static MyListDataModel NewList(Application application = null)
        {
            application ??= new Application();
            var container = new UnityContainer();
            container.RegisterInstance<IApplicationInformation>(application);
            return new MyListDataModel(new ZallaRen.Unity.UnityContainerAdapter(container), Converter, new RecordFactory(null), application);
        }

        /// <summary>
        /// The snapshot is wrapped with an empty Guid only so that it can be loaded as a
        /// MyListProperties record.
        /// </summary>
        internal static MyListProperties Read(MyListDataModel list) =>
            new AnalysisProperties(Guid.Empty, list.GetPropertiesSnapshot()).LoadRecord<MyListProperties>(Converter);

        [Fact]
        public void ANewChildListIsSavedAndOpenedWithItsNameKeyAndParent()
        {
            var list = NewList();
            var parent = new Mri("quanovel://server/client/lists/nordics.mbsf");
            // The new list is gdp, keyed by Region, with a parent list, its source id and the
            // region key se.
            list.InitializeAsNewTimeSeriesList("gdp", "Region", new SourceAwareMri(parent, "company"), "se");

            var opened = NewList();
            // The list is reopened from its saved document by a second, separate model.
            opened.InitializeAsTimeSeriesList(list.SaveToXmlDocument());

            var properties = Read(opened);
            Assert.Equal("gdp", properties.Name);
            Assert.Equal("se", properties.RegionKey);
            Assert.Equal(parent, properties.Parent);
            Assert.Equal("company", properties.ParentSourceId);
            Assert.Equal("Region", opened.KeyType);
            Assert.False(opened.IsEntityList);
            // A list just opened from a document starts clean.
            Assert.False(opened.IsDataDirty);
        }

        [Fact]
        public void AListOfRegionsIsSavedAsAnEntityListInItsOrder()
        {
            // The entity list's elements and attributes all sit in this namespace.
            XNamespace ns = "http://schemas.garderen.eu/2016/entitylist";
            var document = new XDocument(new XElement(ns + "EntityModel", new XAttribute(ns + "Name", "Region"),
                new XElement(ns + "Entity", new XAttribute(ns + "Name", "se"), new XAttribute(ns + "Description", "Sweden")),
                new XElement(ns + "Entity", new XAttribute(ns + "Name", "no"))));
            var list = NewList();
            list.InitializeAsEntityList("nordics", document);

            // Saving an entity list gives back the entity model document, not a list document.
            var saved = list.SaveToXmlDocument().Root!;

            Assert.True(list.IsEntityList);
            Assert.Equal("Region", list.KeyType);
            Assert.Equal(ns + "EntityModel", saved.Name);
            // The entities keep their order, and a missing Description reads as null.
            Assert.Equal(new[] { ("se", "Sweden"), ("no", null) },
                saved.Elements(ns + "Entity").Select(e => ((string)e.Attribute(ns + "Name"), (string)e.Attribute(ns + "Description"))));
        }

        [Fact]
        public void UndoingBackToTheSavedListClearsTheDirtyFlag()
        {
            var list = NewList();
            list.InitializeAsNewTimeSeriesList("gdp", null, null, null);
            // The snapshot is taken before any edit, as the state to return to.
            var saved = list.GetPropertiesSnapshot();

            var edited = new AnalysisProperties(Guid.Empty, saved);
            edited.StoreProperty("Description", "Growth");
            // Storing Description in a copy and handing it to UpdateManuscriptProperties marks the
            // list dirty.
            list.UpdateManuscriptProperties(edited);
            Assert.True(list.IsDataDirty);

            // Restoring the snapshot taken before the edit clears the flag again.
            list.RestorePropertiesSnapshot(saved);
            Assert.False(list.IsDataDirty);
        }

        [Fact]
        public void AListThatNeedsANewerClientIsRefused()
        {
            var list = NewList();
            list.InitializeAsNewTimeSeriesList("gdp", null, null, null);
            var document = list.SaveToXmlDocument();
            XNamespace ns = ZallaRen.Analytics.Lists.DownloadedListProperties.DocumentXmlNamespace;
            // 2.5 is above the default client version 2.4.
            document.Root!.Add(new XElement(ns + "RequiredVersion", "2.5"));

            // A normal client refuses the list with UserErrorException. A development build opens
            // the same document without error.
            Assert.Throws<UserErrorException>(() => NewList().InitializeAsTimeSeriesList(document));
            NewList(new Application { IsDevelopmentBuild = true }).InitializeAsTimeSeriesList(document);
        }

        [Fact]
        public void AListThatNeedsANewerClientStillNeedsItWhenSavedAgain()
        {
            var list = NewList();
            list.InitializeAsNewTimeSeriesList("gdp", null, null, null);
            var document = list.SaveToXmlDocument();
            XNamespace ns = ZallaRen.Analytics.Lists.DownloadedListProperties.DocumentXmlNamespace;
            // 2.3 is below 2.4, so the list opens.
            document.Root!.Add(new XElement(ns + "RequiredVersion", "2.3"));

            var opened = NewList();
            opened.InitializeAsTimeSeriesList(document);

            // The requirement is written again, unchanged, when the opened list is saved.
            Assert.Equal("2.3", (string)opened.SaveToXmlDocument().Root!.Element(ns + "RequiredVersion"));
        }
    
        /// <summary>
        /// A storage member answered from a table by member name (the getter of a property by its
        /// name); the tree reads only a few.
        /// </summary>
        public class Fake : DispatchProxy
        {
            /// <summary>
            /// Members is keyed by method name with "get_" removed. A call with no entry throws
            /// from the dictionary indexer.
            /// </summary>
            public Dictionary<string, Func<object[], object>> Members { get; set; }

            public static T Of<T>(Dictionary<string, Func<object[], object>> members)
            {
                // DispatchProxy.Create returns a T that is really a Fake. The cast goes through
                // object because T is not known to be Fake.
                var fake = DispatchProxy.Create<T, Fake>();
                ((Fake)(object)fake).Members = members;
                return fake;
            }

            /// <summary>
            /// A property getter such as get_Path is looked up as Path. The call's arguments are
            /// passed on, and the entry's return value is the result.
            /// </summary>
            protected override object Invoke(MethodInfo method, object[] args) =>
                Members[method.Name.Replace("get_", "")](args);
        }

        /// <summary>
        /// A file answers Path, Description (its file name without extension) and Metadata.
        /// </summary>
        private static IFileItem File(string path, FileMetadata metadata) => Fake.Of<IFileItem>(new()
        {
            ["Path"] = _ => new Mri(path),
            ["Description"] = _ => new Mri(path).FileNameWithoutExtension,
            ["Metadata"] = _ => metadata,
        });

        [Fact]
        public async Task TheListsTreeShowsChildListsUnderTheirParentAndAPlaceholderForAMissingParent()
        {
            const string folder = "quanovel://server/client/lists/company/";
            var regions = new Mri(folder + "nordics.mbsf");
            // The Region keyword marks nordics as a keyed list that child lists can hang under.
            var region = new FileMetadata(Keywords: new[] { "Region" });
            // gdp names nordics as its parent, and cpi names gone.mbndl, which is not in the
            // folder. unkeyed.mbsf has no metadata, and notes.txt has another extension.
            IFileItem[] files =
            {
                File(folder + "nordics.mbsf", region),
                File(folder + "gdp.mbndl", new FileMetadata { ListFileMeta = new ListFileMeta(new Mri(folder + "gdp.mbndl"), regions) }),
                File(folder + "cpi.mbndl", new FileMetadata { ListFileMeta = new ListFileMeta(new Mri(folder + "cpi.mbndl"), new Mri(folder + "gone.mbndl")) }),
                File(folder + "unkeyed.mbsf", new FileMetadata()),
                File(folder + "notes.txt", new FileMetadata()),
            };
            var directory = Fake.Of<IDirectoryItem>(new()
            {
                ["Path"] = _ => new Mri(folder),
                ["Description"] = _ => "Company",
                ["Id"] = _ => "company",
                ["SeriesPrefix"] = _ => "c",
                ["ListFiles"] = _ => Task.FromResult<IEnumerable<IFileItem>>(files),
            });
            // ListDirectories gives the folder only for StorageGroup.Lists.
            var storage = Fake.Of<IStorageRepository>(new()
            {
                ["ListDirectories"] = args => Task.FromResult<IEnumerable<IDirectoryItem>>(
                    (StorageGroup)args[0] == StorageGroup.Lists ? new[] { directory } : Array.Empty<IDirectoryItem>()),
            });

            // The single directory gives a single root; the null argument is unused on this path.
            var root = (await new MyListsRepository(storage, null, new MyListsLocalFolders()).Load()).Single();

            // The child lists do not appear at the top, and neither do unkeyed.mbsf and notes.txt.
            // The missing parent shows as a placeholder named after it.
            Assert.Equal(new[] { "gone [Missing]", "nordics" }, root.VisibleFiles.Select(f => f.Name));
            var parent = root.VisibleFiles.OfType<MyListsFileItemViewModel>().Single();
            // The primary name joins list:, the directory's series prefix c and the list name.
            Assert.Equal("list:c:nordics", parent.PrimaryName);
            Assert.Equal("gdp", parent.ChildLists.Single().Name);
            Assert.Equal("cpi", root.VisibleFiles.OfType<MissingParentFile>().Single().ChildLists.Single().Name);
        }
    }
}
