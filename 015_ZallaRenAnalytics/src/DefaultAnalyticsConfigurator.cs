/*
 * Supplies the registry-based settings sources for the analytics settings. The constructor throws
 * NotSupportedException on any platform other than Windows, so this configurator only exists
 * there.
 */
using System;
using System.Runtime.InteropServices;
using ZallaRen.Analytics.Analyses.AnalysisCache;
using ZallaRen.Analytics.Providers.Excel;
using ZallaRen.Settings2;
using ZallaRen.Unity;
namespace ZallaRen.Analytics;

public class DefaultAnalyticsConfigurator : DefaultFrameworkConfigurator, IAnalyticsConfigurator
{
	public DefaultAnalyticsConfigurator(IResolver resolver) : base(resolver)
	{
		if (!RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
			throw new NotSupportedException();
	}

	/// <summary>
	/// Both methods are virtual, so a derived configurator can return other sources for these
	/// settings.
	/// </summary>
	public virtual ISettingsSource[] ConfigureExcelDefinitionConfiguration()
	{
		return Resolver.CreateRegistrySources(false, @"InhouseData\ExcelDefinitionSetting");
	}

	public virtual ISettingsSource[] ConfigureAnalysisCacheConfiguration()
	{
		return Resolver.CreateRegistrySources(false, "AnalysisCache");
	}
}
