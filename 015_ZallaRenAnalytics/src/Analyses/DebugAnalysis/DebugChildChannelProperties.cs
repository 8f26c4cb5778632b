using System;
using System.Collections.Generic;
using System.Text;

using ZallaRen.Analytics.Document;
using ZallaRen.Communication.Entity;
using ZallaRen.Utilities;
using ZallaRen.Common.Entities;

namespace ZallaRen.Analytics.Analyses.DebugAnalysis
{
	/// <summary>
	/// Debug child channel properties.
	/// </summary>
	public class DebugChildChannelProperties : ListChannelBase
	{
		private bool m_isMetaCollapsed = true;

		#region Properties

		/// <summary>
		/// Gets or sets a description.
		/// </summary>
		[PresentationProperty]
		public string Description { get; set; }

		/// <summary>
		/// Gets or sets an error message.
		/// </summary>
		[PresentationProperty]
		public string ErrorMessage { get; set; }

		/// <summary>
		/// Gets the formatted list meta attributes.
		/// </summary>
		public string DisplayListMeta => FormatListMeta(ListMeta);

		/// <summary>
		/// Gets or sets the list meta attributes.
		/// </summary>
		[PresentationProperty]
		public MetaAttributeCollection ListMeta { get; set; }

		/// <summary>
		/// Is the metadata being collapsed.
		/// </summary>
		public bool IsMetaCollapsed
		{
			// Starts collapsed; raises a change so bound views can expand or hide the metadata.
			get { return m_isMetaCollapsed; }
			set { UpdateProperty(ref m_isMetaCollapsed, value); }
		}

		/// <summary>
		/// Gets or sets the channel Id.
		/// </summary>
		[ManuscriptChannelIdProperty]
		public string Id { get; set; } = Guid.NewGuid().ToString();
		#endregion

		/// <summary>
		/// Format meta attributes as a string.
		/// </summary>
		/// <param name="meta">Attributes to format.</param>
		public static string FormatListMeta(MetaAttributeCollection meta)
		{
			// The object cast makes this a reference null check that bypasses any equality
			// operator defined on the collection; null gives an empty string.
			if ((object)meta == null)
			{
				return string.Empty;
			}

			StringBuilder builder = new StringBuilder();
				
			foreach (KeyValuePair<string, List<object>> kvp in meta)
			{
				// One line per key; values are appended with no separator, e.g. key "A" with
				// values 1 and 2 gives "A=12".
				builder.Append(kvp.Key).Append('=');
				foreach (object value in kvp.Value)
				{
					builder.Append(value);
				}
				builder.AppendLine();
			}
			return builder.ToString();
		}
	}
}
