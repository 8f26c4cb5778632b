using CommunityToolkit.Mvvm.ComponentModel;

namespace ZallaRen.AnalyticsProperties.PublishedAssets
{
    public partial class AssetInteractivity : ObservableObject
    {
        /// <summary>
        /// Fields are set directly, so the hooks below do not run. Passing true for both
        /// allowLiveData and allowDataRefresh leaves both true.
        /// </summary>
        public AssetInteractivity(
            bool allowAnimation = true,
            bool allowRuler = true,
            bool allowVariables = true,
            bool allowOpenInAnalysis = true,
            bool allowAxisZoom = true,
            bool allowLiveData = false,
            bool allowDataRefresh = false)
        {
            this.allowAnimation = allowAnimation;
            this.allowRuler = allowRuler;
            this.allowVariables = allowVariables;
            this.allowOpenInAnalysis = allowOpenInAnalysis;
            this.allowAxisZoom = allowAxisZoom;
            this.allowLiveData = allowLiveData;
            this.allowDataRefresh = allowDataRefresh;
        }

        [ObservableProperty]
        private bool allowAnimation;

        [ObservableProperty]
        private bool allowRuler;

        [ObservableProperty]
        private bool allowVariables;

        [ObservableProperty]
        private bool allowOpenInAnalysis;

        [ObservableProperty]
        private bool allowAxisZoom;

        [ObservableProperty]
        private bool allowLiveData;

        [ObservableProperty]
        private bool allowDataRefresh;

        /// <summary>
        /// This runs before the new value is stored. Clearing the other flag calls its hook with
        /// false, which does nothing, so the two hooks do not recurse. Turning a flag off never
        /// changes the other.
        /// </summary>
        partial void OnAllowLiveDataChanging(bool value)
        {
            if (value is true)
            {
                // If data refresh is enabled, live data will never be true.
                // Therefore, if live data is activated, data refresh is de-activated.
                this.AllowDataRefresh = false;
            }
        }

        partial void OnAllowDataRefreshChanging(bool value)
        {
            if (value is true)
            {
                // If live data is enabled, data refresh will never be true.
                // Therefore, if data refresh is activated, live data is de-activated.
                this.AllowLiveData = false;
            }
        }
    }
}
