using System;
using System.Collections.Generic;
using ZallaRen.AnalyticsProperties;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;

namespace ZallaRen.AnalyticsProperties.Analyses.Transpose
{
	/// <summary>
	/// This class holds property <see cref="IsIncluded"/> for an item.
	/// </summary>
	public class TransposeTitleComponent
		: PropertyChangedBase
		  , IChannelItem
		  , IGeneratedApplyProperties<global::ZallaRen.AnalyticsProperties.Analyses.Transpose.TransposeTitleComponent>
		  , IGeneratedLoadRecord
	{
		private bool m_isIncluded;

		// The ID of the property owner e.g. analysis channel.
		string IChannelItem.AnalysisChannelId { get => Id; set => Id = value; }
		[ManuscriptChannelIdProperty]
		public string Id { get; set; }

		[ManuscriptProperty("Is included")]
		public bool IsIncluded
		{
			get { return m_isIncluded; }
			set { this.UpdateProperty(ref m_isIncluded, value, nameof(IsIncluded)); }
		}

		/// <summary>
		/// Parsed from Id on every read, so Id must hold a TitleOptions name; the outcome for a
		/// null or unknown Id depends on EnumPoly.Parse.
		/// </summary>
		public TitleOptions Option => EnumPoly.Parse<TitleOptions>(Id);

		#region Generated code

		static TransposeTitleComponent()
		{
			ManuscriptUtilities.RegisterApplyVariables<global::ZallaRen.AnalyticsProperties.Analyses.Transpose.TransposeTitleComponent>(ApplyVariablesGenerated);
		}

		void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, Func<object, string, bool> filter)
		{
			ApplyTo((global::ZallaRen.AnalyticsProperties.Analyses.Transpose.TransposeTitleComponent)target, recordFactory, filter);
		}

		/// <summary>
		/// Applies all generated and non-generated property values from this instance to other instance of the same type.
		/// </summary>
		/// <param name="target">The instance of target types.</param>
		/// <param name="recordFactory">Factory used to create and manage channel items.</param>
		/// <param name="filter">A filter function to control which properties are applied. If not defined all properties are applied.</param>
		public virtual void ApplyTo(global::ZallaRen.AnalyticsProperties.Analyses.Transpose.TransposeTitleComponent target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
		{
			if (target == null) { throw new ArgumentNullException(nameof(target)); }

			// Apply nested channel properties.
			if (filter == null || filter(this, "IsIncluded"))
			{
				target.IsIncluded = IsIncluded;
			}
		}

		/// <summary>
		/// No property of this type takes document variables, so this hook does nothing.
		/// </summary>
		private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
		{
		}

		#endregion

		#region Load State

		void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
		{
			LoadRecordFromStoreGenerated(__store, __converter, __factory);
		}

		/// <summary>
		/// This generated method loads the record from the storage.
		/// </summary>
		/// <param name="__store"></param>
		/// <param name="__converter"></param>
		/// <param name="__factory"></param>
		protected virtual void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
		{
			// Record properties.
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
