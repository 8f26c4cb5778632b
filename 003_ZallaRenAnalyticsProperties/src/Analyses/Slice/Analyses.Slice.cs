/*
 * Defines three property records for slicing analyses: a single editable point in time, a
 * start-to-end period, and a per-channel inclusion flag. Each record copies its values to another
 * instance through ApplyTo. There, an optional filter receives the source and a property name and
 * decides which properties are copied. Each record also restores its values from a
 * ManuscriptPropertiesBase store, converting stored objects and falling back to defaults when a
 * key is absent. The first two records follow the IEditableObject cycle: BeginEdit sets
 * IsBeingEdited, and EndEdit clears it and drops IsNewItem once the record holds a value. Static
 * constructors register each type's variable-application routine with ManuscriptUtilities.
 */
namespace ZallaRen.AnalyticsProperties.Analyses.Slice
{
    using Common;
    using ZallaRen.Common;
    using ZallaRen.Common.Entities;
    using System;
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Globalization;
    using ZallaRen.Common.Extensions;
    using CommunityToolkit.Mvvm.ComponentModel;
    using System.Diagnostics.CodeAnalysis;

    public sealed partial class CustomPointInTimeProperties : ChannelIdPropertiesBase, IViewModelNewItem, IEditableObject, IDataErrorInfo, IGeneratedApplyProperties<CustomPointInTimeProperties>, IGeneratedLoadRecord
    {
        /// <summary>
        /// Each new instance takes its channel id from Manuscript.CreateChannelId before any values
        /// are loaded into it.
        /// </summary>
        public CustomPointInTimeProperties() {
            this.ChannelId = Manuscript.CreateChannelId();
        }

        /// <summary>
        /// Gets or sets whether the item is new
        /// </summary>
        public bool IsNew { get; set; } = true;

        /// <summary>
        /// Starts false; when set true, EndEdit clears it again only after PointInTime has been
        /// given a value, so an untouched new row keeps the flag.
        /// </summary>
        private bool m_isNewItem = false;

        /// <summary>
        /// Gets or sets an item wich will be new by editing the property
        /// </summary>
        public bool IsNewItem {
            get => this.m_isNewItem;
            set => this.UpdateProperty(ref this.m_isNewItem, value, nameof(this.IsNewItem));
        }

        private bool m_isBeingEdited = false;

        /// <summary>
        /// Gets or sets whether the item is being edited
        /// </summary>
        public bool IsBeingEdited {
            get => this.m_isBeingEdited;
            private set => this.UpdateProperty(ref this.m_isBeingEdited, value, nameof(this.IsBeingEdited));
        }

        /// <summary>
        /// Signalizes to begin of editing
        /// </summary>
        public void BeginEdit() {
            this.IsBeingEdited = true;
        }

        /// <summary>
        /// Cancels the changes
        /// </summary>
        public void CancelEdit() {
            this.IsBeingEdited = false;
        }

        /// <summary>
        /// Singalizes to end of editing
        /// </summary>
        public void EndEdit() {
            this.IsBeingEdited = false;
            // Only a row marked new that now holds a value loses its new flag; editing an existing
            // row, or ending an edit with PointInTime still null, leaves IsNewItem as it was.
            if (this.IsNewItem && this.HasChanges()) {
                this.IsNewItem = false;
            }
        }

