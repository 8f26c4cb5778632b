using ZallaRen.Analytics.Document;
using ZallaRen.Utilities;

namespace ZallaRen.Analytics.Analyses.DebugAnalysis
{
	/// <summary>
	/// Debug properties.
	/// </summary>
	public class DebugProperties : PropertyChangedBase
	{
		/// <summary>
		/// Gets the lists, used in debugging.
		/// </summary>
		[ManuscriptNestedProperty]
		public NestedItems<DebugListChannelProperties> Lists { get; } = new NestedItems<DebugListChannelProperties>();
	}
}
