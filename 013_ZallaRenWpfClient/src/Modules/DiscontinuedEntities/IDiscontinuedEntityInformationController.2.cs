/*
 * Declares one method that shows a dialog for a replacer, with settings optional.
 */
namespace ZallaRen.WpfClient.Modules.DiscontinuedEntities;

public interface IDiscontinuedEntityInformationController
{
    void ShowDialog(IDiscontinuedSeriesReplacer target, DiscontinuedDialogSettings? settings = null);
}
