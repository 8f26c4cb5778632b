using Telerik.Windows.Controls.GridView;

namespace ZallaRen.WpfClient.Utilities
{
	/// <summary>
	/// Hands what the grids copy to the clipboard accessor, which retries while another program
	/// holds the clipboard.
	/// </summary>
	public sealed class BelnetorClipboardProvider : IGridViewClipboardProvider
	{
		private readonly IClipboardAccessor m_clipboardAccessor;

		public BelnetorClipboardProvider(IClipboardAccessor clipboardAccessor)
		{
			m_clipboardAccessor = clipboardAccessor;
		}

		public void SetClipboardDataObject(object data) => m_clipboardAccessor.SetClipboardDataObject(data);
	}
}
