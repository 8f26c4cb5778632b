using System;
using System.Collections.Generic;
using System.Linq;

namespace ZallaRen.FileStorage
{
    /// <summary>
    /// The metadata of a macro file. Each entry point is the macro name followed by its parameter
    /// types, for example "#rebase(System.EntityTypes.TimeSeries)".
    /// </summary>
    public sealed record MacroFileMeta(
        IReadOnlySet<string> EntryPoints,
        string Group,
        string RegionFilter,
        string MetaMatcher,
        (int Start, int End) Version,
        int MacroVersion,
        bool IsValid,
        bool IsAvailableForEntities)
    {
        /// <summary>
        /// The entry points split before their first '(' into the macro name and the parameter
        /// suffix; an entry point without parameters has an empty suffix.
        /// </summary>
        public IEnumerable<(string MacroName, string Suffix)> EntryPointParts =>
            (EntryPoints ?? Enumerable.Empty<string>()).Select(entryPoint =>
            {
                int index = entryPoint.IndexOf('(', StringComparison.Ordinal);
                return index < 0 ? (entryPoint, string.Empty) : (entryPoint.Substring(0, index), entryPoint.Substring(index));
            });
    }
}
