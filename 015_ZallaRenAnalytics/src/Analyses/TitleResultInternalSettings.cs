/*
 * Plain holder for a title generator result behind ITitleResultInternalSettings.
 */
using ZallaRen.Communication.Entity;

namespace ZallaRen.Analytics.Analyses
{
	public class TitleResultInternalSettings : ITitleResultInternalSettings
	{
		public TitleGeneratorResult TitleGeneratorResult { get; set; }
	}
}
