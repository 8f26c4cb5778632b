/*
 * Tells callers that discontinued entities cannot be previewed here; a preview request does
 * nothing.
 */
using ZallaRen.WpfClient.Modules.DiscontinuedEntities;

namespace Belnetor.Excel.Utilities
{
  public sealed class ExcelDiscontinuedEntityPreviewer : IDiscontinuedEntityPreviewer
  {
    bool IDiscontinuedEntityPreviewer.CanPreview => false;

    void IDiscontinuedEntityPreviewer.ShowPreview(DiscontinuationEntityResult result)
    {
    }
  }
}
