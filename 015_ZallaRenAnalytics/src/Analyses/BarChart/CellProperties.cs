/*
 * Describes one bar chart cell as text settings plus an analysis channel id, a point in time and
 * an ordering index, built on a font passed to the TextProperties base.
 */
using System;
using System.Linq;
using System.Windows;
using ZallaRen.Analytics.Analyses.CommonProperties;
using ZallaRen.Analytics.Document;
using ZallaRen.DataSeries;
using ZallaRen.Utilities;
using ZallaRen.Common.Entities;
namespace ZallaRen.Analytics.Analyses.BarChart
{
public class CellProperties : TextProperties, IOrderedChannelProperties
		{
		int m_index;
		/// <summary>
		/// Starts as PointInTime.Empty rather than null, in line with the empty-string default
		/// declared for the property.
		/// </summary>
		PointInTime m_pointInTime = PointInTime.Empty;
		public CellProperties(FontProperties font)
			: base(font)
			{
			}
		// from IOrderedChannelProperties	
		[ManuscriptChannelIdProperty]
		public string AnalysisChannelId
			{
			get;
			set;
			}
		[ManuscriptProperty("Point in time", Default = "", PersistOnlyWhenOtherChanges = true)]
		public PointInTime PointInTime
			{
			get
				{
				return m_pointInTime;
				}
			set
				{
				UpdateProperty(ref m_pointInTime, value, "PointInTime");
				}
			}

		[PresentationProperty]
		public int Index
			{
			get
				{
				return m_index;
				}
			set
				{
				UpdateProperty(ref m_index, value, "Index");
				}
			}
		}
}
