/*
 * Gives a bar chart grid line its effective width, dash style and colour, each taken from an
 * optional GridLineTemplateProperties or from the item's own values. UseCustomStyle covers width
 * and dash style, and UseCustomColor covers colour. Edits go through
 * PropertiesBaseUtilities.ChangeCustomProperty. Flag changes go through ApplyTemplateProperties,
 * which receives a delegate that copies the template values and the base notifier. Changes to the
 * template or to the stored values are raised again as notifications for the Actual properties.
 */
using System;
using System.ComponentModel;
using System.Windows.Media;

using ZallaRen.Analytics;
using ZallaRen.Analytics.Analyses;
using ZallaRen.Analytics.Document;
using ZallaRen.Utilities;
using ZallaRen.WpfClient.Utilities;

namespace ZallaRen.WpfClient.BarChart
{
	public class GridLineTemplateViewProperties : Analyses.BarChart.GridLineProperties
	{
		private Analyses.BarChart.GridLineTemplateProperties m_template;

		public GridLineTemplateViewProperties(BarChartViewProperties barChartView)
		{
			this.BarChartView = barChartView;
		}

		private BarChartViewProperties BarChartView { get; }

		public Analyses.BarChart.GridLineTemplateProperties Template
		{
			get { return this.m_template; }
			set
			{
				// Re-subscribes only on a real change. The empty-name notification tells bindings
				// that every property may have changed, since all Actual values can depend on the
				// new template.
				if (this.m_template != value)
				{
					if (this.m_template != null)
						this.m_template.PropertyChanged -= HandleTemplatePropertyChanged;

					this.m_template = value;

					if (this.m_template != null)
						this.m_template.PropertyChanged += HandleTemplatePropertyChanged;

					this.OnPropertyChanged(string.Empty);
					this.OnPropertyChanged(nameof(Template));
				}
			}
		}

		/// <summary>
		/// Template names are mapped directly to Actual names on the base, for example LineColor to
		/// ActualLineColor. The template's own UseCustom flags are skipped.
		/// </summary>
		private void HandleTemplatePropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (!e.PropertyName.StartsWith("UseCustom", StringComparison.OrdinalIgnoreCase))
				base.OnPropertyChanged($"Actual{e.PropertyName}");
		}

		public double ActualLineWidth
		{
			// Falls back to the stored LineWidth when there is no template or the style flag is
			// on.
			get { if (!this.UseCustomStyle && this.Template != null) { return this.Template.LineWidth; } else { return this.LineWidth; } }
			set
			{
				if (this.ActualLineWidth != value)
					PropertiesBaseUtilities.ChangeCustomProperty(this, this.BarChartView, nameof(LineWidth), this.UseCustomStyle, delegate { this.LineWidth = value; },
						delegate { this.UseCustomStyle = true; }
						);
			}
		}

		public LineDashStyle ActualLineDashStyle
		{
			get { if (!this.UseCustomStyle && this.Template != null) { return this.Template.LineDashStyle; } else { return this.LineDashStyle; } }
			set
			{
				if (this.ActualLineDashStyle != value)
					PropertiesBaseUtilities.ChangeCustomProperty(this, this.BarChartView, nameof(LineDashStyle), this.UseCustomStyle, delegate { this.LineDashStyle = value; },
						delegate { this.UseCustomStyle = true; }
						);
			}
		}

		public Color ActualLineColor
		{
			get { if (!this.UseCustomColor && this.Template != null) { return this.Template.LineColor; } else { return this.LineColor; } }
			set
			{
				if (this.ActualLineColor != value)
					PropertiesBaseUtilities.ChangeCustomProperty(this, this.BarChartView, nameof(LineColor), this.UseCustomColor, delegate { this.LineColor = value; },
						delegate { this.UseCustomColor = true; }
						);
			}
		}

		/// <summary>
		/// When a chart view is attached, each flag change is handed to ApplyTemplateProperties
		/// with a delegate that copies the template values for that group, and
		/// base.OnPropertyChanged is passed as the notifier. Other names are raised normally. The
		/// second switch then raises the Actual names; these re-enter this method, match only the
		/// default branches and stop.
		/// </summary>
		protected override void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
		{
			if (this.BarChartView != null)
			{
				switch (propertyName)
				{
					case nameof(UseCustomStyle):
						PropertiesBaseUtilities.ApplyTemplateProperties(this, this.BarChartView, nameof(UseCustomStyle), this.UseCustomStyle,
							delegate { this.LineWidth = this.Template.LineWidth; this.LineDashStyle = this.Template.LineDashStyle; },
							base.OnPropertyChanged
							);
						break;

					case nameof(UseCustomColor):
						PropertiesBaseUtilities.ApplyTemplateProperties(this, this.BarChartView, nameof(UseCustomColor), this.UseCustomColor,
							delegate { this.LineColor = this.Template.LineColor; },
							base.OnPropertyChanged
							);
						break;

					default:
						base.OnPropertyChanged(propertyName);
						break;
				}
			}
			else
			{
				base.OnPropertyChanged(propertyName);
			}

			switch (propertyName)
			{
				case nameof(LineWidth):
				case nameof(LineDashStyle):
				case nameof(LineColor):
					this.OnPropertyChanged($"Actual{propertyName}");
					break;

				case nameof(UseCustomStyle):
					OnPropertyChanged(nameof(ActualLineWidth));
					OnPropertyChanged(nameof(ActualLineDashStyle));
					break;

				case nameof(UseCustomColor):
					OnPropertyChanged(nameof(ActualLineColor));
					break;
			}
		}
	}
}
