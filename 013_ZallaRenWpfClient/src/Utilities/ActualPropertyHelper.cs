using ZallaRen.AnalyticsProperties;
using ZallaRen.DataSeries.FormulaLanguage;
using ZallaRen.Graphics;
using ZallaRen.Units;

namespace ZallaRen.WpfClient.Utilities
{
	/// <summary>
	/// Utility class for creating ActualPropertyHelper instances.
	/// </summary>
	public static class ActualPropertyHelper
	{
		/// <summary>
		/// Creates an undoable helper capable of converting PropertyValue instances to Actual Values
		/// </summary>
		public static ActualPropertyHelper<T> Create<T>(T properties) where T : PropertyChangedBase
		{
			return new ActualPropertyHelper<T>(properties);
		}

		/// <summary>
		/// Creates an undoable helper capable of converting PropertyValue instances to Actual Values
		/// </summary>
		public static ActualPropertyHelper<T> Create<T>(IUndoTransactionSource source, T viewProperties, T templateProperties) where T : PropertyChangedBase
		{
			return new ActualPropertyHelper<T>(source, viewProperties, templateProperties);
		}
	}

	/// <summary>
	/// Helper that allows you to look up Actual Values from the current PropertyBag, or a VD style and Template object
	/// when Actual Values are not available on the PropertyBag, or when Derived Values vary between the two.
	/// </summary>
	public class ActualPropertyHelper<T> : ActualPropertyHelper<T, T>
		where T : PropertyChangedBase
	{
		/// <summary>
		/// Construct.
		/// </summary>
		public ActualPropertyHelper(T viewProperties, string group = null)
			: base(viewProperties, group) { }

		/// <summary>
		/// Creates an undoable helper capable of converting PropertyValue instances to Actual Values
		/// </summary>
		public ActualPropertyHelper(IUndoTransactionSource source, T viewProperties, T templateProperties, string group = null)
			: base(source, viewProperties, templateProperties, group) { }
	}
}
