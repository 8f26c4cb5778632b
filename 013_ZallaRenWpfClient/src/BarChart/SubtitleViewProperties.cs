using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using ZallaRen.Analytics.Document;
using ZallaRen.Analytics.DynamicText;
using ZallaRen.WpfClient.Analyses.BarChart;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.Utilities;

namespace ZallaRen.WpfClient.BarChart
{
	/// <summary>
	/// Provides functionality for controlling the view of a note with text content.
	/// </summary>
	public sealed class SubtitleViewProperties : SubtitleProperties, ISelectionInformation, IEditableDynamicTextItem
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="SubtitleViewProperties"/> class.
		/// </summary>
		/// <param name="barChartView">
		/// The chart view.
		/// </param>
		/// <param name="template">
		/// The associated chart layout.
		/// </param>
		/// <param name="defaultOrientation">
		/// Default orientation from the owner of the subtitle.
		/// </param>
		///
		/// <param name="elementDescription">
		/// A description of the chart element.
		/// </param>
		///
		/// <param name="position">
		/// A description of the position of the chart element.
		/// </param>
		public SubtitleViewProperties( BarChartViewProperties barChartView, SubtitleTemplateProperties template, Orientation defaultOrientation, string elementDescription, Dock position )
			: base( defaultOrientation, new CustomFontTemplateViewProperties( FontWeights.Regular, barChartView, template.Font ) )
		{
			// Position is assigned first and never changes afterwards, so the dock side is fixed
			// for the lifetime of this subtitle.
			Position = position;
			// ElementIdentifier is static, so every subtitle instance passes the same identifier
			// to its selection command bar.
			CommandBars = new ICommandBar[]
			              {
						  	new SelectionCommandBar( ElementIdentifier, "PresentationBar", "Note properties", elementDescription, this )
						  };
			BarChartView = barChartView;
			Template = template;
			// The helper must be created last because it is handed this instance and the template;
			// until it exists, OnPropertyChanged cannot be called, since it dereferences m_helper.
			m_helper = new ActualPropertyHelper( barChartView, base.OnPropertyChanged, this, template );
		}

		/// <summary>
		/// Gets the dock position of the subtitle.
		/// </summary>
		public Dock Position { get; }

		#region ISelectionInformation Members

		/// <summary>
		/// Gets the command bars.
		/// </summary>
		public IEnumerable<ICommandBar> CommandBars { get; }

		#endregion

		/// <summary>
		/// Gets the font view.
		/// </summary>
		public FontViewPropertiesBase FontView => Font;

		/// <summary>
		/// Gets the chart view.
		/// </summary>
		public BarChartViewProperties BarChartView { get; }

		/// <summary>
		/// Gets the template.
		/// </summary>
		public SubtitleTemplateProperties Template { get; }

		/// <summary>
		/// Gets or sets the actual text alignment.
		/// </summary>
		[ActualProperty]
		public TextAlignment ActualTextAlignment
		{
			// The custom flag decides the source: when it is false, the template value is returned
			// and the locally stored TextAlignment is ignored.
			get => UseCustomTextAlignment ? TextAlignment : Template.TextAlignment;

			set
			{
				// Assigning the value that is already shown is a no-op, so selecting the
				// template's current value does not switch the property to custom.
				if ( ActualTextAlignment != value )
				{
					m_helper.SetValue( value );
				}
			}
		}

		/// <summary>
		/// Gets or sets the actual orientation.
		/// </summary>
		[ActualProperty]
		public Orientation ActualOrientation
		{
			get => UseCustomOrientation ? Orientation : Template.Orientation;

			set
			{
				if ( ActualOrientation != value )
				{
					m_helper.SetValue( value );
				}
			}
		}

		/// <summary>
		/// Gets or sets the actual vertical alignment.
		/// </summary>
		[ActualProperty]
		public VerticalAlignment ActualVerticalAlignment
		{
			get => UseCustomVerticalAlignment ? VerticalAlignment : Template.VerticalAlignment;

			set
			{
				if ( ActualVerticalAlignment != value )
				{
					m_helper.SetValue( value );
				}
			}
		}

		/// <summary>
		/// The main property changed handler.
		/// </summary>
		/// <param name="propertyName">
		/// Name of the changed property.
		/// </param>
		protected override void OnPropertyChanged( [CallerMemberName] string propertyName = null )
		{
			// When the helper reports the notification as handled, the base class is not notified
			// for this property name.
			if ( m_helper.HandlePropertyChanged( propertyName ) )
			{
				return;
			}

			base.OnPropertyChanged( propertyName );
		}

		#region IEditableDynamicTextItem Members

		/// <summary>
		/// Gets the description.
		/// </summary>
		string IEditableDynamicTextItem.Description => "note";

		/// <summary>
		/// Gets or sets the text.
		/// </summary>
		string IEditableDynamicTextItem.UserText
		{
			// A predefined note whose converted text is empty shows TextOutput; in every other
			// case the user sees the converted stored text.
			get => ( String.IsNullOrEmpty( BarChartView.ConvertDynamicText( Text ) ) && TextMode == TextMode.Predefined )
				   ? TextOutput
				   : BarChartView.ConvertDynamicText( Text );

			set
			{
				// Text entered by the user is converted back before it is stored, and from then on
				// the note is treated as custom text.
				Text = BarChartView.ConvertDynamicTextBack( value );
				TextMode = TextMode.Custom;
			}
		}

		#endregion

		#region IDeletable Members

		/// <summary>
		/// Gets a value indicating whether this instance can be deleted.
		/// </summary>
		public bool CanDelete => true;

		/// <summary>
		/// Deletes the text.
		/// </summary>
		public void Delete() => Text = String.Empty;
		#endregion

		/// <summary>
		/// Guid.NewGuid runs once per process, so the identifier stays the same within a session
		/// but differs between runs.
		/// </summary>
		private static readonly Guid ElementIdentifier = Guid.NewGuid();
		private ActualPropertyHelper m_helper;
	}
}
