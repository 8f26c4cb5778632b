using ZallaRen.Settings2;
using ZallaRen.Utilities;

namespace ZallaRen.Communication.Entity
{
	/// <summary>
	/// The local database that holds the dictionary of attribute definitions and values.
	/// </summary>
	public sealed class DictionaryAttributeCollectionConfiguration : SettingsBase, IDictionaryAttributeCollectionConfiguration
	{
		[Setting(@"${LocalApplicationData}\Quanovel Financial\Dictionary.db")]
		public string DatabaseFilePath => PathUtilities.ExpandSpecialFolders((string)GetValue())!;

		[Setting(true)]
		public bool ConnectionPooling => GetValue<bool>();

		[Setting(true)]
		public bool CommandPooling => GetValue<bool>();

		[Setting(false)]
		public bool SkipSomeDictionaryAttributes => GetValue<bool>();
	}
}
