/*
 * Exposes a collection of Excel entity file definitions.
 */
using ZallaRen.Common.Entities;
using ZallaRen.Common.Xml;

namespace ZallaRen.ExcelEntityFiles
{
    public interface IExcelEntityFileDefinitionCollectionSource
    {
        ExcelEntityFileCollection EntityFiles { get; }
    }
}