        /// <summary>
        /// Determines whether the item has changes
        /// </summary>
        /// <returns>True if exists changes</returns>
        private bool HasChanges() {
            // A change here means only that PointInTime is non-null; the candidate text is not
            // considered, so text that never parsed counts as no change.
            if (this.PointInTime == null) {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Holds the raw text entered for the point in time; null means no text has been entered,
        /// and the getter then shows PointInTime instead.
        /// </summary>
        private string m_pointInTimeCandidate = null;

        /// <summary>
        /// Gets or sets the point in time candidate, when data are invalid
        /// </summary>
        public string PointInTimeCandidate {
            get {
                // Once candidate text is stored it takes precedence over PointInTime, even if
                // PointInTime later changes; e.g. after text that fails to parse, the getter still
                // returns that text so it can be corrected.
                if(this.m_pointInTimeCandidate == null && this.PointInTime != null) {
                    return this.PointInTime.ToString(CultureInfo.CurrentCulture);
                }
                else {
                    return this.m_pointInTimeCandidate;
                }
            }
            set => this.UpdateProperty(ref this.m_pointInTimeCandidate, value, nameof(this.PointInTimeCandidate));
        }

        /// <summary>
        /// Gets an error message indicating what is wrong with this object.
        /// </summary>
        public string Error => string.Empty;

        /// <summary>
        /// Gets the error message for the property with the given name.
        /// </summary>
        /// <param name="columnName"> The name of the property whose error message to get. </param>
        /// <returns>The error message for the property.</returns>
        public string this[string columnName] {
            get {
                // Only PointInTimeCandidate is validated; every other column name yields an empty
                // string, meaning no error.
                if (columnName == nameof(this.PointInTimeCandidate)) {
                    // Null or empty text reports no error and leaves PointInTime unchanged.
                    if (string.IsNullOrEmpty(this.m_pointInTimeCandidate)) {
                        return string.Empty;
                    }

                    try {
                        // Reading the error is what commits the text: a successful parse with the
                        // current culture assigns PointInTime, and a changed value also raises a
                        // notification for PointInTimeCandidate.
                        this.PointInTime = new PointInTime(this.m_pointInTimeCandidate, CultureInfo.CurrentCulture);
                    }
    

                    catch (ArgumentOutOfRangeException e) {
                        // The three caught exception kinds turn a parse failure into the message
                        // shown for the column, and PointInTime keeps its previous value; any
                        // other exception type propagates to the caller.
                        return e.Message;
                    }
                    catch (OverflowException e) {
                        return e.Message;
                    }
                    catch (FormatException e) {
                        return e.Message;
                    }

                }

                return string.Empty;
            }
        }

        public override string ToString() {
            // Falls back to an empty string when there is neither candidate text nor a
            // PointInTime.
            return this.PointInTimeCandidate ?? string.Empty;
        }

        /// <summary>
        /// The toolkit generates the public PointInTime property from this field, and each change
        /// to it also notifies PointInTimeCandidate, whose getter may derive its text from
        /// PointInTime.
        /// </summary>
        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(PointInTimeCandidate))]
        [property: ManuscriptProperty("The point in time", Default = null)]
        private ZallaRen.Common.Entities.PointInTime pointInTime;

        /// <summary>
        /// Runs once before the type is first used and registers ApplyVariablesGenerated, whose
        /// body for this type is empty.
        /// </summary>
        static CustomPointInTimeProperties() {
            ManuscriptUtilities.RegisterApplyVariables<CustomPointInTimeProperties>(ApplyVariablesGenerated);
        }

        void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, Func<object, string, bool> filter) {
            this.ApplyTo((CustomPointInTimeProperties)target, recordFactory, filter);
        }

