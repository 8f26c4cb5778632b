/*
 * Exposes bar chart text settings (font, text colour and margin) to the view, where each effective
 * "Actual" value comes either from a template or from the item's own stored value. Which source is
 * used is decided per group by the UseCustomTextStyle, UseCustomTextColor and UseCustomTextMargin
 * flags. Writing an Actual property routes through PropertiesBaseUtilities.ChangeCustomProperty
 * together with the group's flag. Turning a flag on copies the template values into the stored
 * ones inside one undo transaction. The overridden OnPropertyChanged turns stored-value and flag
 * changes into notifications for the matching Actual properties. The generic subclass supplies the
 * template and forwards its change events.
 */
using System;
using System.Windows;
using System.Windows.Media;

using ZallaRen.Analytics;
using ZallaRen.Analytics.Analyses;
using ZallaRen.Analytics.Analyses.BarChart;
using ZallaRen.Analytics.Document;
using ZallaRen.Utilities;
using ZallaRen.WpfClient.ViewModels;
using ZallaRen.WpfClient.Utilities;

using FontStyle = System.Windows.FontStyle;
using AnalysesFontStyle = ZallaRen.Analytics.Analyses.FontStyle;

namespace ZallaRen.WpfClient.BarChart
{
	public abstract class FontViewPropertiesBase : Analyses.BarChart.FontProperties, IMarginViewProperties
	{
		/// <summary>
		/// Uses FontWeights.Regular as the default weight handed to the base constructor.
		/// </summary>
		protected FontViewPropertiesBase()
			: base(FontWeights.Regular)
		{
		}

		protected FontViewPropertiesBase(FontWeight defaultFontWeight)
			: base(defaultFontWeight)
		{
		}

		/// <summary>
		/// The template font family is returned only when the style flag is off and a template
		/// exists; in every other case the stored FontFamily is returned. The setter compares
		/// against this effective value, so writing the value already shown makes no call.
		/// Otherwise ChangeCustomProperty receives the property name, the current flag, a delegate
		/// that writes the stored value and a delegate that turns the style flag on.
		/// </summary>
		[Document.ActualProperty]
		public FontFamily ActualFontFamily
		{
			get { if (!this.UseCustomTextStyle && this.HasTemplate) { return this.TemplateFontFamily; } else { return this.FontFamily; } }
			set
			{
				if (!object.Equals(ActualFontFamily, value))
					PropertiesBaseUtilities.ChangeCustomProperty(this, this.BarChartView, "FontFamily", this.UseCustomTextStyle,
						delegate { this.FontFamily = value; },
						delegate { this.UseCustomTextStyle = true; }
						);
			}
		}

		/// <summary>
		/// Same rule as ActualFontFamily. For example, with no custom style and a template size of
		/// 12, reading gives 12 even if FontSize holds 10, and writing 12 does nothing.
		/// </summary>
		[Document.ActualProperty]
		public double ActualFontSize
		{
			get { if (!this.UseCustomTextStyle && this.HasTemplate) { return this.TemplateFontSize; } else { return this.FontSize; } }
			set
			{
				if (!object.Equals(ActualFontSize, value))
					PropertiesBaseUtilities.ChangeCustomProperty(this, this.BarChartView, "FontSize", this.UseCustomTextStyle,
						delegate { this.FontSize = value; },
						delegate { this.UseCustomTextStyle = true; }
						);
			}
		}

		/// <summary>
		/// The font unit follows the same text-style flag as the other font properties.
		/// </summary>
		[Document.ActualProperty]
		public FontUnit ActualSelectedFontUnit
		{
			get { if (!this.UseCustomTextStyle && this.HasTemplate) { return this.TemplateSelectedFontUnit; } else { return this.SelectedFontUnit; } }
			set
			{
				if (!object.Equals(ActualSelectedFontUnit, value))
					PropertiesBaseUtilities.ChangeCustomProperty(this, this.BarChartView, "SelectedFontUnit", this.UseCustomTextStyle,
						delegate { this.SelectedFontUnit = value; },
						delegate { this.UseCustomTextStyle = true; }
						);
			}
		}

		[Document.ActualProperty]
		public FontStretch ActualFontStretch
		{
			get { if (!this.UseCustomTextStyle && this.HasTemplate) { return this.TemplateFontStretch; } else { return this.FontStretch; } }
			set
			{
				if (!object.Equals(ActualFontStretch, value))
					PropertiesBaseUtilities.ChangeCustomProperty(this, this.BarChartView, "FontStretch", this.UseCustomTextStyle,
						delegate { this.FontStretch = value; },
						delegate { this.UseCustomTextStyle = true; }
						);
			}
		}

