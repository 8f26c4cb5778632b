/*
 * Holds the backing fields for the Id and IsChannelDescription properties of ScalarTitleComponent.
 */
using ZallaRen.Common;
using ZallaRen.Common.Extensions;
#nullable enable
namespace ZallaRen.AnalyticsProperties.Analyses.Scalar;
public sealed partial class ScalarTitleComponent : ChannelIdPropertiesBase
{
  private string? m_id;
  private bool m_isChannelDescription;
}
// ScalarTitleComponent
