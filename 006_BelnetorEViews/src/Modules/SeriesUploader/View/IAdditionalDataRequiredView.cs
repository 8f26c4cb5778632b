/*
 * Dialog view contract bound to the series uploader's additional-data-required view model.
 */
using Belnetor.EViews.Modules.SeriesUploader.ViewModel;
using ZallaRen.WpfClient;

namespace Belnetor.EViews.Modules.SeriesUploader.View
{
    public interface IAdditionalDataRequiredView : IDialogView<AdditionalDataRequiredViewModel>
    {
    }
}
