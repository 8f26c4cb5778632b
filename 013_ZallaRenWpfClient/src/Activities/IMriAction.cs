/*
 * Opens a single link asynchronously as one action.
 */
using System.Threading.Tasks;
using ZallaRen.Common;

namespace ZallaRen.WpfClient.Activities {

	public interface IMriAction {

		Task Open(Mri link);
	}
}
