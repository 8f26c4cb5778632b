/*
 * A style sheet directory with a description, a path and a read-only flag. ListStyleSheets returns
 * its files asynchronously, and the noCache flag is passed through.
 */
using ZallaRen.Common;
using ZallaRen.FileStorage;

using System.Collections.Generic;
using System.Threading.Tasks;

namespace ZallaRen.WpfClient.Modules.StyleSheet
{
    public interface IStyleSheetDirectory
    {
        string Description { get; }
        Mri Path { get; }
        Task<IEnumerable<IStyleSheetFile>> ListStyleSheets(bool noCache);
        bool IsReadOnly { get; }
	}
}
