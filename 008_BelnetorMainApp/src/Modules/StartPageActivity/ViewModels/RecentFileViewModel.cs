/*
 * Recent-file entry: the base receives only the Mri of the wrapped PinnableMri, while the full
 * value and its description stay available through ValueDescription.
 */
using ZallaRen.AnalyticsProperties;
using ZallaRen.WpfClient.Modules.FileStore.ViewModels;
using ZallaRen.WpfClient.Utilities;

namespace Belnetor.MainApp.Modules.StartPageActivity.ViewModels
{
    public sealed class RecentFileViewModel : FileViewModelBase
    {
        public RecentFileViewModel(ValueDescription<PinnableMri> valueDescription)
            : base(valueDescription.Value.Mri)
        {
            ValueDescription = valueDescription;
        }

        public ValueDescription<PinnableMri> ValueDescription { get; }
    }
}
