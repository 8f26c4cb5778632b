/*
 * Describes one label entry keyed by Key, which also serves as the IChannelItem channel ID.
 * ApplyTo copies Index, Label, ListChannelKey, DefaultLabel and CalculationIndex to another
 * instance, each gated by the optional filter; Key and DefaultLabelAttributes are not copied.
 * LoadRecordFromStoreGenerated fills only Index, Label and ListChannelKey from a property store,
 * trying the stored value, then an IPropertyDefault default, then a fixed fallback. It finally
 * signals IManuscriptPropertiesState when the type implements it. The static constructor registers
 * ApplyVariablesGenerated, whose body is empty, so no store values are replaced from variables for
 * this type.
 */
using System;
using System.Collections.Generic;
using ZallaRen.Common;
using ZallaRen.Common.Collections;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;

namespace ZallaRen.AnalyticsProperties.Analyses.Scalar2
{
	/// <summary>
	/// A label for specific key
	/// </summary>
	public class Scalar2Label : PropertyChangedBase, IChannelItem, IGeneratedApplyProperties<Scalar2Label>, IGeneratedApplyProperties, IGeneratedLoadRecord
	{
		private string m_label;
		private string m_listChannelKey;
		private string m_defaultLabel;
		private int m_index;

		/// <summary>
		/// Explicit implementation maps the channel ID onto Key, so code working through
		/// IChannelItem reads and writes the same value.
		/// </summary>
		string IChannelItem.AnalysisChannelId
		{
			get { return Key; }
			set { Key = value; }
		}

		/// <summary>
		/// Key for label
		/// </summary>
		[ManuscriptChannelIdProperty]
		public string Key { get; set; }        

        /// <summary>
        /// The Default of -1 is mirrored by the fallback in LoadRecordFromStoreGenerated; the field
        /// itself starts at 0 until a load runs.
        /// </summary>
        [ManuscriptProperty("Index for key", Default = -1)]
		public int Index
		{
			get { return m_index; }
			set { this.UpdateProperty(ref m_index, value); }
		}

		/// <summary>
		/// Label for key
		/// </summary>
		[ManuscriptProperty("Label for key", Default = null)]
		public string Label
		{
			get { return m_label; }
			set { this.UpdateProperty(ref m_label, value); }
		}

        /// <summary>
        /// Channel key of user defined list of labels for this key
        /// </summary>
        [ManuscriptProperty("User defined list channel key", Default = null)]
        public string ListChannelKey
        {
            get { return m_listChannelKey; }
            set { this.UpdateProperty(ref m_listChannelKey, value); }
        }

		/// <summary>
		/// Resolved text channel label for the key if it was a channel instead of a label
		/// </summary>
		[PresentationProperty]
		public string DefaultLabel
		{
			get { return m_defaultLabel; }
			set { this.UpdateProperty(ref m_defaultLabel, value); }
		}

		/// <summary>
		/// Additional attributes, which can be aggregated in by headers like "ByVariable(wafer)"
		/// </summary>
		public IEnumerable<TitleValue> DefaultLabelAttributes { get; set; }

        /// <summary>
        /// Generated index while processing labels
        /// </summary>
        [PresentationProperty]
		public int CalculationIndex { get; set; }

		static Scalar2Label()
		{
			ManuscriptUtilities.RegisterApplyVariables<Scalar2Label>(ApplyVariablesGenerated);
		}

		/// <summary>
		/// Untyped entry point; the cast throws InvalidCastException when target is not a
		/// Scalar2Label, while a null target passes the cast and is rejected by ApplyTo.
		/// </summary>
		void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, Func<object, string, bool> filter)
		{
			this.ApplyTo((Scalar2Label) target, recordFactory, filter);
		}

