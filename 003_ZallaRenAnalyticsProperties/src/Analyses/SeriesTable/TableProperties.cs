/*
 * Holds table-wide settings for a series table on top of VariableProperties: sort order, number
 * formatting, whether new series are included, start and end bounds with shortest-series options,
 * and how period dates are shown. Values arrive through LoadRecordFromStoreGenerated, which runs
 * the base loader and then reads this class's stored properties with typed, converted or default
 * fallbacks. They also arrive through ApplyTo, which copies the base values first and then this
 * class's own values under an optional per-property filter. Every change to StartTime or EndTime
 * passes the overridable ValidatePointInTime hook. CanSetPeriodDateKind, IsOrdinal and
 * IsDateRangesVisible have no ManuscriptProperty attribute and are neither loaded nor copied here.
 */
using System;
using System.Collections.Generic;
using ZallaRen.Common;
using CommunityToolkit.Mvvm.ComponentModel;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;

namespace ZallaRen.AnalyticsProperties.Analyses.SeriesTable
{
	public partial class TableProperties : VariableProperties
	{
        #region Nested Types

		#endregion Nested Types

		#region Construction

		/// <summary>
		/// Runs once before first use of the type; the registered callback delegates to the base
		/// type's variable handling.
		/// </summary>
		static TableProperties() => ManuscriptUtilities.RegisterApplyVariables<TableProperties>(ApplyVariablesGenerated);
        
		#endregion Construction

		#region Fields

		private bool			m_disableAutomaticFormatting;
		private bool			m_sortOldestFirst;
		private bool			m_useThousandSeparator;
		private bool			m_includeNewChannelsAutomatically;
		private bool			m_startAtShortest;
		private bool			m_endAtShortest;
		/// <summary>
		/// Holds the enum's zero value until loaded or set; the loader's literal fallback is
		/// PeriodDatePresentationKind.Label.
		/// </summary>
		private PeriodDatePresentationKind m_periodDate;
		private bool			m_canSetPeriodDateKind;
		private bool			m_isOrdinal;
		/// <summary>
		/// Start and end begin as PointInTime.Empty; the loader may replace them with whatever the
		/// converter produces from the attribute's Default.
		/// </summary>
		private PointInTime 	m_startTime 			= PointInTime.Empty;
		private PointInTime 	m_endTime 			= PointInTime.Empty;
		/// <summary>
		/// Starts true and is changed only through its setter; neither the loader nor ApplyTo
		/// touches it.
		/// </summary>
		private bool			m_isDateRangesVisible = true;
		#endregion Fields

		#region Private Properties

		#endregion Private Properties

		#region Public Properties

        #region References

		#endregion References

		#region Properties

		/// <summary>
		/// The loader repeats each attribute Default as a literal in its final fallback; keep the
		/// two in step when changing either.
		/// </summary>
		[ManuscriptProperty("Sort oldest first", Default = false)]
		public bool 					SortOldestFirst
		{
			get
			{
				return m_sortOldestFirst;
			}

			set
			{
				UpdateProperty(ref m_sortOldestFirst, value, nameof(SortOldestFirst));
			}
		}

		[ManuscriptProperty("Disable automatic formatting", Default = false)]
		public bool DisableAutomaticFormatting
		{
			get
			{
				return m_disableAutomaticFormatting;
			}

			set
			{
				UpdateProperty(ref m_disableAutomaticFormatting, value, nameof(DisableAutomaticFormatting));
			}
		}

		[ManuscriptProperty("Use thousand separator", Default = false)]
		public bool UseThousandSeparator
		{
			get
			{
				return m_useThousandSeparator;
			}

			set
			{
				UpdateProperty(ref m_useThousandSeparator, value, nameof(UseThousandSeparator));
			}
		}

        /// <summary>
        /// The field starts false, but the loader's final fallback is true, so a loaded table
        /// includes new series unless told otherwise.
        /// </summary>
        [ManuscriptProperty("Include new series automatically", Default = true)]
        public bool IncludeNewChannelsAutomatically
        {
            get
            {
                return m_includeNewChannelsAutomatically;
            }

            set
            {
                UpdateProperty(ref m_includeNewChannelsAutomatically, value, nameof(IncludeNewChannelsAutomatically));
            }
        }

