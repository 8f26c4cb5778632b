/*
 * Describes a named set of formula function definitions that may be global or read-only. It also
 * carries the document entities, lists, variables and variable descriptions that belong to that
 * set, and lets new definitions be stored.
 */
using ZallaRen.Communication;
using ZallaRen.Common.Entities;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ZallaRen.DataSeries.FormulaLanguage
{
    public interface IFunctionDefinitionResult
    {
        string Id { get; }
        string Name { get; }
        bool IsReadOnly { get; }

        IEnumerable<(string Name, FunctionDefinition FunctionDefinition)> Definitions { get;  }
        bool IsGlobal { get; }
        /// <summary>
        /// Takes name and definition pairs in the same shape that Definitions returns.
        /// </summary>
        Task StoreDefinitions(IReadOnlyCollection<(string Name, FunctionDefinition FunctionDefinition)> definitions);
        IDictionary<string, DownloadResult<IEntityContent>> DocumentEntities { get; }
        IDictionary<string, DownloadResult<string>> DocumentLists { get; }
        Dictionary<string, string> VariableDescriptions { get; }
        Dictionary<string, FormulaDocumentVariable> DocumentVariables { get; }
    }
}
