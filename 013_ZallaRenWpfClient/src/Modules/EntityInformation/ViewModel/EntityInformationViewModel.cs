using System.Collections.Generic;
using System.Linq;
using ZallaRen.Common.Entities;
using ZallaRen.WpfClient.ViewModels;

namespace ZallaRen.WpfClient.Modules.EntityInformation.ViewModel
{
    /// <summary>
    /// The model of the entity information dialog; IEntityInformationController hands it to the
    /// caller's assigner before the dialog shows.
    /// </summary>
    public sealed class EntityInformationViewModel : WindowViewModelBase<IEntityInformationView>
    {
        private MetaAttributeCollection m_metaAttributes = MetaAttributeCollection.Empty;

        public EntityInformationViewModel(IEntityInformationView view)
            : base(view, nameof(EntityInformationViewModel))
        {
            view.Model = this;
        }

        /// <summary>
        /// The entity's attributes that the dialog lists.
        /// </summary>
        public MetaAttributeCollection MetaAttributes
        {
            get => m_metaAttributes;
            set
            {
                if (UpdateProperty(ref m_metaAttributes, value))
                    OnPropertyChanged(nameof(Attributes));
            }
        }

        /// <summary>
        /// Each attribute with its values, as the dialog shows them.
        /// </summary>
        public IReadOnlyList<KeyValuePair<string, string>> Attributes =>
            MetaAttributes.Select(a => new KeyValuePair<string, string>(a.Key, string.Join(", ", a.Value))).ToList();
    }
}
