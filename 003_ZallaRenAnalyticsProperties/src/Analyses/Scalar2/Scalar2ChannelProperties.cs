/*
 * Extends the list channel base with a Description for scalar2 channels. The static constructor
 * registers a variable hook that defers to the shared ManuscriptUtilities.ApplyVariables with the
 * base type. ApplyTo first lets the base copy its state, then copies Description only when the
 * target is also a Scalar2ChannelProperties and the filter allows it.
 */
using System;
using System.Collections.Generic;
using ZallaRen.Common;
using ZallaRen.Common.Collections;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;

namespace ZallaRen.AnalyticsProperties.Analyses.Scalar2
{
	public class Scalar2ChannelProperties : ListChannelBase
	{
		private string m_description;

		/// <summary>
		/// Gets or sets the unique ID of the channel.
		/// </summary>
		[ManuscriptChannelIdProperty]
		public string AnalysisChannelId
		{
			get;
			set;
		}

		[PresentationProperty]
		public string Description
		{
			get { return m_description; }
			set { UpdateProperty(ref m_description, value); }
		}

		static Scalar2ChannelProperties()
		{
			ManuscriptUtilities.RegisterApplyVariables<Scalar2ChannelProperties>(ApplyVariablesGenerated);
		}

		public override void ApplyTo(
			ListChannelBase target,
			IRecordFactory recordFactory,
			Func<object, string, bool> filter = null)
		{
			if (target == null)
				throw new ArgumentNullException(nameof(target));

			base.ApplyTo(target, recordFactory, filter);

			// A target of another ListChannelBase subtype still receives the base copy above; only
			// Description is skipped.
			if (!(target is Scalar2ChannelProperties scalarTarget))
				return;

			// Do property "Description"
			if (filter is null || filter.Invoke(this, nameof(Description)))
			{
				scalarTarget.Description = this.Description;
			}
		}

		private static void ApplyVariablesGenerated(
			ManuscriptPropertiesBase __store, 
			IReadOnlyDictionary<string, DocumentVariable> __variables, 
			IConverter __converter)
		{
			ManuscriptUtilities.ApplyVariables(typeof(ListChannelBase), __store, __variables, __converter);
		}

	}
}
