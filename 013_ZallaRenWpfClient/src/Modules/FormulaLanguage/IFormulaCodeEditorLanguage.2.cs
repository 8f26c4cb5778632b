/*
 * Extends ICodeEditorLanguage with formula-specific state: a parse context, a tooltip provider,
 * flags for editing function declarations, and lookups for document entities, lists and variable
 * descriptions, alongside token navigation and completion loading.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Communication;
using ZallaRen.Common.Entities;
using ZallaRen.DataSeries.FormulaLanguage;
using ZallaRen.WpfClient.Controls;

namespace ZallaRen.WpfClient.Modules.FormulaLanguage
{
    public interface IFormulaCodeEditorLanguage : ICodeEditorLanguage
    {
        IFormulaParseContext? ParseContext { get; set; }
        IToolTipForIdentifierProvider? ToolTipProvider { get; set; }
        bool IsEditingFunctionDeclaration { get; set; }
        bool IsEditingGlobalFunctionDeclaration { get; set; }

        IDictionary<string, DownloadResult<IEntityContent>>? DocumentEntities { get; set; }
        IDictionary<string, DownloadResult<string>>? DocumentLists { get; set; }
        Dictionary<string, string>? VariableDescriptions { get; set; }

        /// <summary>
        /// MaybeNull lets implementations return null despite the non-nullable type, so callers
        /// must check the token.
        /// </summary>
        [return: MaybeNull]
        CodeToken LookupToken(int offset);

        [return: MaybeNull]
        CodeToken NextToken(CodeToken token);

        [return: MaybeNull]
        CodeToken PreviousToken(CodeToken token);

        bool ContinueCompletions(int caretOffset);

        /// <summary>
        /// Asynchronous and cancellable, unlike ContinueCompletions, which answers synchronously
        /// for a caret offset.
        /// </summary>
        Task<CompletionResult> LoadCompletions(int caretOffset, CancellationToken cancellationToken);
    }
}
