/*
 * Adds two string settings, upper and lower height, to the inherited analysis view settings,
 * storing both through the base class's GetValue and SetValue.
 */
using ZallaRen.Common;
using ZallaRen.Common.Logging;
using ZallaRen.Settings2;

namespace Belnetor.MainApp.Documents;

public class FormulaViewPropertiesState : AnalysisViewPropertiesState
{
    public FormulaViewPropertiesState(ILogger logger, IErrorSink errorSink, ISettingsMetadata metadata, ISettingsSource settingsSource)
        : base(logger, errorSink, metadata, settingsSource)
    {
    }

    [Setting("*")]
    public string HeightUpper
    {
        // A stored non-string value makes this cast throw InvalidCastException.
        get { return (string) GetValue(); }
        set { SetValue(value); }
    }

    [Setting("3*")]
    public string HeightLower
    {
        get { return (string) GetValue(); }
        set { SetValue(value); }
    }
}
