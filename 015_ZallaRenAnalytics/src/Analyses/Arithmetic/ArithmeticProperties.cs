/*
 * Holds one analysis-level arithmetic setting, the mode for handling missing series, using
 * MissingInputMode from the Scalar2 namespace. Its ManuscriptProperty attribute declares Error as
 * the default, and the setter goes through UpdateProperty.
 */
using ZallaRen.Analytics.Document;
using ZallaRen.Analytics.Analyses.Scalar2;
using ZallaRen.Utilities;

namespace ZallaRen.Analytics.Analyses.Arithmetic
{
	public class ArithmeticProperties : PropertyChangedBase
	{
		#region Private Fields

		private MissingInputMode m_selectedMissingInputMode;

		#endregion

		#region · Properties ·

		[ManuscriptProperty("The way we should handle missing series", Default = MissingInputMode.Error)]
		public MissingInputMode SelectedMissingInputMode
		{
			get { return m_selectedMissingInputMode; }
			set { UpdateProperty(ref m_selectedMissingInputMode, value, nameof(SelectedMissingInputMode)); }
		}

		#endregion

	}
}
