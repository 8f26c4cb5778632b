using System;
using System.Collections.Generic;
using ZallaRen.AnalyticsProperties;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;

namespace ZallaRen.AnalyticsProperties.Analyses.Transpose
{
	/// <summary>
	/// This class holds property <see cref="IsIncluded"/>.
	/// </summary>
	public class TransposeChannelProperties
		: ListChannelBase
	{
		static TransposeChannelProperties()
		{
			ManuscriptUtilities.RegisterApplyVariables<global::ZallaRen.AnalyticsProperties.Analyses.Transpose.TransposeChannelProperties>(ApplyVariablesGenerated);
		}
		
		private bool m_isIncluded;

		[ManuscriptProperty("Is included")]
		public bool IsIncluded
		{
			get { return m_isIncluded; }
			set { this.UpdateProperty(ref m_isIncluded, value, nameof(IsIncluded)); }
		}

		#region Generated code

		/// <summary>
		/// Applies all generated and non-generated property values from this instance to other instance of the same type.
		/// </summary>
		/// <param name="target">The instance of target types.</param>
		/// <param name="recordFactory">Factory used to create and manage channel items.</param>
		/// <param name="filter">A filter function to control which properties are applied. If not defined all properties are applied.</param>
		public override void ApplyTo(ListChannelBase target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
		{
			if (target == null) { throw new ArgumentNullException(nameof(target)); }
			// The base properties are copied even when the target is not a
			// TransposeChannelProperties.
			base.ApplyTo(target, recordFactory, filter);

			if (!(target is global::ZallaRen.AnalyticsProperties.Analyses.Transpose.TransposeChannelProperties t)) { return; }

			// Apply nested channel properties.
			if (filter == null || filter(this, "IsIncluded"))
			{
				t.IsIncluded = IsIncluded;
			}
		}

		private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
		{
			ManuscriptUtilities.ApplyVariables(typeof(ListChannelBase), __store, __variables, __converter);
		}

		#endregion

		#region Load State

		/// <summary>
		/// This generated method loads the channel record from the storage emtpy slate.
		/// </summary>
		/// <param name="__store"></param>
		/// <param name="__converter"></param>
		/// <param name="__factory"></param>
		protected override void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
		{
			base.LoadRecordFromStoreGenerated(__store, __converter, __factory);
			// Channel record properties.
			var __value_IsIncluded = __store.GetPropertyObject("IsIncluded");
			if (__value_IsIncluded != null)
			{
				if (__value_IsIncluded is Boolean __typed_value_IsIncluded)
				{
					IsIncluded = __typed_value_IsIncluded;
				}
				else
				{
					IsIncluded = __converter.ChangeType<global::System.Boolean>(__value_IsIncluded);
				}
			}
			else if (this is IPropertyDefault __default_IsIncluded && __default_IsIncluded.HasDefaultValue("IsIncluded"))
			{
				 var __defaultObject_IsIncluded = __default_IsIncluded.GetDefaultValue("IsIncluded");
				if (__defaultObject_IsIncluded is Boolean __typed_value_defType_IsIncluded)
				{
					IsIncluded = __typed_value_defType_IsIncluded;
				}
				else if (__defaultObject_IsIncluded != null)
				{
					IsIncluded = __converter.ChangeType<global::System.Boolean>(__defaultObject_IsIncluded);
				}
			}
			else
			{
				// With no stored value and no default, the converter supplies the value for
				// Boolean.
				IsIncluded = (Boolean)__converter.CreateType(typeof(Boolean));
			}
			(this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
		}

		#endregion

	}
}
