namespace ZallaRen.FileStorage
{
    /// <summary>
    /// The storage provider of the Quanovel server (the published assets and chart resources live
    /// there), as opposed to any other provider the repository may hold.
    /// </summary>
    public interface IQuanovelStorageProvider : IStorageProvider
    {
    }
}
