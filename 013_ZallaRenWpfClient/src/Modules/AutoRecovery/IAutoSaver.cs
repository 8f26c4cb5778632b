using System.Threading.Tasks;
using System.Xml.Linq;

namespace ZallaRen.WpfClient.Modules.AutoRecovery
{
	/// <summary>
	/// Something whose state auto-recovery keeps (a document, or an activity's own state):
	/// <see cref="Generate"/> writes it as one auto-recovery file; the activity's
	/// <see cref="ZallaRen.WpfClient.Activities.IAutoSaveUser.OpenAutoSave"/> reads the files back.
	/// </summary>
	public interface IAutoSaver
	{
		XDocument Generate();
	}
}
