namespace ZallaRen.WpfClient.Settings { public interface IAnalyticsSettings { bool ChartWarningEnabled { get; set; } } }
