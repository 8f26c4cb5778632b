/*
 * Loads the entity file definitions from the server's config XML on first access. The first read
 * of EntityFiles downloads the file, turns every matching child element of the root into a
 * definition, and keeps the collection for the life of the instance.
 */
using System;
using ZallaRen.Common.Xml;
using ZallaRen.Communication;

namespace ZallaRen.ExcelEntityFiles
{
    /// <summary>
    /// The Excel entity file definitions of the server's client/config/ExcelEntityFiles.xml
    /// (ExcelEntityFile elements), downloaded on first use.
    /// </summary>
    public sealed class ExcelEntityFileDefinitionCollectionSource : IExcelEntityFileDefinitionCollectionSource
    {
        public const string ExcelEntityFilesFileId = "client/config/ExcelEntityFiles.xml";

        private readonly Lazy<ExcelEntityFileCollection> m_entityFiles;

        public ExcelEntityFileDefinitionCollectionSource(IFileLoader fileLoader)
        {
            // Lazy's default mode runs the factory once even under concurrent first reads. If the
            // factory throws, the exception is cached and every later read rethrows it.
            m_entityFiles = new Lazy<ExcelEntityFileCollection>(() =>
            {
                var document = fileLoader.DownloadXmlFile(ExcelEntityFilesFileId, CachePreference.DownloadIfExpired, "config.general")
                    .Result("The Excel entity files could not be loaded.");
                var entityFiles = new ExcelEntityFileCollection();
                // The root is assumed present; a file with no matching elements yields an empty
                // collection.
                foreach (var element in document.Root!.Elements("ExcelEntityFile"))
                {
                    entityFiles.Add(ExcelEntityFileDefinition.FromXml(element));
                }

                return entityFiles;
            });
        }

        public ExcelEntityFileCollection EntityFiles => m_entityFiles.Value;
    }
}
