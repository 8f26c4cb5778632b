using System;

namespace ZallaRen.Analytics.Providers.Excel
{
    /// <summary>
    /// An Excel series definition could not be read from the definition file.
    /// </summary>
    public sealed class ExcelSeriesDefinitionXmlLoadException : Exception
    {
        public ExcelSeriesDefinitionXmlLoadException(string message)
            : base(message)
        {
        }

        public ExcelSeriesDefinitionXmlLoadException(Exception innerException)
            : base("Error when loading excel series definition from xml: " + innerException.Message, innerException)
        {
        }
    }
}
