/*
 * Joins ANTLR's token and int error callbacks with direct reporting and reading of errors.
 */
using System.Collections.Generic;
using Antlr4.Runtime;

namespace ZallaRen.Common.AntlrHelpers
{
	public interface IErrorListener<T> : IAntlrErrorListener<IToken>, IAntlrErrorListener<int> where T : ErrorData
	{
		void ReportError(T errorData);

		IReadOnlyCollection<T> Errors { get; }
	}
}
