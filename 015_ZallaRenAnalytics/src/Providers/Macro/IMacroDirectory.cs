/*
 * A macro directory with a description, a path, a read-only flag and an asynchronous listing of
 * its macro files.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ZallaRen.Common;

namespace ZallaRen.Analytics.Providers.Macro
{
	public interface IMacroDirectory
	{
		string Description { get; }
		Mri Path { get; }
		Task<IEnumerable<IMacroFile>> ListFiles();
		bool IsReadOnly { get; }
	}
}
