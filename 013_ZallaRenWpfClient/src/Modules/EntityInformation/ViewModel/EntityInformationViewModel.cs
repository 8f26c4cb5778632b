using ZallaRen.WpfClient.ViewModels;

namespace ZallaRen.WpfClient.Modules.EntityInformation.ViewModel
{
    /// <summary>
    /// The model of the entity information dialog; IEntityInformationController hands it to the
    /// caller's assigner before the dialog shows.
    /// </summary>
    public sealed class EntityInformationViewModel : WindowViewModelBase<IEntityInformationView>
    {
        public EntityInformationViewModel(IEntityInformationView view)
            : base(view, nameof(EntityInformationViewModel))
        {
            view.Model = this;
        }
    }
}
