/*
 * Defines a single predicate that decides, for one file item, whether it is included.
 */
using ZallaRen.FileStorage;

namespace ZallaRen.WpfClient.Modules.FileStore.ViewModels
{
    public interface IDirectoryFileInclusionDefinition
    {
        bool IsFileIncluded(IFileItem file);
    }
}
