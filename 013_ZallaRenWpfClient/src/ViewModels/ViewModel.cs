using System;
using Prism;
using ZallaRen.AnalyticsProperties;

namespace ZallaRen.WpfClient.ViewModels
{
    /// <summary>
    /// View model of a view (the view takes the model itself); the region that shows the view
    /// tells it through IsActive whether it is the active one.
    /// </summary>
    public abstract class ViewModel<TView> : PropertyChangedBase, IActiveAware
    {
        private bool m_isActive;

        protected ViewModel(TView view)
        {
            View = view;
        }

        public TView View { get; }

        public bool IsActive
        {
            get => m_isActive;
            set
            {
                if (m_isActive == value)
                    return;

                m_isActive = value;
                OnIsActiveChanged(value);
            }
        }

        public event EventHandler IsActiveChanged;

        protected virtual void OnIsActiveChanged(bool newValue)
        {
            OnPropertyChanged(nameof(IsActive));
            IsActiveChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
