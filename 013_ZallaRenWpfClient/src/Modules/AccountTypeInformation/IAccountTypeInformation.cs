using System.ComponentModel;

namespace ZallaRen.WpfClient.Modules.AccountTypeInformation
{
	/// <summary>
	/// Raises PropertyChanged so bound views update when the title or the legacy flag changes.
	/// </summary>
	public interface IAccountTypeInformation : INotifyPropertyChanged
	{
		/// <summary>
		/// Gets the title with account model.
		/// </summary>
		/// <value>The title with account.</value>
		string TitleWithAccount { get; }

		/// <summary>
		/// Is the account type legacy?
		/// </summary>
		bool IsLegacy { get; }
	}
}
