using ZallaRen.Common;
using ZallaRen.Settings2;

namespace Belnetor.Excel.Udf
{
  public sealed class ContributeConfiguration : SettingsBase, IContributeConfiguration
  {
    /// <summary>
    /// The contribution route of the data server's stand-in on this machine (stubs/DataServer,
    /// started as the README says); a stored value names other servers.
    /// </summary>
    [Setting("http://127.0.0.1:5080/Contribute")]
    private string ServerList => GetValue();

    /// <summary>
    /// The stored list is split on the space separator.
    /// </summary>
    System.Collections.Generic.IList<string> IContributeConfiguration.ServerList => ServerList.Split(StringConstants.SpaceSeparator);
  }
}