		/// <summary>
		/// A null filter copies every listed property; otherwise the filter receives this source
		/// and the property name, for example (this, "Label"), and a false result leaves that
		/// target property as it was.
		/// </summary>
		public virtual void ApplyTo(Scalar2Label target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
		{
			if (target == null)
				throw new ArgumentNullException("target");

			// Do property "Index"
			if (filter is null || filter.Invoke(this, nameof(Index)))
			{
				target.Index = this.Index;
			}

			// Do property "Label"
			if (filter is null || filter.Invoke(this, nameof(Label)))
			{
				target.Label = this.Label;
			}

			// Do property "ListChannelKey"
			if (filter is null || filter.Invoke(this, nameof(ListChannelKey)))
			{
				target.ListChannelKey = this.ListChannelKey;
			}

			// Do property "DefaultLabel"
			if (filter is null || filter.Invoke(this, nameof(DefaultLabel)))
			{
				target.DefaultLabel = this.DefaultLabel;
			}

			// Do property "CalculationIndex"
			if (filter is null || filter.Invoke(this, nameof(CalculationIndex)))
			{
				target.CalculationIndex = this.CalculationIndex;
			}
		}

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

		/// <summary>
		/// Each property is resolved in three steps: the stored value, converted through IConverter
		/// when its runtime type differs; otherwise the default exposed by IPropertyDefault, if
		/// this instance implements it; otherwise a fixed fallback.
		/// </summary>
		protected virtual void LoadRecordFromStoreGenerated(
			ManuscriptPropertiesBase __store, 
			IConverter __converter, 
			IRecordFactory __factory)
		{
			object propValue;
			int Index_value;

			propValue = __store.GetPropertyObject("Index");

			if (propValue != null)
			{
				if (propValue is int)
				{
					Index_value = (int) propValue;
					this.Index = Index_value;
				}
				else
				{
					// Example: a stored string "3" is not an int, so it is handed to the converter
					// instead of being cast.
					this.Index = __converter.ChangeType<int>(propValue);
				}
			}
			else if (this is IPropertyDefault propDef0 && 
				propDef0.HasDefaultValue("Index"))
			{
				object defaultValue;
				defaultValue = propDef0.GetDefaultValue("Index");
    
				// A registered default of null matches neither branch, so Index keeps its current
				// value, unlike Label and ListChannelKey below, which are set to null in that
				// case.
				if (defaultValue is int)
				{
					int defVal = (int) defaultValue;
					this.Index = defVal;
				}
				else if (defaultValue != null)
				{
					this.Index = __converter.ChangeType<int>(defaultValue);
				}
			}
			else
			{
				// No stored value and no IPropertyDefault default: use -1, the attribute's
				// Default.
				this.Index = -1;
			}

			string Label_value;

			propValue = __store.GetPropertyObject("Label");

			if (propValue != null)
			{
				// The as-cast separates real strings from other stored objects; a non-string such
				// as a number goes through the converter.
				Label_value = propValue as string;

				if (Label_value != null)
				{
					this.Label = Label_value;
				}
				else
				{
					this.Label = __converter.ChangeType<string>(propValue);
				}
			}
			else if (this is IPropertyDefault propDef1 && 
				propDef1.HasDefaultValue("Label"))
			{
				object defaultValue;
				defaultValue = propDef1.GetDefaultValue("Label");
    
				string defVal = defaultValue as string;

				if (defVal != null)
				{
					this.Label = defVal;
				}
				else if (defaultValue != null)
				{
					this.Label = __converter.ChangeType<string>(defaultValue);
                }
				else
				{
					this.Label = null;
				}
			}
			else
			{
				this.Label = null;
			}

			string ListChannelKey_value;

			propValue = __store.GetPropertyObject("ListChannelKey");

			if (propValue != null)
			{
				ListChannelKey_value = propValue as string;

				if (ListChannelKey_value != null)
				{
					this.ListChannelKey = ListChannelKey_value;
				}
				else
				{
					this.ListChannelKey = __converter.ChangeType<string>(propValue);
				}
			}
			else if (this is IPropertyDefault propDef2 && 
				propDef2.HasDefaultValue("ListChannelKey"))
			{
				object defaultValue;
				defaultValue = propDef2.GetDefaultValue("ListChannelKey");
    
				string defVal = defaultValue as string;

				if (defVal != null)
				{
					this.ListChannelKey = defVal;
				}
				else if (defaultValue != null)
				{
					this.ListChannelKey = __converter.ChangeType<string>(defaultValue);
                }
				else
				{
					this.ListChannelKey = null;
				}
			}
			else
			{
				this.ListChannelKey = null;
			}

			(this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
		}
	}
}
