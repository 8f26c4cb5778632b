/*
 * Exposes one entity to COM callers through IEntity, even while its data may still be loading. The
 * first constructor takes pending tasks for the primary name, the download error and the meta
 * attributes. The second wraps an entity that is already loaded in completed tasks. Every getter
 * blocks on its task with GetAwaiter().GetResult(), so it sees the original exception rather than
 * an AggregateException.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Communication.Download;
using ZallaRen.Communication.Entity;
using ZallaRen.Analytics.Analyses.SeriesList;

namespace Belnetor.ComApi
{
    [Guid("151E38A6-912B-4195-8C8A-1BFF81C60F97")]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComDefaultInterface(typeof (IEntity))]
    public class EntityWrapper : IEntity
    {
        /// <summary>
        /// Null when the first constructor gets no meta attributes task; Title then falls back to
        /// the name and Metadata throws.
        /// </summary>
        private readonly Task<MetadataWrapper> m_metadata;
        private readonly Task<DownloadException> m_error;
        private readonly string m_name;
        private readonly Task<string> m_primaryName;

        public EntityWrapper(
            string name,
            Task<string> primaryName,
            Task<DownloadException> error,
            Task<MetaAttributeCollection> metaAttributes,
            IDictionaryAttributeCollectionSource attributeCollectionSource,
            ITitleGenerator titleGenerator,
            IConverter converter)
        {
            m_error = error;
            m_name = name;
            m_primaryName = primaryName;
            if (metaAttributes != null)
            {
                m_metadata = GetMetadataWrapper(metaAttributes, attributeCollectionSource, titleGenerator, converter);
            }
        }

        public EntityWrapper(
            ZallaRen.Common.Entities.IEntity entity,
            IDictionaryAttributeCollectionSource attributeCollectionSource,
            ITitleGenerator titleGenerator,
            IConverter converter)
        {
            m_name = entity.PrimaryName;
            m_primaryName = Task.FromResult(entity.PrimaryName);
            m_metadata = Task.FromResult(new MetadataWrapper(entity.MetaAttributes, attributeCollectionSource, titleGenerator, converter));
            m_error = Task.FromResult<DownloadException>(null);
        }

        public string Name
        {
            get
            {
                return m_name;
            }
        }

        public string PrimaryName
        {
            get
            {
                // A null task and a null result both give an empty string, so this getter never
                // returns null.
                return (m_primaryName == null ? null : m_primaryName.GetAwaiter().GetResult()) ?? string.Empty;
            }
        }

        public bool IsError
        {
            get
            {
                return m_error.GetAwaiter().GetResult() != null;
            }
        }

        public string ErrorMessage
        {
            get
            {
                return m_error.GetAwaiter().GetResult()?.Message ?? string.Empty;
            }
        }

        public string Title
        {
            get
            {
                // A download failure is rethrown before metadata is read, so the error is reported
                // in place of a metadata fault.
                CheckSeriesResult();
                // If the metadata task faulted, for example because the attributes resolved to
                // null, GetResult rethrows that exception here.
                var title = (m_metadata == null ? null : m_metadata.GetAwaiter().GetResult().Title);
                // A blank or whitespace-only title counts as absent, so callers always get at
                // least the plain name.
                if (string.IsNullOrWhiteSpace(title))
                {
                    return m_name;
                }

                return title;
            }
        }

        public IMetadata Metadata
        {
            get
            {
                CheckSeriesResult();
                if (m_metadata == null)
                {
                    throw new InvalidOperationException("m_metadata == null");
                }
                return m_metadata.GetAwaiter().GetResult();
            }
        }

        /// <summary>
        /// Blocks until the download settles and rethrows its DownloadException unchanged; a null
        /// result means no failure and lets the caller go on.
        /// </summary>
        protected void CheckSeriesResult()
        {
            var downloadException = m_error.GetAwaiter().GetResult();
            if (downloadException != null)
            {
                throw downloadException;
            }
        }

        /// <summary>
        /// Awaits the raw attributes. When they carry Unit but no DisplayUnit, it derives a display
        /// unit from the Unit and Currency definitions before wrapping them.
        /// </summary>
        private static async Task<MetadataWrapper> GetMetadataWrapper(
            Task<MetaAttributeCollection> metaAttributesTask,
            IDictionaryAttributeCollectionSource attributeCollectionSource,
            ITitleGenerator titleGenerator,
            IConverter converter)
        {
            // ConfigureAwait(false) keeps the continuation off the caller's synchronization
            // context, which the blocking getters may be holding while they wait.
            var metaAttributes = await metaAttributesTask.ConfigureAwait(false);
            if (metaAttributes == null)
            {
                throw new InvalidOperationException("metaAttributes == null");
            }

            // An existing DisplayUnit is left alone, and without Unit there is nothing to derive
            // from, so the collection passes through as received.
            if (!metaAttributes.HasAttribute("DisplayUnit") &&
                metaAttributes.HasAttribute("Unit"))
            {
                var unitDefinition = attributeCollectionSource.AttributeCollection["Unit"];
                var currencyDefinition = attributeCollectionSource.AttributeCollection["Currency"];
                var displayUnit = await SeriesListProcessor
                    .EvaluateDisplayUnit(metaAttributes, null, unitDefinition, currencyDefinition, null, CancellationToken.None).ConfigureAwait(false);
                if (displayUnit != null)
                {
                    // The derived value goes into a new collection built from the received one,
                    // which then takes its place for the rest of the method.
                    var source = new MetaAttributeCollection(metaAttributes, false);
                    source.Add("DisplayUnit", (object)displayUnit);
                    metaAttributes = source;
                }

                // Runs whether or not a display unit was found, so in this branch the result is
                // read-only, either as the new copy or as the collection received.
                metaAttributes.MakeReadOnly();
            }

            return new MetadataWrapper(metaAttributes, attributeCollectionSource, titleGenerator, converter);
        }
    }
}
