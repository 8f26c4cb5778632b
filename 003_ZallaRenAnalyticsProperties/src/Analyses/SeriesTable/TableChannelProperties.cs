/*
 * Holds the per-series settings of a series table: whether a series is included, its scale,
 * decimals and display position, and whether it is new. Change notifications go through
 * UpdateProperty from PropertyChangedBase. Values enter an instance in two ways.
 * LoadRecordFromStoreGenerated reads each named property from a ManuscriptPropertiesBase store and
 * falls back to an IPropertyDefault provider, then to a literal default. ApplyTo copies values
 * from one instance to another, and an optional filter can skip individual properties. The static
 * constructor registers the type's variable-applying callback with ManuscriptUtilities before the
 * type is first used.
 */
using System;
using System.Collections.Generic;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;

namespace ZallaRen.AnalyticsProperties.Analyses.SeriesTable
{
    /// <summary>
    /// The non-generic apply entry point and the store loader are explicit interface members that
    /// only forward to the public ApplyTo and the protected virtual loader. A derived class
    /// therefore changes behaviour by overriding those two methods, not the interface members.
    /// </summary>
    public class TableChannelProperties : PropertyChangedBase, IGeneratedApplyProperties<TableChannelProperties>, IGeneratedApplyProperties, IGeneratedLoadRecord
    {
        #region Fields

        /// <summary>
        /// Starts false on a new instance; the value true named in the attribute is applied only by
        /// the loader, when the store holds no value and no IPropertyDefault default exists.
        /// </summary>
        private bool            m_isIncluded;
        private int             m_customScale;
        /// <summary>
        /// Same pattern as m_isIncluded: false until loaded, while the loader's last fallback is
        /// true.
        /// </summary>
        private bool            m_useAutomaticValueSettings;
        /// <summary>
        /// Matches the loader's literal fallback of 4, so a fresh instance and one loaded from a
        /// store without this key (and no default provider) agree.
        /// </summary>
        private int             m_customDecimals            = 4;
        /// <summary>
        /// Matches the loader's literal fallback of -1.
        /// </summary>
        private int             m_customDisplayIndex        = -1;
        /// <summary>
        /// False on a new instance, but the loader falls back to true, so a series loaded without a
        /// stored value is treated as new.
        /// </summary>
        private bool            m_isNew;

        #endregion Fields
        
        #region Public Properties
        
        #region Properties

        /// <summary>
        /// The loader below repeats each attribute's Default as a hard-coded literal in its final
        /// fallback, so changing one without the other makes them disagree.
        /// </summary>
        [ManuscriptProperty("Include this series in the table", Default = true)]
        public bool IsIncluded
        {
            get
            {
                return this.m_isIncluded;
            }

            set
            {
                // The name passed here is the one listeners receive in the change notification and
                // the same string ApplyTo hands to the filter.
                UpdateProperty(ref this.m_isIncluded, value,nameof(this.IsIncluded));
            }
        }

        [ManuscriptProperty("If automatic values for decimals/scale should be used for channel values.", Default = true)]
        public bool UseAutomaticValueSettings
        {
            get { return this.m_useAutomaticValueSettings; }
            set { this.UpdateProperty(ref this.m_useAutomaticValueSettings, value, nameof(this.UseAutomaticValueSettings)); }
        }

        [ManuscriptProperty("Custom scale for a series", Default = 0)]
        public int CustomScale
        {
            get { return this.m_customScale; }
            set { this.UpdateProperty(ref this.m_customScale, value, nameof(this.CustomScale)); }
        }

        [ManuscriptProperty("The display order of the series in the table", Default = -1)]
        public int CustomDisplayIndex
        {
            get { return this.m_customDisplayIndex; }
            set { this.UpdateProperty(ref this.m_customDisplayIndex, value, nameof(this.CustomDisplayIndex)); }
        }

        [ManuscriptProperty("Custom decimals for a series", Default = 4)]
        public int CustomDecimals
        {
            get { return this.m_customDecimals; }
            set { this.UpdateProperty(ref this.m_customDecimals, value, nameof(this.CustomDecimals)); }
        }

        [ManuscriptProperty("Series is new", Default = true)]
        public bool IsNew
        {
            get { return this.m_isNew; }
            set { this.UpdateProperty(ref this.m_isNew, value, nameof(this.IsNew)); }
        }

        #endregion Properties

        #endregion Public Properties

        #region Construction

        /// <summary>
        /// Runs once, before the first use of the type, so the callback is registered before
        /// ManuscriptUtilities can need it for this type.
        /// </summary>
        static TableChannelProperties() => ManuscriptUtilities.RegisterApplyVariables<TableChannelProperties>(ApplyVariablesGenerated);

        #endregion Construction

        #region Overidden Methods

