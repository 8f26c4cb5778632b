/*
 * Item that can be marked as being cut, exposing the Mri path to cut.
 */
using ZallaRen.Common;
using System;

namespace ZallaRen.WpfClient.Modules.FileStore.ViewModels {
	public interface ICanBeCut {
		Boolean IsBeingCut { get; set; }

		Mri PathToCut { get; }
	}
}
