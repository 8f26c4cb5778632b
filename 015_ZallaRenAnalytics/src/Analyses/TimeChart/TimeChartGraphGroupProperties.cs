/*
 * Extends the shared per-graph display settings with settings for a group of sub graphs: a group
 * type, a pane id, group and graph margins, a short description and an observable list of
 * sub-graph settings. The constructor's group type is stored twice. One copy is the current value,
 * and a readonly copy lets GetDefaultValue keep reporting it after GraphGroupType changes; every
 * other default lookup falls through to the base class. Most setters go through UpdateProperty,
 * but PaneId raises a change event that carries both its old and new value.
 */
using System.Collections.ObjectModel;

using ZallaRen.Analytics.Document;
using ZallaRen.ComponentModel;
using ZallaRen.Common.Collections;
using ZallaRen.AnalyticsProperties.Analyses.TimeChart;

namespace ZallaRen.Analytics.Analyses.TimeChart
{
	/// <summary>
	/// Holds display informaion for a TimeChart's sub graphs.
	/// </summary>
	public class TimeChartGraphGroupProperties : TimeChartGraphProperties
	{
		/// <summary>
		/// Both margins start as NaN, which is also the Default declared in their Manuscript
		/// attributes below.
		/// </summary>
		private double m_groupMargin = double.NaN;
        private double m_graphMargin = double.NaN;
		public TimeChartGraphGroupProperties(GraphGroupType defaultGraphGroupType, double defaultLineWidth, double defaultMarkerSize)
			: base(defaultLineWidth, defaultMarkerSize)
		{
			// Kept apart from m_graphGroupType so GetDefaultValue still returns the constructor's
			// type after GraphGroupType has been changed.
			m_defaultGraphGroupType = defaultGraphGroupType;

			m_graphGroupType = defaultGraphGroupType;

            // Starts empty, and the setter is protected, so outside code adds to this list rather
            // than replacing it.
            SubGraphs = new ObservableCollection<TimeChartSubGraphProperties>();
		}

        /// <summary>
        /// Looked up from the current GraphGroupType on every read, so it follows changes to that
        /// property without any cached state.
        /// </summary>
        public GraphGroupInformation GroupInformation => GraphGroupInformation.GroupInformationFromType(GraphGroupType);

	    [PresentationProperty]
	    public string AutoGroupId { get; set; }

        private string m_shortDescription;
	    [PresentationProperty]
	    public string ShortDescription
	    {
	        get => m_shortDescription;
	        set => UpdateProperty(ref m_shortDescription, value);
	    }

		private string m_paneId;
		[ManuscriptProperty("Pane id")]
		public string PaneId
		{
			get => m_paneId;
		    set
			{
				if (m_paneId != value)
				{
					var oldValue = m_paneId;
					m_paneId = value;
					// Unlike the UpdateProperty setters, this puts the previous and new pane id
					// into the event args so listeners can see what it changed from.
					OnPropertyChanged(new WithValuesPropertyChangedEventArgs(nameof(PaneId), oldValue, value));
				}
			}
		}

		private readonly GraphGroupType m_defaultGraphGroupType;

		private GraphGroupType m_graphGroupType;
		[ManuscriptProperty("Graph group type")]
		public GraphGroupType GraphGroupType
		{
			get => m_graphGroupType;
		    set => UpdateProperty(ref m_graphGroupType, value);
		}

		[ManuscriptProperty("Group margin", Default = double.NaN)]
		public double GroupMargin
		{
			get => m_groupMargin;
		    set => UpdateProperty(ref m_groupMargin, value);
		}

		[ManuscriptProperty("Graph margin", Default = double.NaN)]
		public double GraphMargin
		{
			get => m_graphMargin;
		    set => UpdateProperty(ref m_graphMargin, value);
		}
        
		[ManuscriptChannelsProperty]
        public ObservableCollection<TimeChartSubGraphProperties> SubGraphs { get; protected set; }

		#region IPropertyDefault Members

		/// <summary>
		/// Adds GraphGroupType to the base set of names that have a default; every other name is
		/// answered by the base class.
		/// </summary>
		public override bool HasDefaultValue(string propertyName)
		{
			switch (propertyName)
			{
				case nameof(GraphGroupType):
					return true;
				default:
					return base.HasDefaultValue(propertyName);
			}
		}

		public override object GetDefaultValue(string propertyName)
		{
			switch (propertyName)
			{
				case nameof(GraphGroupType):
					return m_defaultGraphGroupType;
				default:
					return base.GetDefaultValue(propertyName);
			}
		}

		#endregion
	}
}
