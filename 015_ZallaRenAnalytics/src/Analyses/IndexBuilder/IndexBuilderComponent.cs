/*
 * Bundles a component's series with its index-builder channel properties and channel id.
 */
using ZallaRen.AnalyticsProperties.Analyses.IndexBuilder;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;

namespace ZallaRen.Analytics.Analyses.IndexBuilder {
    public record IndexBuilderComponent( Series Series, IndexBuilderChannelProperties Properties, string ChannelId );
}
