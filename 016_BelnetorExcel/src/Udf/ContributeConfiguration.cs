using ZallaRen.Common;
using ZallaRen.Settings2;

namespace Belnetor.Excel.Udf
{
  public sealed class ContributeConfiguration : SettingsBase, IContributeConfiguration
  {
    [Setting("http://app1.contribution-service.example/mcs/ http://app2.contribution-service.example/mcs/")]
    private string ServerList => GetValue();

    /// <summary>
    /// The stored list is split on the space separator. The default gives two server addresses.
    /// </summary>
    System.Collections.Generic.IList<string> IContributeConfiguration.ServerList => ServerList.Split(StringConstants.SpaceSeparator);
  }
}
