/*
 * Puts off building the real TView until the model becomes active. Until then the control shows an
 * empty DataTemplate, and the model is kept as DataContext. Setting Model to an IActiveAware
 * subscribes to IsActiveChanged. The first activation unsubscribes, drops the placeholder template
 * and creates the view with the current Model. After the view exists, further model assignments
 * are passed straight to it.
 */
using Prism;
using System;
using System.Windows;
using System.Windows.Controls;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Controls;

namespace Belnetor.MainApp.Controls
{
    public sealed class DelayLoadView<TModel, TView> : ContentControl, IView<TModel>
        where TModel : class
        where TView : IView<TModel>, new()
    {
        public DelayLoadView()
        {
            ContentTemplate = new DataTemplate();
        }

        public TModel Model
        {
            get => DataContext as TModel;
            set
            {
                // Detach from the previous model first, so that its later activation cannot build
                // a view for a model no longer shown.
                if (DataContext is IActiveAware activeAware)
                {
                    activeAware.IsActiveChanged -= HandleActiveChanged;
                }

                DataContext = value;

                if (Content is TView view)
                {
                    view.Model = value;
                }
                else if (value is IActiveAware newActiveAware)
                {
                    newActiveAware.IsActiveChanged += HandleActiveChanged;
                    // A model that is already active builds the view immediately, because
                    // IsActiveChanged will not fire for a state it is already in.
                    if (newActiveAware.IsActive)
                    {
                        HandleActiveChanged(newActiveAware, EventArgs.Empty);
                    }
                }
            }
        }

        private void HandleActiveChanged(object sender, EventArgs e)
        {
            if (sender is IActiveAware activeAware)
            {
                if (!activeAware.IsActive)
                {
                    return;
                }

                // Unsubscribing here ensures the view is built only once per model, even if
                // activity toggles again.
                activeAware.IsActiveChanged -= HandleActiveChanged;
            }

            ContentTemplate = null;

            var view = new TView
            {
                Model = Model
            };

            Content = view;
        }
    }
}
