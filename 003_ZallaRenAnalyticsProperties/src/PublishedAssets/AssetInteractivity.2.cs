/*
 * Holds a published asset's viewer interaction switches as observable booleans. Animation, ruler,
 * variables, open-in-analysis and axis zoom default to on, and live data and data refresh default
 * to off. Changing hooks stop later changes from leaving live data and data refresh both switched
 * on.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace ZallaRen.AnalyticsProperties.PublishedAssets {
    public partial class AssetInteractivity : ObservableObject {
        public AssetInteractivity(
            bool allowAnimation = true,
            bool allowRuler = true,
            bool allowVariables = true,
            bool allowOpenInAnalysis = true,
            bool allowAxisZoom = true,
            bool allowLiveData = false,
            bool allowDataRefresh = false
        ) {
            // Fields are assigned directly, so construction raises no change notifications and
            // runs neither Changing hook.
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
        /// Each hook runs before the new value is stored. Turning one switch on clears the other,
        /// and turning one off leaves the other unchanged, since x &amp;= !false keeps x.
        /// </summary>
        partial void OnAllowLiveDataChanging(bool value) => AllowDataRefresh &= !value;
        partial void OnAllowDataRefreshChanging(bool value) => AllowLiveData &= !value;
    }
}
