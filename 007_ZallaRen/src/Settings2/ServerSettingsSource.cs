using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using ZallaRen.Collections;
using ZallaRen.Communication;
using ZallaRen.Communication.Download;

namespace ZallaRen.Settings2
{
	/// <summary>
	/// The files on the server that hold the settings that follow the user from machine to machine.
	/// </summary>
	public enum SettingsFileLocation
	{
		ColorFavorites,
	}

	/// <summary>
	/// Settings kept in an XML file in the user's file store on the server, one element per
	/// setting (a collection as its Item elements, a dictionary's each key followed by its value).
	/// Saving uploads the file as a new version of the one last downloaded or uploaded.
	/// </summary>
	public sealed class ServerSettingsSource : ISettingsSource
	{
		private readonly Func<IFileTransactionLoader> m_loader;
		private string? m_fileId;
		private string? m_versionTag;

		/// <summary>
		/// The loader is taken on first use: the bootstrappers configure sources before the program
		/// registers the web connector that the loader must send through.
		/// </summary>
		public ServerSettingsSource(Func<IFileTransactionLoader> loader)
		{
			m_loader = loader;
		}

		public bool IsReadOnly => false;

		public void Configure(string fileId) => m_fileId = fileId;

		public void Configure(SettingsFileLocation location)
		{
			Configure(location switch
			{
				SettingsFileLocation.ColorFavorites => "/private/filestore/colorfavorites.config",
				_ => throw new ArgumentOutOfRangeException(nameof(location)),
			});
		}

		public async Task<PropertyData> Load(IReadOnlyCollection<PropertyMetadata> properties, PropertyData propertyData, SettingsSourceContext context)
		{
			var result = await m_loader().Download(FileId, context.CachePreference, CancellationToken.None).ConfigureAwait(false);
			if (!result.Result(out var document, out _) || document.Root == null)
				return propertyData;

			m_versionTag = (string?)document.Root.Attribute("Version");
			foreach (var property in properties)
			{
				var element = document.Root.Element(property.Name);
				if (element == null)
					continue;
				object value = property.IsEnumerable
					? element.Elements("Item").Select(i => i.Value).ToArray()
					: element.Value;
				propertyData = propertyData.WithValue(property.Name, value, false);
			}

			return propertyData;
		}

		public async Task<PropertyData> Save(IReadOnlyCollection<PropertyMetadata> properties, PropertyData propertyData, SettingsSourceContext context)
		{
			var root = new XElement("Settings");
			foreach (var property in properties)
			{
				if (!propertyData.Values.TryGetValue(property.Name, out var value) || value == null)
					continue;
				root.Add(value is IEnumerable items && value is not string
					? new XElement(property.Name, PropertyMetadata.ToStoredItems(items).Select(i => new XElement("Item", i)))
					: new XElement(property.Name, Format(value)));
			}

			var result = await m_loader().Upload(FileId, m_versionTag!, new XDocument(root)).ConfigureAwait(false);
			m_versionTag = result.Result().VersionTag;
			m_loader().ExpireItem(FileId);
			return propertyData;
		}

		private string FileId => m_fileId ?? throw new InvalidOperationException("The settings file is not configured.");

		private static string Format(object value) => value is IFormattable formattable
			? formattable.ToString(null, CultureInfo.InvariantCulture)
			: value.ToString() ?? string.Empty;
	}

	public static class ServerSettingsUtilities
	{
		/// <summary>
		/// Registers settings that are kept in the given file of the user's file store on the server.
		/// </summary>
		public static void RegisterServerSetting<TFrom, TTo>(this ISettingsRepository repository, string fileId)
			where TTo : TFrom, ISettings
		{
			var source = repository.Resolver.Resolve<ServerSettingsSource>();
			source.Configure(fileId);
			repository.RegisterSetting<TFrom, TTo>(null!, new ISettingsSource[] { source }, null!);
		}
	}
}
