/*
 * Asynchronously supplies a read-only list of label suggestions for a given label context.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ZallaRen.Communication.DocumentLabels
{
	public interface IDocumentLabelsProvider
	{
		Task<IReadOnlyList<string>> GetDocumentLabelSuggestions(DocumentLabelContext context);
	}
}
