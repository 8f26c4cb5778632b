/*
 * Loads and saves an XML configuration document at a settable path and reports its last change
 * time.
 */
using System;
using System.Xml.Linq;

namespace ZallaRen.Analytics.Providers.Excel
{
    public interface IExcelConfigManager
    {
        XDocument LoadConfig();
        void SaveConfig(XDocument document);

        DateTime LastChanged { get; }
        string ConfigurationPath { get; set; }
    }
}