        /// <summary>
        /// The empty-string Default is not parsed here; the loader passes it to the converter's
        /// ChangeType for PointInTime.
        /// </summary>
        [ManuscriptProperty("Start time", Default = "")]
        public PointInTime StartTime
        {
            get
            {
                return this.m_startTime;
            }

            set
            {
                // Does its own equality check and notification instead of UpdateProperty so that
                // validation can run between the check and the assignment.
                if (value != this.m_startTime)
                {
                    // Validation runs before the field is written, so an override that throws
                    // leaves the old value in place and raises no notification.
                    this.ValidatePointInTime(value);

                    this.m_startTime = value;
                    // Raised only after a real change has been stored.
                    this.OnPropertyChanged(nameof(this.StartTime));
                }
            }
        }

        [ManuscriptProperty("Start at shortest series", Default = false)]
        public bool StartAtShortest
        {
            get
            {
                return this.m_startAtShortest;
            }

            set
            {
                this.UpdateProperty(ref this.m_startAtShortest, value, nameof(this.StartAtShortest));
            }
        }

        [ManuscriptProperty("Start time", Default = "")]
        public PointInTime EndTime
        {
            get
            {
                return this.m_endTime;
            }

            set
            {
                // Same order as StartTime: compare, validate, store, notify.
                if (value != this.m_endTime)
                {
                    this.ValidatePointInTime(value);

                    this.m_endTime = value;
                    this.OnPropertyChanged(nameof(this.EndTime));
                }
            }
        }

        [ManuscriptProperty("End at shortest series", Default = false)]
        public bool EndAtShortest
        {
            get
            {
                return this.m_endAtShortest;
            }

            set
            {
                this.UpdateProperty(ref this.m_endAtShortest, value, nameof(this.EndAtShortest));
            }
        }

        [ManuscriptProperty("End at shortest series", Default = PeriodDatePresentationKind.Label)]
        public PeriodDatePresentationKind PeriodDate
        {
            get
            {
                return this.m_periodDate;
            }

            set
            {
                // The loader sets this from the store, a provider default, or Label as the final
                // fallback.
                this.UpdateProperty(ref this.m_periodDate, value, nameof(this.PeriodDate));
            }
        }

        /// <summary>
        /// Not attributed, so it is neither read from the store nor copied by ApplyTo; it holds
        /// runtime state only.
        /// </summary>
        public bool CanSetPeriodDateKind
        {
            get
            {
                return this.m_canSetPeriodDateKind;
            }

            set
            {
                this.UpdateProperty(ref this.m_canSetPeriodDateKind, value, nameof(this.CanSetPeriodDateKind));
            }
        }

        /// <summary>
        /// Runtime-only like CanSetPeriodDateKind: not loaded and not copied by ApplyTo.
        /// </summary>
        public bool IsOrdinal
        {
            get
            {
                return m_isOrdinal;
            }

            set
            {
                UpdateProperty(ref this.m_isOrdinal, value, nameof(this.IsOrdinal));
            }
        }

        /// <summary>
        /// Runtime-only as well; its initial true comes from the field initializer alone.
        /// </summary>
        public bool IsDateRangesVisible
        {
            get
            {
                return this.m_isDateRangesVisible;
            }

            set
            {
                UpdateProperty(ref this.m_isDateRangesVisible, value, nameof(this.IsDateRangesVisible));
            }
        }

        /// <summary>
        /// CommunityToolkit.Mvvm's ObservableProperty generates the implementation of this partial
        /// property, including change notification, which is why the class is declared partial.
        /// Loading and ApplyTo reach it by name like the hand-written properties.
        /// </summary>
        [ManuscriptProperty("Show list description in title", Default = false)]
        [ObservableProperty]
        public partial bool ShowListDescription { get; set; }
        #endregion Properties

        #endregion Public Properties

        #region Construction

        #endregion Construction

		#region Public Methods

		#endregion Public Methods

		#region Private Methods

        /// <summary>
        /// Called by the StartTime and EndTime setters before a new value is stored, including
        /// during loading and ApplyTo; it does nothing here, so derived classes can reject values
        /// by overriding it.
        /// </summary>
        protected virtual void ValidatePointInTime(PointInTime pointInTime)
        {
        }

