/*
 * Exposes a read-only TitleGeneratorResult to whoever holds these settings.
 */
using ZallaRen.Communication.Entity;

namespace ZallaRen.Analytics.Analyses
{
    public interface ITitleResultInternalSettings
    {
        TitleGeneratorResult TitleGeneratorResult { get; }
    }
}
