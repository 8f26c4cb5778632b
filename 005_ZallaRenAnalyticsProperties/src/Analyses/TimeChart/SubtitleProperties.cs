/*
 * Subtitle settings for a time chart: the base is built with FontWeights.Light and size 13. Title
 * can come from a document variable named in TitleSource, which is resolved after the
 * TitlePropertiesBase variables.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;

namespace ZallaRen.AnalyticsProperties.Analyses.TimeChart
{
	/// <summary>
	/// Class SubtitleProperties.
	/// </summary>
	[CLSCompliant(false)]
	[ManuscriptGenerator()]
	public partial class SubtitleProperties : TitlePropertiesBase
	{
		public SubtitleProperties() : base(FontWeights.Light, 13)
		{
		}

		#region Title

		private string m_title;

		[ManuscriptProperty("Subtitle text")]
		public string Title
		{
			get { return this.m_title; }
			set { UpdateProperty(ref m_title, value); }
		}
		#endregion
		#region TitleSource

		/// <summary>
		/// If the named variable is missing, variable application resets this to null and leaves
		/// Title unchanged.
		/// </summary>
		private string m_titleSource;

		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "Title" })]
		public string TitleSource
		{
			get { return this.m_titleSource; }
			set { SetProperty(ref m_titleSource, value); }
		}
		#endregion
	}
}