		#endregion Private Methods

		#region Overidden Methods

        /// <summary>
        /// The target is typed as the base class so this override serves every VariableProperties
        /// target, while only TableProperties targets receive this class's values.
        /// </summary>
        public override void ApplyTo(VariableProperties target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
        {
	        // Checked before the base call so a null target fails here with this parameter name.
	        if(target == null)
	        {
		        throw new ArgumentNullException(nameof(target));
	        }

	        // Base values are copied first, so a filter sees base property names before this
	        // class's names.
	        base.ApplyTo(target, recordFactory, filter);

	        // A target of another VariableProperties type receives the base values only, without
	        // an exception.
	        if(!(target is TableProperties theTarget))
	        {
		        return;
	        }

	        // A null filter copies every property; a filter returning false for a name leaves that
	        // target property as it was. Example: a filter refusing only "StartTime" and "EndTime"
	        // copies the formatting and shortest-series flags but keeps the target's own bounds.
	        if(filter?.Invoke(this, nameof(SortOldestFirst)) ?? true)
	        {
		        theTarget.SortOldestFirst = SortOldestFirst;
	        }
	        if(filter?.Invoke(this, nameof(DisableAutomaticFormatting)) ?? true)
	        {
		        theTarget.DisableAutomaticFormatting = DisableAutomaticFormatting;
	        }
	        if(filter?.Invoke(this, nameof(UseThousandSeparator)) ?? true)
	        {
		        theTarget.UseThousandSeparator = UseThousandSeparator;
	        }
	        if(filter?.Invoke(this, nameof(IncludeNewChannelsAutomatically)) ?? true)
	        {
		        theTarget.IncludeNewChannelsAutomatically = IncludeNewChannelsAutomatically;
	        }
	        if(filter?.Invoke(this, nameof(StartTime)) ?? true)
	        {
		        // Assigning through the setter runs the target's ValidatePointInTime, which may be
		        // an override different from this instance's.
		        theTarget.StartTime = StartTime;
	        }
	        if(filter?.Invoke(this, nameof(StartAtShortest)) ?? true)
	        {
		        theTarget.StartAtShortest = StartAtShortest;
	        }
	        if(filter?.Invoke(this, nameof(EndTime)) ?? true)
	        {
		        theTarget.EndTime = EndTime;
	        }
	        if(filter?.Invoke(this, nameof(EndAtShortest)) ?? true)
	        {
		        theTarget.EndAtShortest = EndAtShortest;
	        }
	        if(filter?.Invoke(this, nameof(PeriodDate)) ?? true)
	        {
		        // The enum value is copied as it is; CanSetPeriodDateKind is not consulted here.
		        theTarget.PeriodDate = PeriodDate;
	        }
	        if(filter?.Invoke(this, nameof(ShowListDescription)) ?? true)
	        {
		        // Goes through the generated setter, so the target raises its change notification.
		        theTarget.ShowListDescription = ShowListDescription;
	        }
        }

        #endregion Overidden Methods

        #region Event Handlers

        #endregion Event Handlers

        #region Event Raising

        #endregion Event Raising
		
        #region Auto Generated
	    /// <summary>
        /// Applies the document variables to the supplied store.
        /// </summary>
	    private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, ZallaRen.Common.IConverter __converter)
	    {
		    // Applies variables using VariableProperties as the registered type.
		    ManuscriptUtilities.ApplyVariables(typeof(VariableProperties), __store, __variables, __converter);
	    }

