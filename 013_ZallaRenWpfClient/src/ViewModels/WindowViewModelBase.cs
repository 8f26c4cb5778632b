using System.ComponentModel;
using System.Windows.Input;
using CommunityToolkit.Mvvm.Input;
using ZallaRen.Utilities;
using ZallaRen.WpfClient.Utilities;

namespace ZallaRen.WpfClient.ViewModels
{
    /// <summary>
    /// View model of a window: it holds its view, the state that IModalDialogHost loads and saves
    /// under ConfigurationName, and the help topic of the window. It stands on part 003's
    /// PropertyChangedBase, an ObservableObject, as the view models' [ObservableProperty] members need.
    /// </summary>
    public abstract class WindowViewModelBase<TView, TState> : ZallaRen.AnalyticsProperties.PropertyChangedBase, IWindowViewModel<TView, TState>
        where TView : IWindowView
    {
        private readonly IShowHelpTopic m_showHelp;
        private readonly string m_helpTopic;
        private TState m_state;

        protected WindowViewModelBase(TView view, string configurationName, IShowHelpTopic showHelp = null, string helpTopic = null)
        {
            View = view;
            ConfigurationName = configurationName;
            m_showHelp = showHelp;
            m_helpTopic = helpTopic;
            view.Closing += (s, e) =>
            {
                Closing?.Invoke(this, e);
                OnClosing(e);
            };
            HelpCommand = new RelayCommand(() => m_showHelp.Show(m_helpTopic), () => CanShowHelp);
        }

        public TView View { get; }

        /// <summary>
        /// Raised when the view is closing, before <see cref="OnClosing"/>; a handler may set Cancel.
        /// </summary>
        public event CancelEventHandler Closing;

        public string ConfigurationName { get; }

        /// <summary>
        /// Set by the dialog host before the view shows; OnStateSet applies it.
        /// </summary>
        public TState State
        {
            get => m_state;
            set
            {
                m_state = value;
                OnStateSet();
            }
        }

        public ICommand HelpCommand { get; }

        protected virtual bool CanShowHelp => m_showHelp != null && !string.IsNullOrEmpty(m_helpTopic);

        protected virtual void OnStateSet()
        {
        }

        /// <summary>
        /// Called when the view is closing; set Cancel to keep it open.
        /// </summary>
        public virtual void OnClosing(CancelEventArgs e)
        {
        }
    }

    /// <summary>
    /// A window view model whose state is only the window position.
    /// </summary>
    public abstract class WindowViewModelBase<TView> : WindowViewModelBase<TView, IWindowPositionConfiguration>
        where TView : IWindowView
    {
        protected WindowViewModelBase(TView view, string configurationName, IShowHelpTopic showHelp = null, string helpTopic = null)
            : base(view, configurationName, showHelp, helpTopic)
        {
        }
    }
}
