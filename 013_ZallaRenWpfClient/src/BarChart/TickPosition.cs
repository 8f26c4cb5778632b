/*
 * Lists the three places a bar chart tick mark can sit.
 */
namespace ZallaRen.WpfClient.BarChart {
    public enum TickPosition {
        Inside,
        Cross,
        Outside
    }
}