	    /// <inheritdoc />
	    protected override void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, ZallaRen.Common.IConverter __converter, IRecordFactory __factory)
	    {
		    // The base loader runs first, so any base state is in place before this class's
		    // properties are set and their setters or notifications fire.
		    base.LoadRecordFromStoreGenerated(__store, __converter, __factory);

		    // Same three-step fallback per property as the per-series class: stored value, then
		    // IPropertyDefault default, then literal default.
		    object SortOldestFirstIncomingValue = __store.GetPropertyObject("SortOldestFirst");
		    if(SortOldestFirstIncomingValue != null)
		    {
			    if(SortOldestFirstIncomingValue is bool __castTyped0)
			    {
				    SortOldestFirst = __castTyped0;
			    }
			    else
			    {
				    SortOldestFirst = __converter.ChangeType<bool>(SortOldestFirstIncomingValue);
			    }
		    }
		    else
		    {
			    if(this is IPropertyDefault __defaultableProperty && __defaultableProperty.HasDefaultValue("SortOldestFirst"))
			    {
				    var __defaultValueRaw = __defaultableProperty.GetDefaultValue("SortOldestFirst");
				    if(__defaultValueRaw is bool __castTyped1)
				    {
					    SortOldestFirst = __castTyped1;
				    }
				    else if(__defaultValueRaw != null)
				    {
					    SortOldestFirst = __converter.ChangeType<bool>(__defaultValueRaw);
				    }
			    }
			    else
			    {
				    SortOldestFirst = false;
			    }
		    }

		    object DisableAutomaticFormattingIncomingValue = __store.GetPropertyObject("DisableAutomaticFormatting");
		    if(DisableAutomaticFormattingIncomingValue != null)
		    {
			    if(DisableAutomaticFormattingIncomingValue is bool __castTyped2)
			    {
				    DisableAutomaticFormatting = __castTyped2;
			    }
			    else
			    {
				    DisableAutomaticFormatting = __converter.ChangeType<bool>(DisableAutomaticFormattingIncomingValue);
			    }
		    }
		    else
		    {
			    if(this is IPropertyDefault __defaultableProperty && __defaultableProperty.HasDefaultValue("DisableAutomaticFormatting"))
			    {
				    var __defaultValueRaw = __defaultableProperty.GetDefaultValue("DisableAutomaticFormatting");
				    if(__defaultValueRaw is bool __castTyped3)
				    {
					    DisableAutomaticFormatting = __castTyped3;
				    }
				    else if(__defaultValueRaw != null)
				    {
					    DisableAutomaticFormatting = __converter.ChangeType<bool>(__defaultValueRaw);
				    }
			    }
			    else
			    {
				    DisableAutomaticFormatting = false;
			    }
		    }

		    object UseThousandSeparatorIncomingValue = __store.GetPropertyObject("UseThousandSeparator");
		    if(UseThousandSeparatorIncomingValue != null)
		    {
			    if(UseThousandSeparatorIncomingValue is bool __castTyped4)
			    {
				    UseThousandSeparator = __castTyped4;
			    }
			    else
			    {
				    UseThousandSeparator = __converter.ChangeType<bool>(UseThousandSeparatorIncomingValue);
			    }
		    }
		    else
		    {
			    if(this is IPropertyDefault __defaultableProperty && __defaultableProperty.HasDefaultValue("UseThousandSeparator"))
			    {
				    var __defaultValueRaw = __defaultableProperty.GetDefaultValue("UseThousandSeparator");
				    if(__defaultValueRaw is bool __castTyped5)
				    {
					    UseThousandSeparator = __castTyped5;
				    }
				    else if(__defaultValueRaw != null)
				    {
					    UseThousandSeparator = __converter.ChangeType<bool>(__defaultValueRaw);
				    }
			    }
			    else
			    {
				    UseThousandSeparator = false;
			    }
		    }

		    object IncludeNewChannelsAutomaticallyIncomingValue = __store.GetPropertyObject("IncludeNewChannelsAutomatically");
		    if(IncludeNewChannelsAutomaticallyIncomingValue != null)
		    {
			    if(IncludeNewChannelsAutomaticallyIncomingValue is bool __castTyped6)
			    {
				    IncludeNewChannelsAutomatically = __castTyped6;
			    }
			    else
			    {
				    IncludeNewChannelsAutomatically = __converter.ChangeType<bool>(IncludeNewChannelsAutomaticallyIncomingValue);
			    }
		    }
		    else
		    {
			    if(this is IPropertyDefault __defaultableProperty && __defaultableProperty.HasDefaultValue("IncludeNewChannelsAutomatically"))
			    {
				    var __defaultValueRaw = __defaultableProperty.GetDefaultValue("IncludeNewChannelsAutomatically");
				    if(__defaultValueRaw is bool __castTyped7)
				    {
					    IncludeNewChannelsAutomatically = __castTyped7;
				    }
				    else if(__defaultValueRaw != null)
				    {
					    IncludeNewChannelsAutomatically = __converter.ChangeType<bool>(__defaultValueRaw);
				    }
			    }
			    else
			    {
				    IncludeNewChannelsAutomatically = true;
			    }
		    }

		    // Every path for StartTime assigns through the setter, so ValidatePointInTime also
		    // runs on loaded values.
		    object StartTimeIncomingValue = __store.GetPropertyObject("StartTime");
		    if(StartTimeIncomingValue != null)
		    {
			    // A stored PointInTime is used directly; anything else is given to the converter.
			    if(StartTimeIncomingValue is PointInTime __castTyped8)
			    {
				    StartTime = __castTyped8;
			    }
			    else
			    {
				    StartTime = __converter.ChangeType<PointInTime>(StartTimeIncomingValue);
			    }
		    }
		    else
		    {
			    if(this is IPropertyDefault __defaultableProperty && __defaultableProperty.HasDefaultValue("StartTime"))
			    {
				    var __defaultValueRaw = __defaultableProperty.GetDefaultValue("StartTime");
				    if(__defaultValueRaw is PointInTime __castTyped9)
				    {
					    StartTime = __castTyped9;
				    }
				    else if(__defaultValueRaw != null)
				    {
					    StartTime = __converter.ChangeType<PointInTime>(__defaultValueRaw);
				    }
				    else
				    {
					    // Unlike the bool and enum properties, a null provider default here
					    // assigns default rather than keeping the current value.
					    StartTime = default;
				    }
			    }
			    else
			    {
				    // The literal fallback converts the attribute's empty-string Default through
				    // the converter, so the result depends on the converter's handling of that
				    // string.
				    StartTime = __converter.ChangeType<PointInTime>("");
			    }
		    }

		    object StartAtShortestIncomingValue = __store.GetPropertyObject("StartAtShortest");
		    if(StartAtShortestIncomingValue != null)
		    {
			    if(StartAtShortestIncomingValue is bool __castTyped10)
			    {
				    StartAtShortest = __castTyped10;
			    }
			    else
			    {
				    StartAtShortest = __converter.ChangeType<bool>(StartAtShortestIncomingValue);
			    }
		    }
		    else
		    {
			    if(this is IPropertyDefault __defaultableProperty && __defaultableProperty.HasDefaultValue("StartAtShortest"))
			    {
				    var __defaultValueRaw = __defaultableProperty.GetDefaultValue("StartAtShortest");
				    if(__defaultValueRaw is bool __castTyped11)
				    {
					    StartAtShortest = __castTyped11;
				    }
				    else if(__defaultValueRaw != null)
				    {
					    StartAtShortest = __converter.ChangeType<bool>(__defaultValueRaw);
				    }
			    }
			    else
			    {
				    StartAtShortest = false;
			    }
		    }

		    // Same handling as StartTime, including validation through the setter and the
		    // converted empty-string fallback.
		    object EndTimeIncomingValue = __store.GetPropertyObject("EndTime");
		    if(EndTimeIncomingValue != null)
		    {
			    if(EndTimeIncomingValue is PointInTime __castTyped12)
			    {
				    EndTime = __castTyped12;
			    }
			    else
			    {
				    EndTime = __converter.ChangeType<PointInTime>(EndTimeIncomingValue);
			    }
		    }
		    else
		    {
			    if(this is IPropertyDefault __defaultableProperty && __defaultableProperty.HasDefaultValue("EndTime"))
			    {
				    var __defaultValueRaw = __defaultableProperty.GetDefaultValue("EndTime");
				    if(__defaultValueRaw is PointInTime __castTyped13)
				    {
					    EndTime = __castTyped13;
				    }
				    else if(__defaultValueRaw != null)
				    {
					    EndTime = __converter.ChangeType<PointInTime>(__defaultValueRaw);
				    }
				    else
				    {
					    EndTime = default;
				    }
			    }
			    else
			    {
				    EndTime = __converter.ChangeType<PointInTime>("");
			    }
		    }

		    object EndAtShortestIncomingValue = __store.GetPropertyObject("EndAtShortest");
		    if(EndAtShortestIncomingValue != null)
		    {
			    if(EndAtShortestIncomingValue is bool __castTyped14)
			    {
				    EndAtShortest = __castTyped14;
			    }
			    else
			    {
				    EndAtShortest = __converter.ChangeType<bool>(EndAtShortestIncomingValue);
			    }
		    }
		    else
		    {
			    if(this is IPropertyDefault __defaultableProperty && __defaultableProperty.HasDefaultValue("EndAtShortest"))
			    {
				    var __defaultValueRaw = __defaultableProperty.GetDefaultValue("EndAtShortest");
				    if(__defaultValueRaw is bool __castTyped15)
				    {
					    EndAtShortest = __castTyped15;
				    }
				    else if(__defaultValueRaw != null)
				    {
					    EndAtShortest = __converter.ChangeType<bool>(__defaultValueRaw);
				    }
			    }
			    else
			    {
				    EndAtShortest = false;
			    }
		    }

		    // A stored enum value is used directly; other forms, such as a name or a number, are
		    // given to the converter.
		    object PeriodDateIncomingValue = __store.GetPropertyObject("PeriodDate");
		    if(PeriodDateIncomingValue != null)
		    {
			    if(PeriodDateIncomingValue is PeriodDatePresentationKind __castTyped16)
			    {
				    PeriodDate = __castTyped16;
			    }
			    else
			    {
				    PeriodDate = __converter.ChangeType<PeriodDatePresentationKind>(PeriodDateIncomingValue);
			    }
		    }
		    else
		    {
			    if(this is IPropertyDefault __defaultableProperty && __defaultableProperty.HasDefaultValue("PeriodDate"))
			    {
				    var __defaultValueRaw = __defaultableProperty.GetDefaultValue("PeriodDate");
				    if(__defaultValueRaw is PeriodDatePresentationKind __castTyped17)
				    {
					    PeriodDate = __castTyped17;
				    }
				    else if(__defaultValueRaw != null)
				    {
					    PeriodDate = __converter.ChangeType<PeriodDatePresentationKind>(__defaultValueRaw);
				    }
			    }
			    else
			    {
				    // Literal fallback when neither the store nor a provider supplies a value.
				    PeriodDate = PeriodDatePresentationKind.Label;
			    }
		    }

		    // Read like the other properties, but assigned through the generated setter from the
		    // ObservableProperty attribute.
		    object ShowListDescriptionIncomingValue = __store.GetPropertyObject("ShowListDescription");
		    if(ShowListDescriptionIncomingValue != null)
		    {
			    if(ShowListDescriptionIncomingValue is bool __castTyped18)
			    {
				    ShowListDescription = __castTyped18;
			    }
			    else
			    {
				    ShowListDescription = __converter.ChangeType<bool>(ShowListDescriptionIncomingValue);
			    }
		    }
		    else
		    {
			    if(this is IPropertyDefault __defaultableProperty && __defaultableProperty.HasDefaultValue("ShowListDescription"))
			    {
				    var __defaultValueRaw = __defaultableProperty.GetDefaultValue("ShowListDescription");
				    if(__defaultValueRaw is bool __castTyped19)
				    {
					    ShowListDescription = __castTyped19;
				    }
				    else if(__defaultValueRaw != null)
				    {
					    ShowListDescription = __converter.ChangeType<bool>(__defaultValueRaw);
				    }
			    }
			    else
			    {
				    // Last property loaded; after it the loader notifies
				    // IManuscriptPropertiesState implementers that setting from the store is
				    // finished.
				    ShowListDescription = false;
			    }
		    }


		    (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
	    }

        /// <summary>
        /// Gets a collection of <see cref="PeriodDatePresentationKind"/> for display to the user
        /// </summary>
        public static IEnumerable<PeriodDatePresentationKind> AvailablePeriodTypes
        {
            get
            {
                // Static, so a picker can bind to it without an instance; it returns whatever
                // EnumPoly.GetValues yields for this enum.
                return EnumPoly.GetValues<PeriodDatePresentationKind>();
            }
        }
        #endregion
	}
}
