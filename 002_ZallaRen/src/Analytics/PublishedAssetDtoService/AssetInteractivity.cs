/*
 * Carries five mutable flags that say which chart interactions an asset permits. Every flag
 * defaults to true, so a bare constructor call allows everything.
 */
using ZallaRen.Common;

namespace ZallaRen.Analytics.PublishedAssetDtoService;

public class AssetInteractivity
{
    /// <summary>
    /// Callers can turn off a single feature by name, for example allowRuler: false, and the other
    /// flags stay enabled.
    /// </summary>
    public AssetInteractivity(bool allowAnimation = true, bool allowRuler = true, bool allowVariables = true, bool allowOpenInAnalysis = true, bool allowAxisZoom = true)
    {
        AllowAnimation = allowAnimation;
        AllowRuler = allowRuler;
        AllowVariables = allowVariables;
        AllowOpenInAnalysis = allowOpenInAnalysis;
        AllowAxisZoom = allowAxisZoom;
    }

    public bool AllowAnimation { get; set; }

    public bool AllowRuler { get; set; }

    public bool AllowVariables { get; set; }

    public bool AllowOpenInAnalysis { get; set; }

    public bool AllowAxisZoom { get; set; }
}