        /// <summary>
        /// The direct cast throws InvalidCastException for a non-null target of another type; a
        /// null target passes the cast and is rejected by ApplyTo.
        /// </summary>
        void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, Func<object, string, bool> filter)
        {
            ApplyTo((TableChannelProperties)target, recordFactory, filter);
        }
        #endregion Overidden Methods

        /// <summary>
        /// Copies the six properties in declaration order through their setters, so the target
        /// raises its own change notifications.
        /// </summary>
        public virtual void ApplyTo(TableChannelProperties target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
        {
            if(target is null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            // A null filter copies everything; otherwise a property is copied only when the filter
            // returns true for this source and the property name. Example: a filter returning
            // false only for "CustomScale" leaves the target's CustomScale unchanged and copies
            // the other five.
            if(filter?.Invoke(this,nameof(IsIncluded)) ?? true)
            {
                target.IsIncluded = IsIncluded;
            }            if(filter?.Invoke(this,nameof(UseAutomaticValueSettings)) ?? true)
            {
                target.UseAutomaticValueSettings = UseAutomaticValueSettings;
            }            if(filter?.Invoke(this,nameof(CustomScale)) ?? true)
            {
                target.CustomScale = CustomScale;
            }            if(filter?.Invoke(this,nameof(CustomDisplayIndex)) ?? true)
            {
                target.CustomDisplayIndex = CustomDisplayIndex;
            }            if(filter?.Invoke(this,nameof(CustomDecimals)) ?? true)
            {
                target.CustomDecimals = CustomDecimals;
            }            if(filter?.Invoke(this,nameof(IsNew)) ?? true)
            {
                target.IsNew = IsNew;
            }
        }

        #region Auto Generated
	    /// <summary>
        /// Applies the document variables to the supplied store.
        /// </summary>
	    private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, ZallaRen.Common.IConverter __converter)
	    {
	    }

	    /// <inheritdoc />
	    void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, ZallaRen.Common.IConverter __converter, IRecordFactory __factory)
	    {
		    // Forwards to the virtual loader so an override in a derived class also runs when the
		    // type is loaded through the interface.
		    LoadRecordFromStoreGenerated(__store, __converter, __factory);
	    }

