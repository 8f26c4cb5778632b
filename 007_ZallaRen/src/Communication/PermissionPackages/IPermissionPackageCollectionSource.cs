namespace ZallaRen.Communication.PermissionPackages
{
    using System.Threading.Tasks;


    /// <summary>
    /// Specifies a providers which provides the permission package collection.
    /// </summary>
    public interface IPermissionPackageCollectionSource
    {
        /// <summary>
        /// Gets the permission package collection.
        /// </summary>
        PermissionPackageCollection PermissionPackageCollection { get; }

        /// <summary>
        /// Starts loading the permission package collection and returns when the collection is loaded.
        /// </summary>
        Task<PermissionPackageCollection> PermissionPackageCollectionAsync { get; }
    }
}
