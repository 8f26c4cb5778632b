using System.Collections.ObjectModel;
using ZallaRen.ExcelEntityFiles;

namespace ZallaRen.Common.Xml
{
    /// <summary>
    /// The Excel entity file definitions of the server's ExcelEntityFiles file, in document order.
    /// </summary>
    public sealed class ExcelEntityFileCollection : Collection<ExcelEntityFileDefinition>
    {
    }
}
