/*
 * Holds one selected object of any type and notifies bindings through the base view model when it
 * is replaced.
 */
using ZallaRen.WpfClient.ViewModels;

namespace ZallaRen.WpfClient.BarChart
{
	public class GraphSelectionViewModel : ViewModelBase
	{
		private object m_selection;
		public object Selection
		{
			get { return m_selection; }
			set { UpdateProperty(ref m_selection, value); }
		}
	}
}
