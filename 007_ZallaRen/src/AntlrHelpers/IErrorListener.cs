/*
 * Combines ANTLR's token and character error listeners with direct error reporting and a readable
 * error list.
 */
using System.Collections.Generic;
using Antlr4.Runtime;

namespace ZallaRen.AntlrHelpers;

public interface IErrorListener<T> : IAntlrErrorListener<IToken>, IAntlrErrorListener<int>
    where T : ErrorData
{
    void ReportError(T errorData);

    IReadOnlyCollection<T> Errors { get; }
}
