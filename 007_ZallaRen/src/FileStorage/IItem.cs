using ZallaRen.Common;
using System.Threading;
using System.Threading.Tasks;

namespace ZallaRen.FileStorage
{
    /// <summary>
    /// Common members of files and directories in virtual storage.
    /// </summary>
    public interface IItem
    {
        /// <summary>
        /// Tells files from directories without a type check.
        /// </summary>
        bool IsFile { get; }
        string Description { get; }
        Mri Path { get; }
        bool IsReadOnly { get; }
        /// <summary>
        /// Whether the item may be published.
        /// </summary>
        bool AllowsPublish { get; }

        /// <summary>
        /// Deletes this item.
        /// If there are shares and levels, this will throw an UserShareLevelDeleteException exception.
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        Task Delete(CancellationToken token);

        /// <summary>
        /// Move this item to Recycle Bin located in the root of the current directory if possible.
        /// This will throw an exception if this directory is currently in subscription.
        /// This will send a warning if there are shares.
        /// </summary>
        Task MoveToRecycleBin(CancellationToken token);

        /// <summary>
        /// Returns true if this item can be moved to Recycle Bin.
        /// </summary>
        bool CanBeMovedToRecycleBin { get; }

        /// <summary>
        /// Returns true if this item is inside the Recycle Bin.
        /// </summary>
        bool IsInRecycleBin { get; }

        /// <summary>
        /// Rename this item.
        /// This will send a warning if there are share levels.
        /// </summary>
        Task Rename(string name, CancellationToken token);
    }
}
