/*
 * Records a channel override for a scalar2 table: Key identifies the channel component and doubles
 * as the IChannelItem channel ID, and OverrideId holds the override channel's ID. ApplyTo copies
 * only OverrideId, gated by the optional filter. LoadRecordFromStoreGenerated reads OverrideId
 * from the store with the stored-value, IPropertyDefault, null fallback chain and then signals
 * IManuscriptPropertiesState when implemented.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZallaRen.Common;
using ZallaRen.Common.Collections;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;

namespace ZallaRen.AnalyticsProperties.Analyses.Scalar2
{
	public class Scalar2TableChannelOverride : PropertyChangedBase, IChannelItem, IGeneratedApplyProperties<Scalar2TableChannelOverride>, IGeneratedApplyProperties, IGeneratedLoadRecord
	{
		private string m_overrideId;

		/// <summary>
		/// Maps the interface's channel ID onto Key, so both names read and write one value.
		/// </summary>
		string IChannelItem.AnalysisChannelId
		{
			get { return Key; }
			set { Key = value; }
		}

		/// <summary>
		/// Key for a channel component
		/// </summary>
		[ManuscriptChannelIdProperty]
		public string Key { get; set; }

		/// <summary>
		/// Id of override channel from ColumnProperties channel
		/// </summary>
		[ManuscriptProperty("Id of override channel")]
		public string OverrideId
		{
			// The attribute sets no Default, so loading without a stored value or IPropertyDefault
			// default yields null.
			get { return m_overrideId; }
			set { this.UpdateProperty(ref m_overrideId, value); }
		}

		static Scalar2TableChannelOverride()
		{
			ManuscriptUtilities.RegisterApplyVariables<Scalar2TableChannelOverride>(ApplyVariablesGenerated);
		}

		/// <summary>
		/// Untyped entry point; a target of another type makes the cast throw, and null reaches
		/// ApplyTo's ArgumentNullException.
		/// </summary>
		void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, Func<object, string, bool> filter)
		{
			this.ApplyTo((Scalar2TableChannelOverride) target, recordFactory, filter);
		}

		/// <summary>
		/// Key is not copied, so the target keeps its own Key.
		/// </summary>
		public virtual void ApplyTo(Scalar2TableChannelOverride target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
		{
			if (target == null)
				throw new ArgumentNullException("target");

			// Do property "OverrideId"
			if (filter is null || filter.Invoke(this, nameof(OverrideId)))
			{
				target.OverrideId = this.OverrideId;
			}
		}

		/// <summary>
		/// Empty body: registering it in the static constructor changes no stored value for this
		/// type.
		/// </summary>
		private static void ApplyVariablesGenerated(
			ManuscriptPropertiesBase __store, 
			IReadOnlyDictionary<string, DocumentVariable> __variables, 
			IConverter __converter)
		{
		}

		void IGeneratedLoadRecord.LoadRecordFromStore(
			ManuscriptPropertiesBase __store, 
			IConverter __converter, 
			IRecordFactory __factory)
		{
			this.LoadRecordFromStoreGenerated(__store, __converter, __factory);
		}

		protected virtual void LoadRecordFromStoreGenerated(
			ManuscriptPropertiesBase __store, 
			IConverter __converter, 
			IRecordFactory __factory)
		{
			object propValue;
			string OverrideId_value;

			propValue = __store.GetPropertyObject("OverrideId");

			if (propValue != null)
			{
				// A stored string is taken as is; any other object, such as a number 7, is
				// converted through IConverter.
				OverrideId_value = propValue as string;

				if (OverrideId_value != null)
				{
					this.OverrideId = OverrideId_value;
				}
				else
				{
					this.OverrideId = __converter.ChangeType<string>(propValue);
				}
			}
			else if (this is IPropertyDefault propDef0 && 
				propDef0.HasDefaultValue("OverrideId"))
			{
				object defaultValue;
				defaultValue = propDef0.GetDefaultValue("OverrideId");
    
				string defVal = defaultValue as string;

				if (defVal != null)
				{
					this.OverrideId = defVal;
				}
				else if (defaultValue != null)
				{
					this.OverrideId = __converter.ChangeType<string>(defaultValue);
                }
				else
				{
					this.OverrideId = null;
				}
			}
			else
			{
				this.OverrideId = null;
			}

			(this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
		}
	}
}
