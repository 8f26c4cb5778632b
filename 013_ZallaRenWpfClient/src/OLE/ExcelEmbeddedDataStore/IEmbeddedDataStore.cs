/*
 * Dual OLE Automation interface of the embedded data store, exposing a string and two flags.
 * DispIds 1 to 3 must match those on EmbeddedDataStoreComObject so that late-bound callers reach
 * the same members.
 */
#nullable enable

using Antlr4.Runtime.Misc;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace ZallaRen.WpfClient.OLE.ExcelEmbeddedDataStore
{
	[ComImport]
	[Guid("E5CAB6B0-429C-45FA-B0DF-BBD1768144DA")]
	[TypeLibType((short)(TypeLibTypeFlags.FOleAutomation | TypeLibTypeFlags.FDual))]
	public interface IEmbeddedDataStore
	{
		[DispId(1)]
		string Data { get; set; }

		[DispId(2)]
		bool JustCopied { get; set; }

		/// <summary>
		/// Set when the stored data names discontinued entities.
		/// </summary>
		[DispId(3)]
		bool ContainsDiscontinued { get; set; }
	}
}
