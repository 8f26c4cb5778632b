using System;
using System.Collections.Generic;
using System.IO;
using ZallaRen.Common;
using ZallaRen.Common.Logging;
using ZallaRen.DataSeries;
using ZallaRen.Analytics.Providers.CentralDatabase;
using ZallaRen.Analytics.Providers.Excel;
using ZallaRen.Analytics.Providers.Macro;
using ZallaRen.Providers;
using ZallaRen.Providers.DefaultDatabase;
using ZallaRen.Settings2;
using ZallaRen.Unity;
using ZallaRen.Analytics.Providers.Talrotro;
using ZallaRen.Utilities;

namespace ZallaRen.Analytics;

/// <summary>
/// Adds the database, in-house database, macro and Excel definition providers to the base set,
/// keyed by prefix.
/// </summary>
public class ClientSeriesProviderManager : SeriesProviderManager
{
	public static readonly SeriesProviderDescriptor TalrotroStorageDescriptor =
		new("TalrotroSeriesProvider", "bl", "Talrotro", false);

	private readonly ISettingsRepository m_settingsRepository;

	public ClientSeriesProviderManager(
		ILogger logger,
		IResolver resolver,
		ISeriesProviderManagerConfiguration configuration,
		IErrorSink errorSink,
		IFileAccessor fileAccessor,
		IDataProtector dataProtector,
		ISettingsRepository settingsRepository) :
		base(logger, resolver, configuration, errorSink, fileAccessor, dataProtector)
	{
		m_settingsRepository = settingsRepository;
	}

	#region Client-specific built-in providers

	/// <summary>
	/// Add throws on a duplicate key, so the base providers must not already use the prefixes "" (the
	/// database's), "mb" and "#".
	/// </summary>
	protected override void AddAdditionalBuiltInProviders(IDictionary<string,SeriesProviderDescriptor> descriptors)
	{
		base.AddAdditionalBuiltInProviders(descriptors);

		// The database's own series (names without a prefix) with its named trees, first.
		var descriptor0 = new SeriesProviderDescriptor(WellKnownProviderNames.DefaultSeriesProvider, DefaultSeriesProvider.Prefix, "Database", true);
		descriptors.Add(descriptor0.Prefix, descriptor0);

		var descriptor1 = new SeriesProviderDescriptor("CentralDatabaseSeriesProvider", "mb", "Account in-house", true);
		descriptors.Add(descriptor1.Prefix, descriptor1);

		var descriptor2 = new SeriesProviderDescriptor("MacroSeriesProvider", "#", "Macro", true);
		descriptors.Add(descriptor2.Prefix, descriptor2);
	}

	protected override void PopulateDefaultProviders(IDictionary<string, SeriesProviderDescriptor> descriptors)
	{
		base.PopulateDefaultProviders(descriptors);

		// Blocks until the settings load. A failed load surfaces here as an exception from Result.
		var excelDefinitionConfiguration = m_settingsRepository.Load<IExcelDefinitionConfiguration>().Result;
		var excelDefinitionFilePath = excelDefinitionConfiguration.DefinitionFileLocation;
		// With no definition file configured, the Excel provider is left out entirely.
		if (!string.IsNullOrEmpty(excelDefinitionFilePath))
		{
			var excelDefinitionDirectory = Path.GetDirectoryName(excelDefinitionFilePath);
			// GetDirectoryName gives null or empty for a root path or a bare file name, and then
			// there is nothing to create.
			if (!string.IsNullOrEmpty(excelDefinitionDirectory))
			{
				try
				{
					// Does nothing if the directory already exists. Failures are swallowed, so the
					// provider is still added.
					Directory.CreateDirectory(excelDefinitionDirectory);
				}
				catch (IOException)
				{
					// directory already exists as a file or on a read-only volume, ignore
				}
				catch (UnauthorizedAccessException)
				{
					// directory cannot be created, ignore
				}
			}
			var descriptor3 = new SeriesProviderDescriptor("ExcelSeriesProvider", "xl", "Excel in-house", false, excelDefinitionConfiguration.DefinitionFileLocation);
			descriptors.Add(descriptor3.Prefix, descriptor3);
		}
	}
	#endregion
}