		[Document.ActualProperty]
		public FontStyle ActualFontStyle
		{
			get { if (!this.UseCustomTextStyle && this.HasTemplate) { return this.TemplateFontStyle; } else { return this.FontStyle; } }
			set
			{
				if (!object.Equals(ActualFontStyle, value))
					PropertiesBaseUtilities.ChangeCustomProperty(this, this.BarChartView, "FontStyle", this.UseCustomTextStyle,
						delegate { this.FontStyle = value; },
						delegate { this.UseCustomTextStyle = true; }
						);
			}
		}

		[Document.ActualProperty]
		public FontWeight ActualFontWeight
		{
			get { if (!this.UseCustomTextStyle && this.HasTemplate) { return this.TemplateFontWeight; } else { return this.FontWeight; } }
			set
			{
				if (!object.Equals(ActualFontWeight, value))
					PropertiesBaseUtilities.ChangeCustomProperty(this, this.BarChartView, "FontWeight", this.UseCustomTextStyle, delegate { this.FontWeight = value; },
						delegate { this.UseCustomTextStyle = true; }
						);
			}
		}

		/// <summary>
		/// Colour has its own flag, UseCustomTextColor, so it can be customised separately from the
		/// font.
		/// </summary>
		[Document.ActualProperty]
		public Color ActualTextColor
		{
			get { if (!this.UseCustomTextColor && this.HasTemplate) { return this.TemplateTextColor; } else { return this.TextColor; } }
			set
			{
				if (!object.Equals(ActualTextColor, value))
					PropertiesBaseUtilities.ChangeCustomProperty(this, this.BarChartView, "TextColor", this.UseCustomTextColor, delegate { this.TextColor = value; },
						delegate { this.UseCustomTextColor = true; }
						);
			}
		}

		/// <summary>
		/// Both margin properties share UseCustomTextMargin and compare with != instead of
		/// object.Equals.
		/// </summary>
		[Document.ActualProperty]
		public bool ActualUniformMargin
		{
			get { if (!this.UseCustomTextMargin && this.HasTemplate) { return this.TemplateUniformMargin; } else { return this.UniformMargin; } }
			set
			{
				if (this.ActualUniformMargin != value)
					PropertiesBaseUtilities.ChangeCustomProperty(this, this.BarChartView, "UniformMargin", this.UseCustomTextMargin, delegate { this.UniformMargin = value; },
						delegate { this.UseCustomTextMargin = true; }
						);
			}
		}

		[Document.ActualProperty]
		public Thickness ActualMargin
		{
			get { if (!this.UseCustomTextMargin && this.HasTemplate) { return this.TemplateMargin; } else { return this.Margin; } }
			set
			{
				if (this.ActualMargin != value)
					PropertiesBaseUtilities.ChangeCustomProperty(this, this.BarChartView, "Margin", this.UseCustomTextMargin, delegate { this.Margin = value; },
						delegate { this.UseCustomTextMargin = true; }
						);
			}
		}

		/// <summary>
		/// The first switch handles only the moment a flag becomes true while a chart view is
		/// attached and no calculation result is being applied. The base notification is raised
		/// first, and then the template values are copied into the stored properties, all inside
		/// one undo transaction. Because the stored values then equal the template values, the
		/// Actual values do not jump when the flag flips. Each copy assignment re-enters this
		/// method and takes the default path. Turning a flag off, or any change made during a
		/// calculation update, goes straight to the base.
		/// </summary>
		protected override void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
		{
			if (this.BarChartView != null)
			{
					switch (propertyName)
					{
						case "UseCustomTextStyle" when !IsUpdatingFromCalculationResult && UseCustomTextStyle:
							using (var t = BeginUndoTransaction("UseCustomTextStyle"))
							{
								base.OnPropertyChanged(propertyName);

								FontFamily = TemplateFontFamily;
								FontSize = TemplateFontSize;
								FontStretch = TemplateFontStretch;
								FontStyle = TemplateFontStyle;
								FontWeight = TemplateFontWeight;

								t.Commit();
							}
							break;
						
						case "UseCustomTextColor" when !IsUpdatingFromCalculationResult && UseCustomTextColor:
							using (var t = BeginUndoTransaction("UseCustomTextColor"))
							{
								base.OnPropertyChanged(propertyName);

								TextColor = TemplateTextColor;

								t.Commit();
							}
							break;
						
						case "UseCustomTextMargin" when !IsUpdatingFromCalculationResult && UseCustomTextMargin:
							using (var t = BeginUndoTransaction("UseCustomTextMargin"))
							{
								base.OnPropertyChanged(propertyName);

								UniformMargin = TemplateUniformMargin;
								Margin = TemplateMargin;

								t.Commit();
							}
							break;
						
						default:
							base.OnPropertyChanged(propertyName);
							break;
					}
				}
			else
				base.OnPropertyChanged(propertyName);

			// Runs for every call, whether or not a view is attached. Stored-value names are
			// raised directly on the base as "Actual" plus the name, so they do not loop back
			// through this override. Flag names re-enter this method for each dependent Actual
			// property; those names match no case here and end in the default branch.
			switch (propertyName)
			{
				case nameof(FontFamily):
				case nameof(FontSize):
				case nameof(FontStretch):
				case nameof(FontStyle):
				case nameof(FontWeight):
				case nameof(TextColor):
				case nameof(UniformMargin):
				case nameof(Margin):
					base.OnPropertyChanged($"Actual{propertyName}");
					break;
				
				case nameof(UseCustomTextStyle):
					this.OnPropertyChanged(nameof(ActualFontFamily));
					this.OnPropertyChanged(nameof(ActualFontSize));
					this.OnPropertyChanged(nameof(ActualFontStretch));
					this.OnPropertyChanged(nameof(ActualFontStyle));
					this.OnPropertyChanged(nameof(ActualFontWeight));
					break;

				case nameof(UseCustomTextColor):
					this.OnPropertyChanged(nameof(ActualTextColor));
					break;
				
				case nameof(UseCustomTextMargin):
					this.OnPropertyChanged(nameof(ActualUniformMargin));
					this.OnPropertyChanged(nameof(ActualMargin));
					break;
			}
		}