        public void ApplyTo(CustomPointInTimeProperties target, IRecordFactory recordFactory, Func<object, string, bool> filter = null) {
            if (target == null) {
                throw new ArgumentNullException(nameof(target));
            }
            // A null filter copies the value; otherwise the filter is called with this record and
            // the property name, and the value is copied only when the filter returns true.
            if (filter == null || filter.Invoke(this, nameof(this.PointInTime))) {
                target.PointInTime = this.PointInTime;
            }
        }

        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter) {
        }

		void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory) {
			this.LoadRecordFromStoreGenerated(__store, __converter, __factory);
		}

		private void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory) {
			// Restore: ZallaRen.Common.Entities.PointInTime PointInTime
			var __obj_PointInTime = __store.GetPropertyObject("PointInTime");
			if (__obj_PointInTime != null) {
				// A stored value of the right type is taken directly; any other non-null object
				// goes through the converter.
				if (__obj_PointInTime is ZallaRen.Common.Entities.PointInTime __typed_PointInTime) {
					this.PointInTime = __typed_PointInTime;
				}
				else {
					this.PointInTime = __converter.ChangeType<ZallaRen.Common.Entities.PointInTime>(__obj_PointInTime);
				}
			}
			else {
				// An absent key resets PointInTime to its default instead of keeping the current
				// value, so loading a store without the key erases an earlier entry.
				this.PointInTime = default;
			}
		}
	}

    /// <summary>
    /// Period between two points in time that tracks whether a new row has been filled in; both
    /// endpoints start as PointInTime.Empty.
    /// </summary>
    public class CustomSlicePeriod : ChannelIdPropertiesBase, IViewModelNewItem, IEditableObject, IGeneratedApplyProperties<CustomSlicePeriod>, IGeneratedLoadRecord
    {
        public CustomSlicePeriod() {
            this.ChannelId = Manuscript.CreateChannelId();
        }

        private PointInTime m_startTime = PointInTime.Empty;

        /// <summary>
        /// Gets or sets the start point
        /// </summary>
        [ManuscriptProperty("The start point of the period", Default = "")]
        public PointInTime StartTime {
            get => this.m_startTime;
            set => this.UpdateProperty(ref this.m_startTime, value, nameof(this.StartTime));
        }

        private PointInTime m_endTime = PointInTime.Empty;

        /// <summary>
        /// Gets or sets the end pointc
        /// </summary>
        [ManuscriptProperty("The end point of the period", Default = "")]
        public PointInTime EndTime {
            get => this.m_endTime;
            set => this.UpdateProperty(ref this.m_endTime, value, nameof(this.EndTime));
        }

        /// <summary>
        /// Formats the start and end in the current culture, separated by " - ", with a null
        /// endpoint shown as empty text; e.g. both null gives " - ".
        /// </summary>
        public override string ToString() 
            => $"{this.StartTime?.ToString(CultureInfo.CurrentCulture) ?? string.Empty} - {this.EndTime?.ToString(CultureInfo.CurrentCulture) ?? string.Empty}";

        private bool m_isNewItem = false;

        /// <summary>
        /// Gets or sets an items of the list, which will be new by editing any of the properties
        /// </summary>
        public bool IsNewItem {
            get => this.m_isNewItem;
            set => this.UpdateProperty(ref this.m_isNewItem, value, nameof(this.IsNewItem));
        }


        /// <summary>
        /// Gets whether the item is under editing
        /// </summary>
        public bool IsBeingEdited { get; private set; } = false;

        /// <summary>
        /// Signalizes the begin of editing
        /// </summary>
        public void BeginEdit() {
            this.IsBeingEdited = true;
        }

        /// <summary>
        /// Cancels the edit and restore values before editing
        /// </summary>
        public void CancelEdit() {
            this.IsBeingEdited = false;
        }

        /// <summary>
        /// Signalizes the end of editing
        /// </summary>
        public void EndEdit() {
            this.IsBeingEdited = false;
            // A new row stays marked new until at least one endpoint differs from
            // PointInTime.Empty.
            if (this.IsNewItem && this.HasChanges()) {
                this.IsNewItem = false;
            }
        }

        /// <summary>
        /// Determines whether the item has changes, typically the properites has not default values
        /// </summary>
        /// <returns>True if exists any changes, othwerwise false</returns>
        private bool HasChanges() {
            
            // Compares against PointInTime.Empty with Equals rather than checking for null; e.g.
            // StartTime set and EndTime still Empty returns true, while both Empty returns false.
            if(!PointInTime.Empty.Equals(this.m_startTime) || !PointInTime.Empty.Equals(this.m_endTime)) {
                return true;
            }

            return false;
        }

        static CustomSlicePeriod() {
            ManuscriptUtilities.RegisterApplyVariables<CustomSlicePeriod>(ApplyVariablesGenerated);
        }

        void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, Func<object, string, bool> filter) {
            this.ApplyTo((CustomSlicePeriod)target, recordFactory, filter);
        }

        public virtual void ApplyTo(CustomSlicePeriod target, IRecordFactory recordFactory, Func<object, string, bool> filter = null) {
            if (target == null) {
                throw new ArgumentNullException(nameof(target));
            }
            // Each endpoint is checked against the filter on its own, so StartTime can be copied
            // without EndTime.
            if (filter == null || filter.Invoke(this, nameof(this.StartTime))) {
                target.StartTime = this.StartTime;
            }
            if (filter == null || filter.Invoke(this, nameof(this.EndTime))) {
                target.EndTime = this.EndTime;
            }
        }

        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter) {
        }

		void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory) {
			this.LoadRecordFromStoreGenerated(__store, __converter, __factory);
		}

		/// <summary>
		/// Each endpoint is restored by the same chain. A stored PointInTime is used directly, and
		/// any other stored object is converted. An absent key takes the IPropertyDefault default
		/// when this instance provides one; otherwise the empty string is converted. A default that
		/// is present but null resets the endpoint to its default value. After both endpoints are
		/// set, an instance that implements IManuscriptPropertiesState is told loading is done.
		/// </summary>
		protected virtual void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory) {
			// Restore: PointInTime StartTime
			var __obj_StartTime = __store.GetPropertyObject("StartTime");
			if (__obj_StartTime != null) {
				if (__obj_StartTime is PointInTime __typed_StartTime) {
					this.StartTime = __typed_StartTime;
				}
				else {
					this.StartTime = __converter.ChangeType<PointInTime>(__obj_StartTime);
				}
			}
			else {
				if (this is IPropertyDefault __withdefaults_StartTime && __withdefaults_StartTime.HasDefaultValue("StartTime")) {
					var __default = __withdefaults_StartTime.GetDefaultValue("StartTime");
					if (__default is PointInTime __typed_StartTime) {
						this.StartTime = __typed_StartTime;
					}
					else if (__default != null) {
						this.StartTime = __converter.ChangeType<PointInTime>(__default);
					}
					else {
						this.StartTime = default;
					}
				}
				else {
					// Converting the empty string mirrors Default = "" on the attribute, so an
					// absent key yields whatever the converter makes of empty text rather than
					// keeping the current value.
					this.StartTime = __converter.ChangeType<PointInTime>("");
				}
			}
			// Restore: PointInTime EndTime
			var __obj_EndTime = __store.GetPropertyObject("EndTime");
			if (__obj_EndTime != null) {
				if (__obj_EndTime is PointInTime __typed_EndTime) {
					this.EndTime = __typed_EndTime;
				}
				else {
					this.EndTime = __converter.ChangeType<PointInTime>(__obj_EndTime);
				}
			}
			else {
				if (this is IPropertyDefault __withdefaults_EndTime && __withdefaults_EndTime.HasDefaultValue("EndTime")) {
					var __default = __withdefaults_EndTime.GetDefaultValue("EndTime");
					if (__default is PointInTime __typed_EndTime) {
						this.EndTime = __typed_EndTime;
					}
					else if (__default != null) {
						this.EndTime = __converter.ChangeType<PointInTime>(__default);
					}
					else {
						this.EndTime = default;
					}
				}
				else {
					this.EndTime = __converter.ChangeType<PointInTime>("");
				}
			}
			(this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
		}
	}

    /// <summary>
    /// Channel entry in a slicing list that adds an inclusion flag on top of ListChannelBase; new
    /// instances are included by default.
    /// </summary>
    public class SliceChannelProperties : ListChannelBase {

        private bool m_isIncluded = true;
        
        public SliceChannelProperties() {
            base.LoadPropertiesFromList = false;
        }

        [ManuscriptProperty("Include in slicing", Default = true)]
        public bool IsIncluded {
            get => this.m_isIncluded;
            set => this.UpdateProperty<bool>(ref this.m_isIncluded, value, nameof(this.IsIncluded));
        }

        static SliceChannelProperties() {
            ManuscriptUtilities.RegisterApplyVariables<SliceChannelProperties>(ApplyVariablesGenerated);
        }

        /// <summary>
        /// Copies the base properties first, then IsIncluded only when the target is itself a
        /// SliceChannelProperties; any other ListChannelBase target receives just the base
        /// properties and raises no error.
        /// </summary>
        public override void ApplyTo(ListChannelBase target, IRecordFactory recordFactory, Func<object, string, bool> filter = null) {
            if (target == null) {
                throw new ArgumentNullException(nameof(target));
            }
            base.ApplyTo(target, recordFactory, filter);
            var __typedtarget = target as SliceChannelProperties;
            if (__typedtarget == null) {
                return;
            }
            if (filter == null || filter.Invoke(this, nameof(this.IsIncluded))) {
                __typedtarget.IsIncluded = this.IsIncluded;
            }
        }

        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter) {
            // Adds no variable handling for IsIncluded and passes the store on with
            // ListChannelBase as the type, so only the base properties take variables.
            ManuscriptUtilities.ApplyVariables(typeof(ListChannelBase), __store, __variables, __converter);
        }

		protected override void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory) {
			// Base values load first, so this override only adds IsIncluded to what the base
			// restores.
			base.LoadRecordFromStoreGenerated(__store, __converter, __factory);
			// Restore: bool IsIncluded
			var __obj_IsIncluded = __store.GetPropertyObject("IsIncluded");
			if (__obj_IsIncluded != null) {
				if (__obj_IsIncluded is bool __typed_IsIncluded) {
					this.IsIncluded = __typed_IsIncluded;
				}
				else {
					this.IsIncluded = __converter.ChangeType<bool>(__obj_IsIncluded);
				}
			}
			else {
				if (this is IPropertyDefault __withdefaults_IsIncluded && __withdefaults_IsIncluded.HasDefaultValue("IsIncluded")) {
					var __default = __withdefaults_IsIncluded.GetDefaultValue("IsIncluded");
					// When a default exists but is null, neither branch assigns, so IsIncluded
					// keeps its current value, unlike the case without any default below.
					if (__default is bool __typed_IsIncluded) {
						this.IsIncluded = __typed_IsIncluded;
					}
					else if (__default != null) {
						this.IsIncluded = __converter.ChangeType<bool>(__default);
					}
				}
				else {
					// Without any default source, an absent key sets true, matching Default = true
					// on the attribute.
					this.IsIncluded = true;
				}
			}
			(this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
		}
	}
}
