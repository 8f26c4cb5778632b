using System.Collections.Generic;

namespace ZallaRen.WpfClient.Modules.AdditionalMetadataSelector;

/// <summary>
/// The metadata attributes that series written out (an Excel data set, a copy special) can carry
/// besides their values: those the user added, and those included by default.
/// </summary>
public interface IAdditionalMetadataSettings
{
    IList<string> AdditionalAttributes { get; }

    IList<string> DefaultIncludedAttributes { get; }
}
