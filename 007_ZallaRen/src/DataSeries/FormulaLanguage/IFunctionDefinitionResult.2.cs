/*
 * Holds a named set of function definitions, each paired with a string key, and stores them
 * asynchronously; read-only and global flags go with it. String-keyed maps also hold download
 * results for document entities and lists, variable descriptions and document variables.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ZallaRen.Common.Entities;
using ZallaRen.Communication;

namespace ZallaRen.DataSeries.FormulaLanguage;

public interface IFunctionDefinitionResult
{
	string Id { get; }
	string Name { get; }
	bool IsReadOnly { get; }
	IEnumerable<(string, FunctionDefinition)> Definitions { get; }
	bool IsGlobal { get; }

	Task StoreDefinitions(IReadOnlyCollection<(string, FunctionDefinition)> definitions);

	IDictionary<string, DownloadResult<IEntityContent>> DocumentEntities { get; }
	IDictionary<string, DownloadResult<string>> DocumentLists { get; }
	Dictionary<string, string> VariableDescriptions { get; }
	Dictionary<string, FormulaDocumentVariable> DocumentVariables { get; }
}
