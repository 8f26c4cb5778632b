using ZallaRen.Communication;
using ZallaRen.DataSeries.FormulaLanguage;
using ZallaRen.WpfClient.Controls;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Common.Entities;
using System.Web;

namespace ZallaRen.WpfClient.Modules.FormulaLanguage
{
	/// <summary>
	/// Extension to df highlighting language that provides formula specific features.
	/// </summary>
	public interface IFormulaCodeEditorLanguage : ICodeEditorLanguage
	{
		/// <summary>
		/// Parsing context used for formula extraction.
		/// </summary>
		IFormulaParseContext ParseContext { get; set; }

		/// <summary>
		/// Tooltip provider for tokens in document.
		/// </summary>
		IToolTipForIdentifierProvider ToolTipProvider { get; set; }

		/// <summary>
		/// Gets and sets whether the text content is within the global function declaration.
		/// </summary>
		bool IsEditingFunctionDeclaration { get; set; }

		/// <summary>
		/// Gets and sets whether the text content is within a saved function declaration.
		/// </summary>
		bool IsEditingGlobalFunctionDeclaration { get; set; }

		/// <summary>
		/// Entities that can be referenced in the script.
		/// </summary>
		IDictionary<string, DownloadResult<IEntityContent>> DocumentEntities { get; set; }

		///<summary>
		/// List that can be referenced in the script
		///</summary>
		IDictionary<string, DownloadResult<string>> DocumentLists { get; set; }

		///<summary>
		/// A list of variable descriptions by code.
		///</summary>
		Dictionary<string,string> VariableDescriptions { get; set; }

		/// <summary>
		/// Returns token under the caret.
		/// </summary>
		/// <param name="offset">Caret offset.</param>
		/// <returns>Token under the caret if any.</returns>
		[return: MaybeNull]
		CodeToken LookupToken(int offset);

		/// <summary>
		/// Returns token following provided token.
		/// </summary>
		/// <param name="token">Token.</param>
		/// <returns>Following token if any.</returns>
		[return: MaybeNull]
		CodeToken NextToken(CodeToken token);

		/// <summary>
		/// Returns token preceding provided token.
		/// </summary>
		/// <param name="token">Token.</param>
		/// <returns>Preceding token if any.</returns>
		[return: MaybeNull]
		CodeToken PreviousToken(CodeToken token);

		/// <summary>
		/// Determines whether should hold completions window open for the offset specified.
		/// </summary>
		/// <param name="caretOffset">The caret offset.</param>
		/// <returns>May the window stay open.</returns>
		bool ContinueCompletions(int caretOffset);

		/// <summary>
		/// Loads completions for the context under the offset specified. 
		/// </summary>
		/// <param name="caretOffset">The caret offset.</param>
		/// <param name="cancellationToken">Operation cancellation token.</param>
		/// <returns>Async operation returning completion data.</returns>
		Task<CompletionResult> LoadCompletions(int caretOffset, CancellationToken cancellationToken);

	}
}
