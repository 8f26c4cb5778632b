/*
 * Two severities, Error and Warning; Error is the default zero value.
 */
namespace ZallaRen.Analytics.DynamicText
{
    public enum ErrorLevel
    {
        Error,
        Warning,
    }
}
