/*
 * Gives bar chart axis labels their effective weekly and quarterly frequency prefixes, taken from
 * a required template unless UseCustomFrequencyNames is on. Edits go through
 * PropertiesBaseUtilities.ChangeCustomProperty. Turning the flag goes through
 * ApplyTemplateProperties, which copies both template prefixes into the stored values. Template
 * changes and stored changes are both re-raised as notifications for the Actual properties.
 */
using System.ComponentModel;

using ZallaRen.Analytics;
using ZallaRen.Analytics.Analyses;
using ZallaRen.Analytics.Analyses.CommonProperties;
using ZallaRen.Analytics.Document;
using ZallaRen.Utilities;
using ZallaRen.WpfClient.ViewModels;
using ZallaRen.WpfClient.Utilities;

namespace ZallaRen.WpfClient.BarChart
{
	public class LocalizedFrequencyNameViewProperties : Analyses.BarChart.LocalizedFrequencyNameProperties
	{
		private readonly LocalizedFrequencyNameTemplateProperties m_template;

		/// <summary>
		/// The template is subscribed to here and never replaced, so it must be non-null and it
		/// stays the source for the object's whole lifetime.
		/// </summary>
		public LocalizedFrequencyNameViewProperties(BarChartViewProperties barChartView, LocalizedFrequencyNameTemplateProperties template)
		{
			this.BarChartView = barChartView;
			this.m_template = template;
			this.m_template.PropertyChanged += HandleTemplateChanged;
		}

		public BarChartViewProperties BarChartView { get; }

		public LocalizedFrequencyNameTemplateProperties Template => this.m_template;

		/// <summary>
		/// No null check on the template is needed, because the constructor requires one. When the
		/// flag is on, the base stored value is read, and the setter's delegate writes that same
		/// stored value.
		/// </summary>
		[Document.ActualProperty(nameof(QuarterlyFrequencyPrefix))]
		public override string ActualQuarterlyFrequencyPrefix
		{
			get { if (!this.UseCustomFrequencyNames) { return this.Template.QuarterlyFrequencyPrefix; } else { return base.QuarterlyFrequencyPrefix; } }
			set
			{
				if (this.ActualQuarterlyFrequencyPrefix != value)
					PropertiesBaseUtilities.ChangeCustomProperty(this, this.BarChartView, nameof(QuarterlyFrequencyPrefix), this.UseCustomFrequencyNames, delegate { base.QuarterlyFrequencyPrefix = value; },
						delegate { this.UseCustomFrequencyNames = true; }
						);
			}
		}

		[Document.ActualProperty(nameof(WeeklyFrequencyPrefix))]
		public override string ActualWeeklyFrequencyPrefix
		{
			get { if (!this.UseCustomFrequencyNames) { return this.Template.WeeklyFrequencyPrefix; } else { return base.WeeklyFrequencyPrefix; } }
			set
			{
				if (this.ActualWeeklyFrequencyPrefix != value)
					PropertiesBaseUtilities.ChangeCustomProperty(this, this.BarChartView, nameof(WeeklyFrequencyPrefix), this.UseCustomFrequencyNames, delegate { base.WeeklyFrequencyPrefix = value; },
						delegate { this.UseCustomFrequencyNames = true; }
						);
			}
		}

		/// <summary>
		/// Only the two prefix names are forwarded, as their Actual names; other template changes
		/// are ignored.
		/// </summary>
		private void HandleTemplateChanged(object sender, PropertyChangedEventArgs e)
		{
			switch (e.PropertyName)
			{
				case nameof(LocalizedFrequencyNameTemplateProperties.WeeklyFrequencyPrefix):
				case nameof(LocalizedFrequencyNameTemplateProperties.QuarterlyFrequencyPrefix):
					OnPropertyChanged($"Actual{e.PropertyName}");
					break;
			}
		}

		/// <summary>
		/// A flag change passes a delegate to ApplyTemplateProperties that copies both template
		/// prefixes, with base.OnPropertyChanged as the notifier. Afterwards both Actual names are
		/// raised, whichever way the flag moved. Stored prefix changes re-enter this method once
		/// with their Actual name, which matches no case here.
		/// </summary>
		protected override void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
		{
			if (propertyName == nameof(this.UseCustomFrequencyNames))
				PropertiesBaseUtilities.ApplyTemplateProperties(this, this.BarChartView, propertyName, this.UseCustomFrequencyNames,
					delegate { base.WeeklyFrequencyPrefix = this.Template.WeeklyFrequencyPrefix; base.QuarterlyFrequencyPrefix = this.Template.QuarterlyFrequencyPrefix; },
					base.OnPropertyChanged
					);
			else
				base.OnPropertyChanged(propertyName);

			switch (propertyName)
			{
				case nameof(WeeklyFrequencyPrefix):
				case nameof(QuarterlyFrequencyPrefix):
					OnPropertyChanged($"Actual{propertyName}");
					break;
				
				case nameof(UseCustomFrequencyNames):
					OnPropertyChanged(nameof(ActualWeeklyFrequencyPrefix));
					OnPropertyChanged(nameof(ActualQuarterlyFrequencyPrefix));
					break;
			}
		}
	}
}
