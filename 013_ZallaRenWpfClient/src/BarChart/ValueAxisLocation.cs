/*
 * Chooses whether the bar chart value axis sits at the top or the bottom.
 */
namespace ZallaRen.WpfClient.BarChart {
    public enum ValueAxisLocation {
        Top,
        Bottom
    }
}