	    /// <summary>
	    /// Loads all properties (annotated) on this type from the supplied <paramref name="__store"/>.
	    /// </summary>
	    protected virtual void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, ZallaRen.Common.IConverter __converter, IRecordFactory __factory)
	    {
		    // Each property follows three steps in turn: use a non-null stored value, else use a
		    // default from IPropertyDefault when this instance implements it and reports one, else
		    // assign the literal default. After all properties are set,
		    // DoneSettingPropertiesFromSet is called if the instance implements
		    // IManuscriptPropertiesState.
		    object IsIncludedIncomingValue = __store.GetPropertyObject("IsIncluded");
		    if(IsIncludedIncomingValue != null)
		    {
			    // A value already of the property type is assigned directly; any other non-null
			    // value is handed to the converter, whose ChangeType decides whether and how it
			    // converts.
			    if(IsIncludedIncomingValue is bool __castTyped0)
			    {
				    IsIncluded = __castTyped0;
			    }
			    else
			    {
				    IsIncluded = __converter.ChangeType<bool>(IsIncludedIncomingValue);
			    }
		    }
		    else
		    {
			    // The provider is consulted only when the store has no value, so a stored value
			    // always wins over a provider default.
			    if(this is IPropertyDefault __defaultableProperty && __defaultableProperty.HasDefaultValue("IsIncluded"))
			    {
				    var __defaultValueRaw = __defaultableProperty.GetDefaultValue("IsIncluded");
				    if(__defaultValueRaw is bool __castTyped1)
				    {
					    IsIncluded = __castTyped1;
				    }
				    else if(__defaultValueRaw != null)
				    {
					    IsIncluded = __converter.ChangeType<bool>(__defaultValueRaw);
				    }
			    }
			    else
			    {
				    // Used only when the instance does not implement IPropertyDefault or reports
				    // no default for this name.
				    IsIncluded = true;
			    }
		    }

		    object UseAutomaticValueSettingsIncomingValue = __store.GetPropertyObject("UseAutomaticValueSettings");
		    if(UseAutomaticValueSettingsIncomingValue != null)
		    {
			    if(UseAutomaticValueSettingsIncomingValue is bool __castTyped2)
			    {
				    UseAutomaticValueSettings = __castTyped2;
			    }
			    else
			    {
				    UseAutomaticValueSettings = __converter.ChangeType<bool>(UseAutomaticValueSettingsIncomingValue);
			    }
		    }
		    else
		    {
			    if(this is IPropertyDefault __defaultableProperty && __defaultableProperty.HasDefaultValue("UseAutomaticValueSettings"))
			    {
				    var __defaultValueRaw = __defaultableProperty.GetDefaultValue("UseAutomaticValueSettings");
				    if(__defaultValueRaw is bool __castTyped3)
				    {
					    UseAutomaticValueSettings = __castTyped3;
				    }
				    else if(__defaultValueRaw != null)
				    {
					    UseAutomaticValueSettings = __converter.ChangeType<bool>(__defaultValueRaw);
				    }
			    }
			    else
			    {
				    UseAutomaticValueSettings = true;
			    }
		    }

		    object CustomScaleIncomingValue = __store.GetPropertyObject("CustomScale");
		    if(CustomScaleIncomingValue != null)
		    {
			    if(CustomScaleIncomingValue is int __castTyped4)
			    {
				    CustomScale = __castTyped4;
			    }
			    else
			    {
				    // A stored number in another form, such as a string or a long, reaches int
				    // only through the converter.
				    CustomScale = __converter.ChangeType<int>(CustomScaleIncomingValue);
			    }
		    }
		    else
		    {
			    if(this is IPropertyDefault __defaultableProperty && __defaultableProperty.HasDefaultValue("CustomScale"))
			    {
				    var __defaultValueRaw = __defaultableProperty.GetDefaultValue("CustomScale");
				    if(__defaultValueRaw is int __castTyped5)
				    {
					    CustomScale = __castTyped5;
				    }
				    else if(__defaultValueRaw != null)
				    {
					    CustomScale = __converter.ChangeType<int>(__defaultValueRaw);
				    }
			    }
			    else
			    {
				    CustomScale = 0;
			    }
		    }

		    // Same pattern; with no stored value and no provider default the index becomes -1.
		    object CustomDisplayIndexIncomingValue = __store.GetPropertyObject("CustomDisplayIndex");
		    if(CustomDisplayIndexIncomingValue != null)
		    {
			    if(CustomDisplayIndexIncomingValue is int __castTyped6)
			    {
				    CustomDisplayIndex = __castTyped6;
			    }
			    else
			    {
				    CustomDisplayIndex = __converter.ChangeType<int>(CustomDisplayIndexIncomingValue);
			    }
		    }
		    else
		    {
			    if(this is IPropertyDefault __defaultableProperty && __defaultableProperty.HasDefaultValue("CustomDisplayIndex"))
			    {
				    var __defaultValueRaw = __defaultableProperty.GetDefaultValue("CustomDisplayIndex");
				    if(__defaultValueRaw is int __castTyped7)
				    {
					    CustomDisplayIndex = __castTyped7;
				    }
				    else if(__defaultValueRaw != null)
				    {
					    CustomDisplayIndex = __converter.ChangeType<int>(__defaultValueRaw);
				    }
			    }
			    else
			    {
				    CustomDisplayIndex = -1;
			    }
		    }

		    object CustomDecimalsIncomingValue = __store.GetPropertyObject("CustomDecimals");
		    if(CustomDecimalsIncomingValue != null)
		    {
			    if(CustomDecimalsIncomingValue is int __castTyped8)
			    {
				    CustomDecimals = __castTyped8;
			    }
			    else
			    {
				    CustomDecimals = __converter.ChangeType<int>(CustomDecimalsIncomingValue);
			    }
		    }
		    else
		    {
			    if(this is IPropertyDefault __defaultableProperty && __defaultableProperty.HasDefaultValue("CustomDecimals"))
			    {
				    var __defaultValueRaw = __defaultableProperty.GetDefaultValue("CustomDecimals");
				    if(__defaultValueRaw is int __castTyped9)
				    {
					    CustomDecimals = __castTyped9;
				    }
				    else if(__defaultValueRaw != null)
				    {
					    CustomDecimals = __converter.ChangeType<int>(__defaultValueRaw);
				    }
			    }
			    else
			    {
				    // Literal fallback, kept equal to the field initializer and the attribute
				    // Default.
				    CustomDecimals = 4;
			    }
		    }

		    object IsNewIncomingValue = __store.GetPropertyObject("IsNew");
		    if(IsNewIncomingValue != null)
		    {
			    if(IsNewIncomingValue is bool __castTyped10)
			    {
				    IsNew = __castTyped10;
			    }
			    else
			    {
				    IsNew = __converter.ChangeType<bool>(IsNewIncomingValue);
			    }
		    }
		    else
		    {
			    if(this is IPropertyDefault __defaultableProperty && __defaultableProperty.HasDefaultValue("IsNew"))
			    {
				    var __defaultValueRaw = __defaultableProperty.GetDefaultValue("IsNew");
				    if(__defaultValueRaw is bool __castTyped11)
				    {
					    IsNew = __castTyped11;
				    }
				    else if(__defaultValueRaw != null)
				    {
					    IsNew = __converter.ChangeType<bool>(__defaultValueRaw);
				    }
			    }
			    else
			    {
				    // Literal fallback of true, unlike the field initializer of false.
				    IsNew = true;
			    }
		    }


		    (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
	    }
        #endregion
    }
}
