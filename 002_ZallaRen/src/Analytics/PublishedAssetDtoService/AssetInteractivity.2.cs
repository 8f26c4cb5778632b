/*
 * Carries five mutable feature flags for a published chart; every constructor parameter defaults
 * to true, so callers only pass the features they want switched off.
 */
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace ZallaRen.Analytics.PublishedAssetDtoService;

public class AssetInteractivity(
    bool allowAnimation = true,
    bool allowRuler = true,
    bool allowVariables = true,
    bool allowOpenInAnalysis = true,
    bool allowAxisZoom = true)
{
    public bool AllowAnimation { get; set; } = allowAnimation;
    public bool AllowRuler { get; set; } = allowRuler;
    public bool AllowVariables { get; set; } = allowVariables;
    public bool AllowOpenInAnalysis { get; set; } = allowOpenInAnalysis;
    public bool AllowAxisZoom { get; set; } = allowAxisZoom;
}
