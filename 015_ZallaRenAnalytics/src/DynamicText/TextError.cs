/*
 * Text error kinds; Error is the default zero value.
 */
namespace ZallaRen.Analytics.DynamicText
{
    public enum TextError
    {
        Error,
        PropertyNotFound,
        NoImplicitSeries
    }
}
