/*
 * Keeps the descriptors of the series providers by prefix, along with the providers made from
 * them, all under one lock. Descriptors load on first use: built-ins first, then the saved user
 * descriptors, or the defaults when nothing can be loaded. TryGetSeriesProvider makes and
 * configures a provider on first request and caches it. Update replaces the user descriptors,
 * drops cached providers whose descriptor changed, and writes the user descriptors back through
 * the data protector.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using ZallaRen.Browse.TreeModel;
using ZallaRen.Common;
using ZallaRen.Common.Logging;
using ZallaRen.Settings2;
using ZallaRen.Utilities;

namespace ZallaRen.DataSeries
{
    /// <summary>
    /// The series providers, keyed by the prefix of the series names they serve. The built-in
    /// providers are always there; the others are the user's, kept (protected) in the file that
    /// the configuration names, or, before that file exists, the defaults. A provider is resolved
    /// by its descriptor's provider name when first asked for and configured with its descriptor;
    /// a descriptor whose provider is not registered in this program counts as disabled.
    /// </summary>
    public class SeriesProviderManager : ISeriesProviderManager
    {
        private const string RootElement = "SeriesProviders";
        private const string ProviderElement = "Provider";

        /// <summary>
        /// Guards m_providers and m_descriptors. Descriptors is read only while this lock is held.
        /// </summary>
        private readonly object m_lock = new();
        private readonly ILogger m_logger;
        private readonly IResolver m_resolver;
        private readonly ISeriesProviderManagerConfiguration m_configuration;
        private readonly IErrorSink m_errorSink;
        private readonly IFileAccessor m_fileAccessor;
        private readonly IDataProtector m_dataProtector;
        /// <summary>
        /// Providers already made and configured, by prefix. An entry stays until Update drops it.
        /// </summary>
        private readonly Dictionary<string, ISeriesProvider> m_providers = new(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Null until first read. Descriptors then loads it, and Update replaces it.
        /// </summary>
        private Dictionary<string, SeriesProviderDescriptor>? m_descriptors;

        public SeriesProviderManager(ILogger logger, IResolver resolver, ISeriesProviderManagerConfiguration configuration, IErrorSink errorSink, IFileAccessor fileAccessor, IDataProtector dataProtector)
        {
            m_logger = logger;
            m_resolver = resolver;
            m_configuration = configuration;
            m_errorSink = errorSink;
            m_fileAccessor = fileAccessor;
            m_dataProtector = dataProtector;
        }

        public ICollection<SeriesProviderDescriptor> GetDescriptors(bool includeDisabled = false)
        {
            lock (m_lock)
            {
                // The result is a copy, so callers can enumerate it outside the lock.
                return Descriptors.Values.Where(d => includeDisabled || IsEnabled(d)).ToList();
            }
        }

        /// <summary>
        /// Replaces the user's providers with the given ones (built-in providers stay as they are)
        /// and saves them; a provider whose descriptor changed is made again when next asked for.
        /// </summary>
        public void Update(ICollection<SeriesProviderDescriptor> descriptors)
        {
            lock (m_lock)
            {
                // Built-ins come from the current set, and any built-in descriptors passed in are
                // ignored. Among the new ones, a later descriptor with the same prefix overwrites
                // an earlier one.
                var updated = Descriptors.Values.Where(d => d.IsBuiltIn).ToDictionary(d => d.Prefix, StringComparer.OrdinalIgnoreCase);
                foreach (var descriptor in descriptors.Where(d => !d.IsBuiltIn))
                {
                    updated[descriptor.Prefix] = descriptor;
                }

                foreach (var prefix in m_providers.Keys.ToList())
                {
                    // A cached provider is dropped when its prefix is gone or its descriptor is no
                    // longer the same, so the next request makes and configures a new one.
                    if (!updated.TryGetValue(prefix, out var descriptor) || descriptor != m_providers[prefix].Descriptor)
                    {
                        m_providers.Remove(prefix);
                    }
                }

                m_descriptors = updated;
                // Only user descriptors are written. A failed save is reported, but the in-memory
                // set keeps the change.
                Save(updated.Values.Where(d => !d.IsBuiltIn));
            }
        }

        public bool TryGetSeriesProvider(string providerPrefix, [NotNullWhen(true)] out ISeriesProvider? provider)
        {
            lock (m_lock)
            {
                // A cached provider is returned without checking again whether it is enabled.
                if (m_providers.TryGetValue(providerPrefix, out provider))
                {
                    return true;
                }

                if (!Descriptors.TryGetValue(providerPrefix, out var descriptor) || !IsEnabled(descriptor))
                {
                    return false;
                }

                try
                {
                    // A failure to resolve or configure is reported and nothing is cached, so the
                    // next request tries again.
                    provider = m_resolver.Resolve<ISeriesProvider>(descriptor.ProviderName);
                    provider.Configure(descriptor);
                }
                catch (Exception ex)
                {
                    m_errorSink.ReportError(ex, "The series provider '{0}' could not be started", descriptor.Description);
                    provider = null;
                    return false;
                }

                m_providers[descriptor.Prefix] = provider;
                return true;
            }
        }

        public bool TryGetBrowseProvider(string providerPrefix, [NotNullWhen(true)] out IBrowseProvider? provider)
        {
            // A provider that starts but is not an IBrowseProvider gives false, though it stays
            // cached as a series provider.
            provider = TryGetSeriesProvider(providerPrefix, out var seriesProvider) ? seriesProvider as IBrowseProvider : null;
            return provider != null;
        }

        public ICollection<IBrowseProvider> GetAllBrowseProviders() => GetAllProviders().OfType<IBrowseProvider>().ToList();

        public ICollection<IStorageLocation> GetAllStorageLocationProviders() => GetAllProviders().OfType<IStorageLocation>().ToList();

        /// <summary>
        /// The providers that every configuration has; the derived managers add theirs.
        /// </summary>
        protected virtual void AddAdditionalBuiltInProviders(IDictionary<string, SeriesProviderDescriptor> descriptors)
        {
        }

        /// <summary>
        /// The user's providers before the user has set up any.
        /// </summary>
        protected virtual void PopulateDefaultProviders(IDictionary<string, SeriesProviderDescriptor> descriptors)
        {
        }

        /// <summary>
        /// Lazy. Each provider is fetched under its own lock, and only enabled descriptors are
        /// tried.
        /// </summary>
        private IEnumerable<ISeriesProvider> GetAllProviders()
        {
            foreach (var descriptor in GetDescriptors())
            {
                if (TryGetSeriesProvider(descriptor.Prefix, out var provider))
                {
                    yield return provider;
                }
            }
        }

        /// <summary>
        /// A descriptor is enabled only when a provider with its name can be resolved.
        /// </summary>
        private bool IsEnabled(SeriesProviderDescriptor descriptor) => m_resolver.IsRegistered<ISeriesProvider>(descriptor.ProviderName);

        private Dictionary<string, SeriesProviderDescriptor> Descriptors => m_descriptors ??= LoadDescriptors();

        private Dictionary<string, SeriesProviderDescriptor> LoadDescriptors()
        {
            var descriptors = new Dictionary<string, SeriesProviderDescriptor>(StringComparer.OrdinalIgnoreCase);
            // Built-ins are added first, so a saved descriptor using a built-in's prefix is
            // skipped below.
            AddAdditionalBuiltInProviders(descriptors);

            var configured = Load();
            if (configured == null)
            {
                // Defaults are used when no file exists or it cannot be read. They are not written
                // until Update saves.
                PopulateDefaultProviders(descriptors);
            }
            else
            {
                foreach (var descriptor in configured.Where(d => !descriptors.ContainsKey(d.Prefix)))
                {
                    descriptors.Add(descriptor.Prefix, descriptor);
                }
            }

            return descriptors;
        }

        /// <summary>
        /// The saved providers, or null when none were saved or the file cannot be read.
        /// </summary>
        private List<SeriesProviderDescriptor>? Load()
        {
            var path = m_configuration.ConfigPath;
            if (!m_fileAccessor.Exists(path))
            {
                return null;
            }

            try
            {
                byte[] bytes;
                using (var stream = m_fileAccessor.Open(path, true, true))
                using (var memory = new MemoryStream())
                {
                    stream.CopyTo(memory);
                    bytes = memory.ToArray();
                }

                // The bytes are unprotected before parsing, matching the Protect call in Save.
                using var reader = new MemoryStream(m_dataProtector.Unprotect(bytes));
                // Missing attributes pass through as null, and every loaded descriptor is marked
                // as not built-in.
                return XDocument.Load(reader).Root!.Elements(ProviderElement)
                    .Select(e => new SeriesProviderDescriptor(
                        (string)e.Attribute("ProviderName")!,
                        (string)e.Attribute("Prefix")!,
                        (string)e.Attribute("Description")!,
                        false,
                        (string?)e.Attribute("ConfigurationPath")))
                    .ToList();
            }
            catch (Exception ex)
            {
                // Any failure to read, unprotect or parse gives null, which makes LoadDescriptors
                // fall back to the defaults.
                m_logger.LogWarning(ex, $"The series providers could not be read from '{path}'");
                m_errorSink.ReportWarning("The series providers that were set up could not be read; the default providers are used.");
                return null;
            }
        }

        private void Save(IEnumerable<SeriesProviderDescriptor> descriptors)
        {
            var path = m_configuration.ConfigPath;
            try
            {
                var document = new XDocument(new XElement(RootElement,
                    descriptors.Select(d => new XElement(ProviderElement,
                        new XAttribute("ProviderName", d.ProviderName),
                        new XAttribute("Prefix", d.Prefix),
                        new XAttribute("Description", d.Description),
                        d.ConfigurationPath != null ? new XAttribute("ConfigurationPath", d.ConfigurationPath) : null))));
                using var memory = new MemoryStream();
                document.Save(memory);
                var bytes = m_dataProtector.Protect(memory.ToArray());
                using var stream = m_fileAccessor.Create(path, false, true);
                stream.Write(bytes, 0, bytes.Length);
            }
            catch (Exception ex)
            {
                m_logger.LogError(ex, $"The series providers could not be saved to '{path}'");
                m_errorSink.ReportError(ex, "The series providers could not be saved");
            }
        }
    }
}
