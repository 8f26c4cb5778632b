using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Logging;
using ZallaRen.Communication;
using ZallaRen.Communication.Download;
using ZallaRen.DataSeries;
using ZallaRen.Providers;

namespace ZallaRen.Analytics.Providers.Talrotro
{
    /// <summary>
    /// Series of the Talrotro terminal, named "ih:bl:SECURITY[:FIELD][:KEY=VALUE...]" (as
    /// <see cref="TalrotroExcelParser.Assemble"/> writes them: a colon in the security is doubled,
    /// no field means PX_LAST). The metadata of a series comes from its name and is kept in the
    /// shared-info cache; the values come from a Talrotro terminal session, which this machine
    /// does not have, so every series load reports that.
    /// </summary>
    public sealed class TalrotroSeriesProvider : SeriesProviderBase
    {
        private const string DefaultField = "PX_LAST";

        private readonly IItemCache<MetaAttributeCollection> m_metaCache;

        public TalrotroSeriesProvider(IItemCache<MetaAttributeCollection> metaCache, ILogger logger)
            : base(logger)
        {
            m_metaCache = metaCache;
        }

        /// <summary>
        /// A Talrotro series name split into its parts; <see cref="Name"/> is the text it was read
        /// from.
        /// </summary>
        public sealed class ParsedName
        {
            public ParsedName(string security, string field, IReadOnlyDictionary<string, string> overrides, string name)
            {
                Security = security;
                Field = field;
                Overrides = overrides;
                Name = name;
            }

            public string Security { get; }

            /// <summary>
            /// Empty for the default field, PX_LAST.
            /// </summary>
            public string Field { get; }

            public IReadOnlyDictionary<string, string> Overrides { get; }

            public string Name { get; }

            /// <summary>
            /// Reads a name without the provider prefix: the security, then the field unless the
            /// next part is an override, then the overrides.
            /// </summary>
            public static ParsedName Parse(string name)
            {
                string[] parts = name.Replace("::", "\0").Split(':').Select(p => p.Replace('\0', ':').Trim()).ToArray();
                if (parts[0].Length == 0)
                {
                    throw new FormatException("The Talrotro series name '" + name + "' names no security.");
                }

                int next = parts.Length > 1 && !parts[1].Contains('=') ? 2 : 1;
                var overrides = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                foreach (string part in parts.Skip(next))
                {
                    int equals = part.IndexOf('=');
                    if (equals <= 0)
                    {
                        throw new FormatException("'" + part + "' in the Talrotro series name '" + name + "' is no override (KEY=VALUE).");
                    }
                    overrides[part.Substring(0, equals)] = part.Substring(equals + 1);
                }

                return new ParsedName(parts[0], next == 2 ? parts[1] : string.Empty, overrides, name);
            }
        }

        protected override IEnumerable<Task<DownloadResult<Series>>> LoadSeriesAsyncOverride(IEnumerable<ItemRequest> names, CalculationContext calculationContext, CancellationToken cancellationToken)
        {
            return names.Select(request =>
            {
                try
                {
                    ParsedName parsed = Parse(request);
                    return Task.FromResult(new DownloadResult<Series>(new DownloadException(
                        "No Talrotro terminal session is available to read " + parsed.Security + " " + (parsed.Field.Length == 0 ? DefaultField : parsed.Field) + ".")));
                }
                catch (FormatException ex)
                {
                    return Task.FromResult(new DownloadResult<Series>(new DownloadException(ex.Message, ex)));
                }
            });
        }

        protected override IEnumerable<Task<DownloadResult<IEntity>>> LoadEntitiesAsyncOverride(IEnumerable<ItemRequest> names, CalculationContext calculationContext, CancellationToken cancellationToken)
        {
            CachePreference cachePreference = calculationContext.CachePreferenceOrDownloadIfExpired();
            return names.Select(request =>
            {
                try
                {
                    string primaryName = SeriesCatalog.MakeSeriesNameWithPrefix(request.Name.NameWithoutPrefix, this);
                    MetaAttributeCollection meta = cachePreference != CachePreference.AvoidCache ? m_metaCache.LoadFromCache(primaryName, cachePreference.Cutoff) : null;
                    if (meta == null)
                    {
                        ParsedName parsed = Parse(request);
                        var attributes = new MetaAttributeCollection
                        {
                            { "PrimName", primaryName },
                            { "Description", parsed.Security + " " + (parsed.Field.Length == 0 ? DefaultField : parsed.Field) + string.Concat(parsed.Overrides.Select(o => ", " + o.Key + "=" + o.Value)) },
                            { "EntityType", "TimeSeries" },
                            { "Database", Descriptor.Description },
                            { "TalrotroDisableCopy", true },
                            { "SeriesProviderSourceMask", (int)SeriesProviderSourceMaskFlags.Talrotro }
                        };
                        meta = attributes.MakeReadOnly();
                        m_metaCache.StoreInCache(meta);
                    }
                    return Task.FromResult(DownloadResult.Create<IEntity>(BasicEntity.TimeSeriesFromMeta(meta)));
                }
                catch (FormatException ex)
                {
                    return Task.FromResult(new DownloadResult<IEntity>(new DownloadException(ex.Message, ex)));
                }
            });
        }

        /// <summary>
        /// The name as the user wrote it: securities are case sensitive.
        /// </summary>
        private static ParsedName Parse(ItemRequest request)
        {
            Identifier.ParsePrefix(request.Name.OriginalName, out _, out string name);
            return ParsedName.Parse(name);
        }
    }
}
