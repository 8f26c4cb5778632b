namespace ZallaRen;

/// <summary>
/// How the graphics card and system id of <see cref="IRuntimeInformation"/> were gathered through
/// WMI. No runtime information here queries WMI, so it carries nothing yet.
/// </summary>
public sealed class WmiQueryInformation
{
}
