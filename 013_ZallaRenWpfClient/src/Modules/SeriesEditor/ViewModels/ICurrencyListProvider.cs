using System.Collections.Generic;
using ZallaRen.DataSeries;

namespace ZallaRen.WpfClient.Modules.SeriesEditor.ViewModels
{
	/// <summary>
	/// Read-only, so consumers cannot change the list of currencies offered.
	/// </summary>
	public interface ICurrencyListProvider
	{
		/// <summary>
		/// Gets the available currencies.
		/// </summary>
		IReadOnlyCollection<ExchangeRateCurrencyInformation> Currencies { get; }
	}
}
