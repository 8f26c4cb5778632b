namespace ZallaRen.WpfClient.Settings { public interface ISearchShuffleEnabledSetting { bool SearchShuffleEnabled { get; set; } } }
