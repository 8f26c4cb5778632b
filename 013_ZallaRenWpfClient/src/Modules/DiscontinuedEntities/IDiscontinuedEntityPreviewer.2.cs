/*
 * Contract for previewing a discontinuation result, with a flag reporting whether preview is
 * possible.
 */
namespace ZallaRen.WpfClient.Modules.DiscontinuedEntities
{
    public interface IDiscontinuedEntityPreviewer
    {
        bool CanPreview { get; }
        void ShowPreview(DiscontinuationEntityResult result);
    }
}