		/// <summary>
		/// Counts as updating when there is no chart view, so the template-copy branches never run
		/// without one.
		/// </summary>
		private bool IsUpdatingFromCalculationResult => this.BarChartView == null || this.BarChartView.IsUpdatingFromCalculationResult;

		/// <summary>
		/// Labels the transaction "Change of " plus the property description. This requires
		/// BarChartView to be non-null, which the caller has already checked.
		/// </summary>
		private ManuscriptViewModelUndoTransaction BeginUndoTransaction(string propertyName)
		{
			var propertyDescription = ManuscriptPropertiesBase.GetPropertyDescription(this, propertyName);
			return this.BarChartView.BeginUndoTransaction($"Change of {propertyDescription}");
		}

		/// <summary>
		/// Implemented by subclasses; these are read only when HasTemplate is true and the matching
		/// flag is off.
		/// </summary>
		protected abstract bool HasTemplate { get; }
		protected abstract FontFamily TemplateFontFamily { get; }
		protected abstract double TemplateFontSize { get; }
		protected abstract FontUnit TemplateSelectedFontUnit { get; }
		protected abstract FontStretch TemplateFontStretch { get; }
		protected abstract FontStyle TemplateFontStyle { get; }
		protected abstract FontWeight TemplateFontWeight { get; }
		protected abstract Color TemplateTextColor { get; }
		protected abstract bool TemplateUniformMargin { get; }
		protected abstract Thickness TemplateMargin { get; }

		public BarChartViewProperties BarChartView { get; set; }
	}

	/// <summary>
	/// Binds a concrete template type and re-raises the template's property changes on this object,
	/// so its Actual values refresh.
	/// </summary>
	public abstract class FontViewPropertiesBase<TTemplate> : FontViewPropertiesBase where TTemplate : Analyses.FontTemplateProperties
	{
		private TTemplate m_template;

		protected FontViewPropertiesBase() : base(FontWeights.Regular) {}
		protected FontViewPropertiesBase(FontWeight defaultFontWeight) : base(defaultFontWeight) {}

		/// <summary>
		/// Subscribes immediately, so the template passed here must not be null.
		/// </summary>
		protected FontViewPropertiesBase(FontWeight defaultFontWeight, TTemplate template) : base(defaultFontWeight)
		{
			this.m_template = template;
			this.m_template.PropertyChanged += HandleTemplatePropertyChanged;
		}

		protected override bool HasTemplate => this.Template != null;

		public TTemplate Template
		{
			get { return this.m_template; }
			// Unsubscribes from the old template before subscribing to the new one, so assigning
			// the same instance again does not double-subscribe.
			set
			{
				if (this.m_template != null)
					this.m_template.PropertyChanged -= HandleTemplatePropertyChanged;
				this.m_template = value;
				if (this.m_template != null)
					this.m_template.PropertyChanged += HandleTemplatePropertyChanged;
			}
		}

		void HandleTemplatePropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			this.OnTemplatePropertyChanged(e.PropertyName);
		}

		/// <summary>
		/// The template's property name is re-raised as this object's own name, for example
		/// "FontSize". The second switch in OnPropertyChanged then turns it into "ActualFontSize".
		/// Changes to the template's UseCustom flags are ignored, because this item's own flags
		/// decide which source is used.
		/// </summary>
		protected virtual void OnTemplatePropertyChanged(string propertyName)
		{
			if (propertyName.StartsWith("UseCustom", StringComparison.OrdinalIgnoreCase))
				return;

			// Property value will change, unless the item overrode the template settings
			this.OnPropertyChanged(propertyName);
		}
	}
}
