using ZallaRen.Common;
using ZallaRen.WpfClient.Documents;

namespace ZallaRen.WpfClient.ViewModels
{
	/// <summary>
	/// The header of a document's tab: its name, the file it comes from and its state.
	/// </summary>
	public sealed class DocumentHeaderInfo
	{
		public static readonly DocumentHeaderInfo Empty = new();

		public DocumentHeaderInfo(string? name = null)
		{
			Name = name;
		}

		public string? Name { get; private set; }

		public Mri? Path { get; private set; }

		public DocumentState State { get; private set; }

		public DocumentHeaderInfo Initialize(string? name, Mri? path, DocumentState state)
		{
			Name = name;
			Path = path;
			State = state;
			return this;
		}
	}
}
