namespace Belnetor.Excel.Modules.Overview.ViewModel
{
    using System;
    using System.ComponentModel;
    using ZallaRen.Templates;

    /// <summary>
    /// View model that represents <see cref="TemplateReference"/>.
    /// </summary>
    public sealed class TemplateReferenceViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// The template.
        /// </summary>
        private readonly TemplateReference m_template;

        /// <summary>
        /// Initializes a new instance of the <see cref="TemplateReferenceViewModel"/> class.
        /// </summary>
        /// <param name="templateReference">The template reference.</param>
        /// <param name="groupDescription">The group description.</param>
        public TemplateReferenceViewModel(TemplateReference templateReference, string groupDescription)
        {
            // A null reference is rejected here, so Definition and Source can always be read.
            m_template = templateReference ?? throw new ArgumentNullException(nameof(templateReference));
            GroupDescription = groupDescription;
        }

        /// <summary>
        /// Gets the template definition.
        /// </summary>
        /// <value>The template definition.</value>
        public TemplateDefinition Definition => m_template.Definition;

        /// <summary>
        /// Gets the template source.
        /// </summary>
        public string Source => m_template.Source;

        /// <summary>
        /// Gets the group description.
        /// </summary>
        public string GroupDescription { get; private set; }

        /// <summary>
        /// The accessors do nothing: the properties never change after construction, so no
        /// notification is needed, and the empty event still satisfies WPF binding.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { }
            remove { }
        }
    }
}
