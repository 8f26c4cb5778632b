using System;
using System.IO;
using System.Xml.Linq;

namespace ZallaRen.Analytics.Providers.Excel
{
    /// <summary>
    /// Keeps the spreadsheet definitions in the XML file at <see cref="ConfigurationPath"/>; the
    /// file's last write time is <see cref="LastChanged"/>.
    /// </summary>
    public sealed class ExcelConfigManager : IExcelConfigManager
    {
        /// <summary>
        /// Null when no path is set or no file has been written there yet.
        /// </summary>
        public XDocument LoadConfig()
        {
            if (string.IsNullOrEmpty(ConfigurationPath) || !File.Exists(ConfigurationPath))
                return null;

            return XDocument.Load(ConfigurationPath);
        }

        public void SaveConfig(XDocument document)
        {
            if (string.IsNullOrEmpty(ConfigurationPath))
                throw new InvalidOperationException("No configuration path is set.");

            var directory = Path.GetDirectoryName(ConfigurationPath);
            if (!string.IsNullOrEmpty(directory))
                Directory.CreateDirectory(directory);

            document.Save(ConfigurationPath);
        }

        /// <summary>
        /// In UTC; <see cref="DateTime.MinValue"/> while there is no file, as for an empty
        /// collection.
        /// </summary>
        public DateTime LastChanged
            => !string.IsNullOrEmpty(ConfigurationPath) && File.Exists(ConfigurationPath)
                ? File.GetLastWriteTimeUtc(ConfigurationPath)
                : DateTime.MinValue.ToUniversalTime();

        public string ConfigurationPath { get; set; }
    }
}
