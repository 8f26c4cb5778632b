/*
 * Holds one chart's identity, name, thumbnail and primary and selected flags as bindable
 * properties for a WPF view. The generated Toggle command flips Selected, and each Selected change
 * reaches the owner through the optional UpdateSelected callback after listeners are notified.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows.Media.Imaging;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
namespace ZallaRen.WpfClient.Modules.FileStore.ViewModels
{
    public sealed partial class ChartInfo : ObservableObject
    {
        public ChartInfo(Guid guid, string name, BitmapSource thumbnail, bool primary, bool selected)
        {
            Guid = guid;
            Name = name;
            Thumbnail = thumbnail;
            Primary = primary;
            // UpdateSelected is still null here, so the initial Selected value never triggers the
            // callback.
            Selected = selected;
        }

        /// <summary>
        /// Set by the owner after construction; while null, selection changes raise only property
        /// notifications.
        /// </summary>
        public Action? UpdateSelected { get; set; }

        [ObservableProperty]
        public partial Guid Guid { get; set; }

        [ObservableProperty]
        public partial string Name { get; set; }

        [ObservableProperty]
        public partial object Thumbnail { get; set; }

        [ObservableProperty]
        public partial bool Primary { get; set; }

        [ObservableProperty]
        public partial bool Selected { get; set; }

        [RelayCommand]
        private void Toggle(object? data)
        {
            Selected = !Selected;
        }

        protected override void OnPropertyChanged(System.ComponentModel.PropertyChangedEventArgs? e)
        {
            base.OnPropertyChanged(e);

            // Only Selected changes invoke the callback.
            if (e?.PropertyName == nameof(Selected) && UpdateSelected != null)
            {
                UpdateSelected();
            }
        }
    }
}
