/*
 * Dialog window for the additional-data step. Its Model property is simply the DataContext:
 * setting it binds the view, and reading it casts back, giving null if the DataContext is anything
 * else.
 */
using ZallaRen.WpfClient;
using JetBrains.Annotations;
using ZallaRen.WpfClient.Controls;
using Belnetor.EViews.Modules.SeriesUploader.ViewModel;

namespace Belnetor.EViews.Modules.SeriesUploader.View
{
    public partial class AdditionalDataRequiredView : Dialog, IAdditionalDataRequiredView
    {
        public AdditionalDataRequiredView()
        {
            InitializeComponent();
        }

        [NotNull]
        public AdditionalDataRequiredViewModel Model
        {
            get => DataContext as AdditionalDataRequiredViewModel;
            set => DataContext = value;
        }
    }
}
