namespace ZallaRen.Analytics.PublishedAssetDtoService
{
    /// <summary>
    /// The region comments list the layouts in the same order as the members, so LayoutN matches
    /// value N; values may be stored, so keep members in this order.
    /// </summary>
    public enum AssetPageLayout
    {
        #region ManagedProperties 

        // [Asset Page Layouts]
        // Layout0: 1x1 Grid
        // Layout1: 1x2 Grid or vertical split
        // Layout2: 2x1 Grid or horizontal split
        // Layout3: 3 Pane right V split on bottom
        // Layout4: 3 Pane left V split on bottom
        // Layout5: 3 Pane top H split on bottom
        // Layout6: 3 Pane bottom H split on top
        // Layout7: 4 Pane left V and right H split (C layout)
        // Layout8: 4 Pane top H and bottom V split (mirrored C layout)
        // Layout9: 2x2 Grid
        // Layout10: 3x3 Grid
        // layout11: 4x4 Grid
        #endregion

        OneChart = 0,
        VerticalSplit2,
        HorizontalSplit2,
        SingleRightVSplit3,
        SingleLeftVSplit3,
        SingleTopHSplit3,
        SingleBottomHSplit3,
        /// <summary>
        /// Four panes despite the SingleLeft name, matching Layout7 in the list above.
        /// </summary>
        SingleLeftVSplit4,
        SingleTopHSplit4,
        Grid4,
        Grid9,
        /// <summary>
        /// Grid9 and Grid16 are the 3x3 and 4x4 grids.
        /// </summary>
        Grid16
    }
}

namespace ZallaRen.AnalyticsProperties.Stylesheet
{
    /// <summary>
    /// Chart types a stylesheet can apply to; Binder is included alongside the charts.
    /// </summary>
    public enum StyleSheetTarget
    {
        SeriesChart,
        ScatterChart,
        BarChart,
        Binder,
        PieChart
    }
}

namespace ZallaRen.AnalyticsProperties.Services.EventSubscription
{
    /// <summary>
    /// Kind of change to a shared item; Unspecified is the default zero value.
    /// </summary>
    public enum UpdateType
    {
        Unspecified,
        Update,
        Add,
        Copy,
        Move,
        Rename,
        Delete,
        /// <summary>
        /// Listed apart from Delete, so subscribers can handle the two differently.
        /// </summary>
        HardDelete,
        /// <summary>
        /// A change among the items below a subscribed folder.
        /// </summary>
        Children
    }
}
