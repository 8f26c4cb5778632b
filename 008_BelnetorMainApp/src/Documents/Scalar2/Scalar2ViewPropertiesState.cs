/*
 * Keeps a left width and a top height for the Scalar2 view as GridLength settings, reading and
 * writing them through the base class's GetValue and SetValue.
 */
using System.Windows;
using ZallaRen.Common.Logging;
using ZallaRen.Common;
using ZallaRen.Settings2;

namespace Belnetor.MainApp.Documents.Scalar2;

public class Scalar2ViewPropertiesState : AnalysisViewPropertiesState
{
    public Scalar2ViewPropertiesState(
        ILogger logger,
        IErrorSink errorSink,
        ISettingsMetadata metadata,
        ISettingsSource settingsSource)
        : base(logger, errorSink, metadata, settingsSource)
    {
    }

    #region Setting proxies

    [Setting("-1")]
    public GridLength WidthLeft
    {
        // The cast unboxes the stored object, so a value of any other type throws instead of being
        // converted.
        get => (GridLength)this.GetValue();
        set => this.SetValue(value);
    }

    [Setting("-1")]
    public GridLength HeightTop
    {
        get => (GridLength)this.GetValue();
        set => this.SetValue(value);
    }

    #endregion
}
