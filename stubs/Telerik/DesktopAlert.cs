// Stand-in for Telerik UI for WPF (RadDesktopAlert): a small notice window in the corner of the
// screen that runs its command when clicked and closes after its show duration.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace Telerik.Windows.Controls
{
    public class RadDesktopAlert : HeaderedContentControl
    {
        public RadDesktopAlert()
        {
            Office2013Palette.Palette.Apply(this);
            Padding = new Thickness(8);
        }

        public ICommand? Command { get; set; }

        /// <summary>Milliseconds the alert stays on the screen.</summary>
        public int ShowDuration { get; set; } = 5000;

        public object? Icon { get; set; }

        public double IconColumnWidth { get; set; }

        public Thickness IconMargin { get; set; }

        internal UIElement CreateLayout()
        {
            var grid = new Grid();
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(IconColumnWidth) });
            grid.ColumnDefinitions.Add(new ColumnDefinition());
            var icon = new ContentPresenter { Content = Icon, Margin = IconMargin, VerticalAlignment = VerticalAlignment.Top };
            var text = new StackPanel
            {
                Children =
                {
                    new ContentPresenter { Content = Header, Margin = new Thickness(0, 0, 0, 4) },
                    new ContentPresenter { Content = Content },
                },
            };
            Grid.SetColumn(text, 1);
            grid.Children.Add(icon);
            grid.Children.Add(text);
            return grid;
        }
    }

    /// <summary>Shows desktop alerts, one at a time, above the bottom right corner of the work area.</summary>
    public class RadDesktopAlertManager
    {
        private Window? m_window;
        private RadDesktopAlert? m_current;
        private DispatcherTimer? m_timer;

        /// <summary>
        /// This stub keeps one window, and the new alert replaces or closes the alert shown before
        /// it. It plays no animation. Telerik's manager can show several alerts at once, stacked.
        /// </summary>
        public void ShowAlert(RadDesktopAlert alert, bool reuse)
        {
            if (!reuse || m_window == null)
            {
                m_window?.Close();
                m_window = new Window
                {
                    WindowStyle = WindowStyle.None,
                    ResizeMode = ResizeMode.NoResize,
                    ShowInTaskbar = false,
                    ShowActivated = false,
                    Topmost = true,
                    SizeToContent = SizeToContent.WidthAndHeight,
                    MaxWidth = 400,
                };
                m_window.Closed += (_, _) => m_window = null;
                m_window.MouseLeftButtonUp += (sender, _) =>
                {
                    if (m_current?.Command?.CanExecute(null) == true)
                        m_current.Command.Execute(null);
                    ((Window)sender).Close();
                };
            }

            m_current = alert;
            var window = m_window;
            window.Background = alert.Background;
            window.Foreground = alert.Foreground;
            window.Content = new Border { Padding = alert.Padding, Child = alert.CreateLayout() };
            window.Show();
            var area = SystemParameters.WorkArea;
            window.Left = area.Right - window.ActualWidth - 10;
            window.Top = area.Bottom - window.ActualHeight - 10;

            m_timer?.Stop();
            m_timer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(alert.ShowDuration) };
            m_timer.Tick += (_, _) =>
            {
                m_timer.Stop();
                window.Close();
            };
            m_timer.Start();
        }
    }
}
