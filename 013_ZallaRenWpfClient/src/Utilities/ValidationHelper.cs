using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ZallaRen.WpfClient.Utilities
{
	/// <summary>
	/// Validation of the values entered in a view.
	/// </summary>
	public static class ValidationHelper
	{
		/// <summary>
		/// True when neither the element nor any element below it in the visual tree has a
		/// validation error.
		/// </summary>
		public static bool IsValid(DependencyObject element)
		{
			if (Validation.GetHasError(element))
				return false;
			for (int i = 0; i < VisualTreeHelper.GetChildrenCount(element); i++)
			{
				if (!IsValid(VisualTreeHelper.GetChild(element, i)))
					return false;
			}
			return true;
		}
	}
}
