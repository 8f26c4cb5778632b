/*
 * A storage location identified by a name, with a description.
 */
namespace ZallaRen.DataSeries
{
    public interface IStorageLocation
    {
        string Name { get; }

        string Description { get; }
    }
}
