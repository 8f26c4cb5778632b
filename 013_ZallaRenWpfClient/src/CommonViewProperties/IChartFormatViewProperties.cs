/*
 * Chart format settings: a custom-locale flag, the locale name in effect, and views for naming
 * magnitudes and frequencies.
 */
namespace ZallaRen.WpfClient.CommonViewProperties;

public interface IChartFormatViewProperties
{
	bool UseCustomLocaleName { get; set; }

	string ActualLocaleName { get; set; }

	MagnitudeNameViewProperties MagnitudeNameView { get; }

	LocalizedFrequencyNameViewProperties FrequencyNameView { get; }
}
