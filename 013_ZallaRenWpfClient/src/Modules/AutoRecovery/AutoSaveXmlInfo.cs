using System.Xml.Linq;

namespace ZallaRen.WpfClient.Modules.AutoRecovery
{
	/// <summary>
	/// The XML namespace of the auto-recovery files that the documents and activities write.
	/// </summary>
	public static class AutoSaveXmlInfo
	{
		public static readonly XNamespace XmlNamespace = "http://schemas.garderen.eu/2009/autosave";
	}
}
