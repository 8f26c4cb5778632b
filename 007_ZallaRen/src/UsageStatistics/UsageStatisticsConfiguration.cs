using ZallaRen.Settings2;
using ZallaRen.Utilities;

namespace ZallaRen.UsageStatistics
{
  /// <summary>
  /// The stored usage statistics settings: whether counting is on, and the database file that
  /// keeps the counts until they are sent.
  /// </summary>
  public sealed class UsageStatisticsConfiguration : SettingsBase, IUsageStatisticsConfiguration
  {
    [Setting(true)]
    public bool IsActive
    {
      get => GetValue<bool>();
      set => SetValue(value);
    }

    [Setting(false)]
    public bool LogIsActive
    {
      get => GetValue<bool>();
      set => SetValue(value);
    }

    [Setting("")]
    public string Types
    {
      get => GetValue<string>();
      set => SetValue(value);
    }

    [Setting(@"${LocalApplicationData}\Quanovel Financial\UsageStatistics.db")]
    public string DatabaseFilePath => PathUtilities.ExpandSpecialFolders(GetValue<string>())!;

    [Setting(true)]
    public bool ConnectionPooling => GetValue<bool>();

    [Setting(true)]
    public bool CommandPooling => GetValue<bool>();
  }
}
