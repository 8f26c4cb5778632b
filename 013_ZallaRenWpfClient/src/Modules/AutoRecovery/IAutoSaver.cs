using System.Threading.Tasks;
using System.Xml.Linq;

namespace ZallaRen.WpfClient.Modules.AutoRecovery
{
	/// <summary>
	/// Something whose state auto-recovery keeps (a document, or an activity's own state):
	/// <see cref="Generate"/> writes it as one auto-recovery file, <see cref="LoadAutoSaveXml"/>
	/// reads it back.
	/// </summary>
	public interface IAutoSaver
	{
		XDocument Generate();

		Task LoadAutoSaveXml(XContainer document);
	}
}
