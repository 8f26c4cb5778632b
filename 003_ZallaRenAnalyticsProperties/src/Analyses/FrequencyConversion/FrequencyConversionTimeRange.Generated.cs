/*
 * Describes one custom time range for frequency conversion: a start and an end point in time, with
 * its own channel id and edit-state flags. The IEditableObject members track whether the item is
 * being edited and clear IsNewItem once an edited new item holds a start or an end. ApplyTo copies
 * only the two times, and loading reads them from the store with no default fallback.
 */
namespace ZallaRen.AnalyticsProperties.Analyses.FrequencyConversion
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Globalization;
    using global::System.Linq;
    using global::System.Runtime.CompilerServices;
    using global::ZallaRen.AnalyticsProperties;
    using global::ZallaRen.Common;
    using global::ZallaRen.Common.Entities;
    using global::ZallaRen.Common.Extensions;

    public sealed class FrequencyConversionTimeRangeDefinition : ChannelIdPropertiesBase, IViewModelNewItem, System.ComponentModel.IEditableObject, IGeneratedApplyProperties<FrequencyConversionTimeRangeDefinition>, IGeneratedApplyProperties, IGeneratedLoadRecord
    {
        private bool m_isNewItem;
        private PointInTime m_startTime = PointInTime.Empty;
        private PointInTime m_endTime = PointInTime.Empty;

        public FrequencyConversionTimeRangeDefinition()
        {
            // Every instance, including one created for a copy or a load, gets a fresh channel id;
            // neither ApplyTo nor the load copies it, so a target keeps its own id.
            ChannelId = Manuscript.CreateChannelId();
        }

        /// <summary>
        /// Gets or sets the StartTime.
        /// Property of type "PointInTime" with no default value
        /// </summary>
        [ManuscriptProperty("The weight start time")]
        public PointInTime StartTime
        {
            get
            {
                return m_startTime;
            }

            set
            {
                UpdateProperty(ref m_startTime, value, "StartTime");
            }
        }

        /// <summary>
        /// Gets or sets the EndTime.
        /// Property of type "PointInTime" with no default value
        /// </summary>
        [ManuscriptProperty("The weight end time")]
        public PointInTime EndTime
        {
            get
            {
                return m_endTime;
            }

            set
            {
                UpdateProperty(ref m_endTime, value, "EndTime");
            }
        }

        /// <summary>
        /// Not copied by ApplyTo and not loaded from the store; EndEdit is the only place in this
        /// class that changes it, and only to false.
        /// </summary>
        public bool IsNewItem
        {
            get
            {
                return m_isNewItem;
            }

            set
            {
                UpdateProperty(ref m_isNewItem, value, "IsNewItem");
            }
        }

        public bool IsBeingEdited { get; private set; }

        void System.ComponentModel.IEditableObject.BeginEdit()
        {
            IsBeingEdited = true;
        }

        /// <summary>
        /// Only clears the flag; StartTime and EndTime keep any values set during the edit.
        /// </summary>
        void System.ComponentModel.IEditableObject.CancelEdit()
        {
            IsBeingEdited = false;
        }

        void System.ComponentModel.IEditableObject.EndEdit()
        {
            IsBeingEdited = false;
            // Example: a new item gets a StartTime and then EndEdit runs; HasChanges returns true
            // and the item is no longer new. If both times are still empty, it stays new.
            if (IsNewItem && HasChanges())
            {
                IsNewItem = false;
            }
        }

        private bool HasChanges()
        {
            // Reads the fields directly and counts the item as changed when either time is not
            // empty.
            if (m_startTime.IsEmpty
                && m_endTime.IsEmpty
                )
            {
                return false;
            }

            return true;
        }

        static FrequencyConversionTimeRangeDefinition()
        {
            ManuscriptUtilities.RegisterApplyVariables<FrequencyConversionTimeRangeDefinition>(
                new Action<ManuscriptPropertiesBase, IReadOnlyDictionary<string, DocumentVariable>, IConverter>(ApplyVariablesGenerated));
        }

        void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, Func<object, string, bool> filter)
        {
            ApplyTo((FrequencyConversionTimeRangeDefinition)target, recordFactory, filter);
        }

        /// <summary>
        /// Copies only the two times, each gated by filter with this instance and the property
        /// name; a null filter copies both.
        /// </summary>
        public void ApplyTo(FrequencyConversionTimeRangeDefinition target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
        {
            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            if (filter == null || filter(this, "StartTime"))
            {
                target.StartTime = this.StartTime;
            }

            if (filter == null || filter(this, "EndTime"))
            {
                target.EndTime = this.EndTime;
            }
        }

        /// <summary>
        /// Nothing to do: this type takes no variable substitution.
        /// </summary>
        static void ApplyVariablesGenerated(
            ManuscriptPropertiesBase __store,
            System.Collections.Generic.IReadOnlyDictionary<string, ZallaRen.AnalyticsProperties.Analyses.DocumentVariable> __variables,
            ZallaRen.Common.IConverter __converter)
        {
        }

        void IGeneratedLoadRecord.LoadRecordFromStore(
            ManuscriptPropertiesBase __store,
            ZallaRen.Common.IConverter __converter,
            global::ZallaRen.AnalyticsProperties.IRecordFactory __factory)
        {
            LoadRecordFromStoreGenerated(__store, __converter, __factory);
        }

        /// <summary>
        /// Each time is read from the store; since neither property declares a default, a missing
        /// key sets it to null rather than keeping the current value.
        /// </summary>
        private void LoadRecordFromStoreGenerated(
            ManuscriptPropertiesBase __store,
            ZallaRen.Common.IConverter __converter,
            global::ZallaRen.AnalyticsProperties.IRecordFactory __factory)
        {
            // PropertyName: StartTime; PropertyType: PointInTime; No default value
			object __value0 = __store.GetPropertyObject("StartTime");
			if (__value0 != null)
			{
				// A stored PointInTime is used as is; any other type goes through
				// __converter.ChangeType.
				if (__value0 is PointInTime __value0Orig)
				{
					this.StartTime = __value0Orig;
				}
				else
				{
					this.StartTime = __converter.ChangeType<PointInTime>(__value0);
				}
			}
			else
			{
				this.StartTime = null;
			}

			// PropertyName: EndTime; PropertyType: PointInTime; No default value
			object __value1 = __store.GetPropertyObject("EndTime");
			// Same handling for the end time, including null when the key is missing.
			if (__value1 != null)
			{
				if (__value1 is PointInTime __value1Orig)
				{
					this.EndTime = __value1Orig;
				}
				else
				{
					this.EndTime = __converter.ChangeType<PointInTime>(__value1);
				}
			}
			else
			{
				this.EndTime = null;
			}

		}
    }
}
