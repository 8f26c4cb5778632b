/*
 * Builds the progress dialog in code and binds each part by path to the view model that Model
 * places in DataContext, so nothing shows until Model is set. The window title repeats the
 * message. The cancel button is hidden while CanCancel is false.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using ZallaRen.WpfClient.Controls;
using ZallaRen.WpfClient.Modules.ProgressTracker.ViewModel;

namespace ZallaRen.WpfClient.Modules.ProgressTracker.View
{
    /// <summary>
    /// Small window with the message, a progress bar and a cancel button.
    /// </summary>
    public sealed class ProgressTrackerView : Dialog, IProgressTrackerView
    {
        public ProgressTrackerView()
        {
            Width = 360;
            SizeToContent = SizeToContent.Height;
            ResizeMode = ResizeMode.NoResize;
            WindowStyle = WindowStyle.ToolWindow;

            var message = new TextBlock { Margin = new Thickness(12, 12, 12, 6), TextWrapping = TextWrapping.Wrap };
            message.SetBinding(TextBlock.TextProperty, nameof(ProgressTrackerViewModel.Message));
            SetBinding(TitleProperty, nameof(ProgressTrackerViewModel.Message));

            // A maximum of 1 matches the fraction the controller writes, so a mean of 75 percent
            // arrives as 0.75.
            var bar = new System.Windows.Controls.ProgressBar { Height = 16, Margin = new Thickness(12, 0, 12, 6), Maximum = 1 };
            // The path goes through the view model's ProgressBar, so the bar follows its Progress
            // value.
            bar.SetBinding(RangeBase.ValueProperty, "ProgressBar.Progress");

            // IsCancel makes the Escape key press this button, which runs the cancel command.
            var cancel = new Button { Content = "Cancel", IsCancel = true, Width = 80, Margin = new Thickness(12, 6, 12, 12), HorizontalAlignment = HorizontalAlignment.Right };
            cancel.SetBinding(Button.CommandProperty, nameof(ProgressTrackerViewModel.CancelCommand));
            cancel.SetBinding(VisibilityProperty, new Binding(nameof(ProgressTrackerViewModel.CanCancel)) { Converter = new BooleanToVisibilityConverter() });

            var panel = new StackPanel();
            panel.Children.Add(message);
            panel.Children.Add(bar);
            panel.Children.Add(cancel);
            Content = panel;
        }

        public ProgressTrackerViewModel Model
        {
            get => DataContext as ProgressTrackerViewModel;
            set
            {
                // The bar is found as the panel's second child, so the constructor must keep the
                // children in the order message, bar, button.
                DataContext = value;
                // Work that reports no progress shows a moving bar.
                ((System.Windows.Controls.ProgressBar)((StackPanel)Content).Children[1]).IsIndeterminate = value?.ProgressBar == null;
            }
        }
    }
}
