/*
 * Builds the My Lists folder trees, one per storage directory in the Lists group, and then links
 * each child list to its parent file. Directories are read concurrently, and each one yields a
 * root view model. Under that root, intermediate folders are created on demand from file paths and
 * from the configured local folders. A second pass runs across all the trees. It attaches each
 * child list to its real parent, or to a linked, inaccessible or missing placeholder. Last, it
 * sorts every folder's files and exposes only the top-level ones as visible.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;
using ZallaRen.Communication;
using ZallaRen.FileStorage;
using ZallaRen.Utilities;
using ZallaRen.WpfClient.Utilities;
using Belnetor.MainApp.Modules.MyListsActivity.ViewModels;

namespace Belnetor.MainApp.Modules.MyListsActivity
{
    public sealed class MyListsRepository
    {
        private readonly IStorageRepository m_storageRepository;
        private readonly MyListToolTipProvider m_toolTipProvider;
        private readonly MyListsLocalFolders m_localFolders;

        public MyListsRepository(
            IStorageRepository storageRepository,
            MyListToolTipProvider toolTipProvider,
            MyListsLocalFolders localFolders)
        {
            m_storageRepository = storageRepository;
            m_toolTipProvider = toolTipProvider;
            m_localFolders = localFolders;
        }


        /// <summary>
        /// A null cachePreference falls back to DownloadIfExpired, and the same preference is used
        /// for listing directories and their files.
        /// </summary>
        public async Task<IReadOnlyList<MyListsDirectoryViewModel>> Load(CachePreference? cachePreference = null)
        {
            var actualCachePreference = cachePreference ?? CachePreference.DownloadIfExpired;
            // Task.WhenAll returns the roots in the same order as the listed directories, so repos
            // follows the storage order.
            var repos = await Task.WhenAll((await m_storageRepository.ListDirectories(StorageGroup.Lists, actualCachePreference).ConfigureAwait(false))
                .Select(async directory =>
                {
                    // Keeps .mbsf files only when their sole keyword is "Region", plus every
                    // .mbndl file; for example, an .mbsf file with no keywords or two keywords is
                    // dropped.
                    var files = (await directory.ListFiles(actualCachePreference).ConfigureAwait(false))
                        .Where(f => (f.Path.FileExtension == ".mbsf" && f.Metadata.Keywords?.Count == 1 && f.Metadata.Keywords[0] == "Region") ||
                                    f.Path.FileExtension == ".mbndl")
                        .Select(f => new MyListsFileItemViewModel(f, f.Metadata, directory, m_toolTipProvider))
                        .ToList();

                    var root = new MyListsDirectoryViewModel(directory, directory.Description, directory.Path);
                    // Maps each folder path to its view model so that files and folders sharing a
                    // path reuse one node; the root is seeded under the directory's own path.
                    var tree = new Dictionary<Mri, MyListsDirectoryViewModel>
                    {
                        { directory.Path, root }
                    };

                    // Adds dir to its parent's children in sorted position. If the parent is not
                    // yet in the tree, it creates that parent, registers it and recurses, until it
                    // reaches an ancestor already present.
                    void InsertInParentDirectory(MyListsDirectoryViewModel dir)
                    {
                        var parentPath = dir.Path.ParentPath();
                        if (tree.TryGetValue(parentPath, out var parent))
                        {
                            // Finds the first child that sorts after dir, and inserting at that
                            // index puts dir just before it; with children A1 and A3, A2 gets
                            // index 1, giving A1, A2, A3.
                            var insertAfter = parent.Children.IndexOf(x => x.NumericallyOrderableName.CompareTo(dir.NumericallyOrderableName) > 0);
                            if (insertAfter != -1)
                            {
                                parent.Children.Insert(insertAfter, dir);
                            }
                            else
                            {
                                parent.Children.Add(dir);
                            }
                        }
                        else
                        {
                            InsertInParentDirectory(tree[parentPath] = new MyListsDirectoryViewModel(directory, parentPath.UnescapeSegmentNames().Last(), parentPath, new[] { dir }));
                        }
                    }

                    foreach (var file in files)
                    {
                        // Files are grouped by the parent of their virtual path, which can be
                        // deeper than the storage directory itself.
                        var filePath = file.VirtualPath.ParentPath();
                        if (tree.TryGetValue(filePath, out var vm))
                        {
                            vm.AllFiles.Add(file);
                            continue;
                        }

                        // The first file seen in a new folder seeds that folder's file collection,
                        // and later files in the same folder take the branch above.
                        InsertInParentDirectory(tree[filePath] = new MyListsDirectoryViewModel(directory, filePath.UnescapeSegmentNames().Last(), filePath, null,
                            new ObservableCollection<MyListsFileItemViewModelBase>
                            {
                                file
                            }));
                    }


                    // Only local folders inside this root and not already created from files are
                    // added, so they appear as empty folders.
                    foreach (var localFolder in m_localFolders.Folders)
                    {
                        if (root.Path.IsParentOfOrSame(localFolder) && !tree.ContainsKey(localFolder))
                        {
                            InsertInParentDirectory(tree[localFolder] = new MyListsDirectoryViewModel(directory, localFolder.UnescapeSegmentNames().Last(), localFolder));
                        }
                    }

                    return root;
                })).ConfigureAwait(false);

            // Flattens every folder of every tree so that parent lookup and linking work across
            // repositories.
            var folders = repos.SelectRecursive(d => d.LocalChildren).ToList();
            // Indexes all non-child files by path; the paths must be unique, or ToDictionary
            // throws.
            var allParentsLookup = folders.SelectMany(d => d.AllFiles).Where(f => !f.IsChild).Cast<MyListsFileItemViewModel>().ToDictionary(f => f.Path);
            foreach (var folder in folders)
            {
                // Per folder, each parent path gets at most one placeholder, which collects all
                // the children that refer to it.
                var linkedAndMissing = new Dictionary<Mri, MyListsFileItemViewModelBase>();
                // Iterates over a copy, since placeholder files are added to folder.AllFiles
                // inside this loop.
                foreach (var file in folder.AllFiles.Where(f => f.IsChild).Cast<MyListsFileItemViewModel>().ToList())
                {
                    if (allParentsLookup.TryGetValue(file.Parent, out var parent))
                    {
                        // Both source ids are set and differ, so the child is shown under an
                        // inaccessible placeholder instead of the found parent.
                        if (parent.SourceId != null && file.ParentSourceId != null && parent.SourceId != file.ParentSourceId)
                        {
                            folder.AllFiles.Add(file.ParentFile = linkedAndMissing[file.Parent] = new InaccessibleParentFile(file.Parent.FileNameWithoutExtension, file.Parent, file));
                        }
                        else if (folder.Path == parent.VirtualPath.ParentPath())
                        {
                            // Parent and child sit in the same folder, so the child attaches
                            // directly to the real parent file.
                            parent.ChildLists.Add(file);
                            file.ParentFile = parent;
                        }
                        else
                        {
                            // The parent lives in another folder, so a LinkedParentFile carrying
                            // the parent's formatted location stands in for it here.
                            if (!linkedAndMissing.TryGetValue(file.Parent, out var virtualParent))
                            {
                                var parentLocation = await m_storageRepository.FormatPath(parent.VirtualPath).ConfigureAwait(false);
                                var segments = await m_storageRepository.GetFormattedSegments(parent.VirtualPath).ConfigureAwait(false);
                                folder.AllFiles.Add(virtualParent = linkedAndMissing[file.Parent] = new LinkedParentFile(parent, parentLocation, file, segments.LastOrDefault(), m_toolTipProvider));
                            }
                            else
                            {
                                virtualParent.ChildLists.Add(file);
                            }

                            file.ParentFile = virtualParent;
                        }

                        continue;
                    }

                    // No file has the child's parent path, so the child is grouped under a
                    // MissingParentFile named after that path.
                    if (!linkedAndMissing.TryGetValue(file.Parent, out var missingParent))
                    {
                        folder.AllFiles.Add(missingParent = linkedAndMissing[file.Parent] = new MissingParentFile(file.Parent.FileNameWithoutExtension, file.Parent, file));
                    }
                    else
                    {
                        missingParent.ChildLists.Add(file);
                    }

                    file.ParentFile = missingParent;
                }

                // Placeholders were appended out of order, so sorting after linking puts them
                // among the other files by name.
                folder.AllFiles.Sort(x => x.NumericallyOrderedName);
                // Only top-level files and placeholders are visible; child lists are reached
                // through their parent's ChildLists.
                folder.VisibleFiles.AddRange(folder.AllFiles.Where(f => !f.IsChild));
            }

            return repos;
        }
    }
}
