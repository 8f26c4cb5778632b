/*
 * Declares two contracts: one previews a discontinuation result when CanPreview allows it, and the
 * other shows a dialog.
 */
namespace Belnetor.MainApp.Modules.DiscontinuedEntities
{
  using Belnetor.MainApp.Modules.DiscontinuedEntities.ViewModels;

  public interface IDiscontinuedEntityPreviewer
  {
    bool CanPreview { get; }

    void ShowPreview(DiscontinuationEntityResult result);
  }

  public interface IDiscontinuedEntityInformationController
  {
    void ShowDialog();
  }
}
