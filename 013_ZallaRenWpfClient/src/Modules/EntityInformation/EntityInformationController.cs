/*
 * Keeps at most one entity information window open: each ShowInformation closes the current
 * window, resolves a new model, fills it and shows its view as a non-modal window.
 */
using System;
using System.Windows;
using ZallaRen.Common.Entities;
using ZallaRen.WpfClient.Modules.EntityInformation.ViewModel;

namespace ZallaRen.WpfClient.Modules.EntityInformation
{
    /// <summary>
    /// Shows an entity's attributes in an information window beside the browser; one window at a
    /// time, the next entity's replaces it.
    /// </summary>
    public sealed class EntityInformationController : IEntityInformationController
    {
        private readonly IResolver m_resolver;
        private EntityInformationViewModel? m_shown;

        public EntityInformationController(IResolver resolver)
        {
            m_resolver = resolver;
        }

        public void ShowInformation(MetaAttributeCollection meta, Action<EntityInformationViewModel> propertyAssigner)
        {
            Close();

            var model = m_resolver.Resolve<EntityInformationViewModel>();
            model.MetaAttributes = meta;
            // The assigner may be null; it runs before the window shows, so its values are in
            // place when the window first appears.
            propertyAssigner?.Invoke(model);

            m_shown = model;
            // The check keeps the Closed event of an older window from clearing a newer one; as
            // Close clears m_shown before closing, the event then finds no match.
            model.View.Closed += (_, _) =>
            {
                if (m_shown == model)
                    m_shown = null;
            };
            ((Window)model.View).Show();
        }

        public void Close()
        {
            var shown = m_shown;
            // Cleared before closing so the Closed handler finds nothing to clear and a second
            // Close does nothing.
            m_shown = null;
            shown?.View.Close();
        }
    }
}
