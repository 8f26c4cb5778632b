using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ZallaRen.WpfClient.Documents;
using ZallaRen.WpfClient.Modules.Binder.ViewModels;

namespace ZallaRen.WpfClient.Modules.Binder
{
	/// <summary>
	/// The binder windows of the program.
	/// </summary>
	public interface IBinderWindowController
	{
		/// <summary>
		/// The open binders, in the order they were opened.
		/// </summary>
		IReadOnlyCollection<BinderWindowViewModel> Binders { get; }

		/// <summary>
		/// Opens a new binder in its own window; with a document, the binder starts with the
		/// document's presentation of the given analysis.
		/// </summary>
		Task CreateNew(IFileDocument? document, Guid presentationId);
	}
}
