/*
 * Lists the ARIMA method choices; None comes first, so it is the zero value.
 */
namespace ZallaRen.AnalyticsProperties.Analyses.Arima;

public enum ArimaMethod
{
    None,
    Gaussian,
    Laplacian
}
