namespace ZallaRen.Communication.PermissionPackages
{
    /// <summary>
    /// Specifies a providers which provides the permission schema collection.
    /// </summary>
    public interface IPermissionSchemaCollectionSource
    {
        /// <summary>
        /// Gets the permission schema collection.
        /// </summary>
        PermissionSchemaCollection PermissionSchemaCollection { get; }
    }
}
