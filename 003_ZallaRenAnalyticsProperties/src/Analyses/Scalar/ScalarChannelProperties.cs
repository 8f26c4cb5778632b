using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using System;

namespace ZallaRen.AnalyticsProperties.Analyses.Scalar
{
    /// <summary>
    /// Manuscript channel properties for the scalar analysis.
    /// </summary>
    public class ScalarChannelProperties : ListChannelBase, IPropertyDefault
    {
        #region Fields

        /// <summary>
        /// Stays null until set or loaded. When the store holds no Label, loading takes
        /// DefaultLabel instead.
        /// </summary>
        private string m_label;

        private string m_defaultLabel;

        /// <summary>
        /// Starts true to agree with the attribute Default and with the value loading falls back to
        /// when nothing is stored.
        /// </summary>
        private bool m_isIncluded = true;

        private bool m_isNew = true;

        /// <summary>
        /// Starts at 0 on construction. Loading sets -1 when the store holds no Index, as the
        /// attribute Default states.
        /// </summary>
        private int m_index;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Creates a new instance of the <see cref="ScalarChannelProperties"/> class.
        /// </summary>
        public ScalarChannelProperties()
        {
            // Set once here so every new instance starts with this base setting turned off.
            LoadPropertiesFromList = false;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Gets or sets the channel identifier for the channel that these properties apply to.
        /// </summary>
        [ManuscriptChannelIdProperty]
        public string AnalysisChannelId { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the channel is included in the scalar.
        /// </summary>
        [ManuscriptProperty("Include in scalar", Default = true)]
        public bool IsIncluded
        {
            get
            {
                return m_isIncluded;
            }

            set
            {
                // The name strings given to UpdateProperty match those used by loading and,
                // through nameof, by ApplyTo's filter, so renaming a property means updating each
                // of them.
                this.UpdateProperty(ref m_isIncluded, value, "IsIncluded");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the series is new.
        /// </summary>
        [ManuscriptProperty("Series is new", Default = true)]
        public bool IsNew
        {
            get
            {
                return m_isNew;
            }

            set
            {
                this.UpdateProperty(ref m_isNew, value, "IsNew");
            }
        }

        /// <summary>
        /// Gets or sets the index in the property collection that provides references.
        /// </summary>
        [ManuscriptProperty("Index in collection of input channels", Default = -1)]
        public int Index
        {
            get
            {
                return m_index;
            }

            set
            {
                this.UpdateProperty(ref m_index, value, "Index");
            }
        }

        /// <summary>
        /// Gets or sets the custom label used in the output for this channel.
        /// </summary>
        [ManuscriptProperty("Custom label used for this channel in output")]
        public string Label
        {
            get
            {
                return m_label;
            }

            set
            {
                this.UpdateProperty(ref m_label, value, "Label");
            }
        }

        /// <summary>
        /// Gets or sets the default label that is natural for the channel and used if not overriden.
        /// </summary>
        public string DefaultLabel
        {
            get
            {
                return m_defaultLabel;
            }

            // Not a stored property and not copied by ApplyTo. It only feeds the Label default, so
            // it has to be set before loading for a missing Label to pick it up.
            set
            {
                this.UpdateProperty(ref m_defaultLabel, value, "DefaultLabel");
            }
        }

        /// <summary>Gets or sets the meta attributes.</summary>
        [PresentationProperty]
        public MetaAttributeCollection MetaAttributes { get; set; }

        /// <summary>Gets or sets the sort description.</summary>
        [PresentationProperty]
        public string SortDescription { get; set; }

        #endregion Properties

        #region Methods

        #region IPropertyDefault

        /// <summary>
        /// Indicates whether a default value exists for a property.
        /// </summary>
        /// <param name="propertyName">The name of the property to check for a default value for.</param>
        /// <returns>True if the property has a default value.</returns>
        bool IPropertyDefault.HasDefaultValue(string propertyName) => propertyName switch
        {
            "Label" => true,
            _ => false
        };

        /// <summary>
        /// Retrieves the default value for a property.
        /// </summary>
        /// <param name="propertyName">The name of the property to retrieve the default value for.</param>
        /// <returns>The default value for the property.</returns>
        /// <exception cref="ArgumentOutOfRangeException">The property name has no default value.</exception>
        object IPropertyDefault.GetDefaultValue(string propertyName) => propertyName switch
        {
            "Label" => DefaultLabel,
            _ => throw new ArgumentOutOfRangeException(nameof(propertyName))
        };

        #endregion IPropertyDefault

        /// <summary>
        /// Registers the channel properties so that the apply variables methods work.
        /// </summary>
        static ScalarChannelProperties() => ManuscriptUtilities.RegisterApplyVariables<ScalarChannelProperties>(ApplyVariablesGenerated);

        /// <summary>
        /// Copies all this channel collections properties into another.
        /// </summary>
        /// <param name="target">The target properties to change.</param>
        /// <param name="recordFactory">Used to create any new target channel instances.</param>
        /// <param name="filter">Optional filter that allows client code to decide whether the property should be set, should take the source channel item (target for this class) and the property name as parameters.</param>
        /// <exception cref="System.ArgumentNullException">target</exception>
        public override void ApplyTo(ListChannelBase target, IRecordFactory recordFactory, Func<object, string, bool>? filter = null)
        {
            // Checked before the base call so a null target fails here with the parameter name.
            _ = target ?? throw new ArgumentNullException(nameof(target));

            // Base properties are copied first, even when the target turns out not to be a
            // ScalarChannelProperties.
            base.ApplyTo(target, recordFactory, filter);

            var t = target as ScalarChannelProperties;
            // A target of another ListChannelBase type receives only what the base copied.
            if (t is null)
            {
                return;
            }

            // The filter is called with this source and the property name. False leaves the
            // target's value as it was. DefaultLabel is never copied here.
            if (filter is null || filter(this, nameof(IsIncluded)))
            {
                t.IsIncluded = this.IsIncluded;
            }

            if (filter is null || filter(this, nameof(IsNew)))
            {
                t.IsNew = this.IsNew;
            }

            if (filter is null || filter(this, nameof(Index)))
            {
                t.Index = this.Index;
            }

            if (filter is null || filter(this, nameof(Label)))
            {
                t.Label = this.Label;
            }

            if (filter is null || filter(this, nameof(MetaAttributes)))
            {
                t.MetaAttributes = this.MetaAttributes;
            }

            if (filter is null || filter(this, nameof(SortDescription)))
            {
                t.SortDescription = this.SortDescription;
            }
        }

        /// <summary>
        /// Variables are applied against the properties of ListChannelBase, not of this type.
        /// </summary>
        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, System.Collections.Generic.IReadOnlyDictionary<string, DocumentVariable> __variables, ZallaRen.Common.IConverter __converter)
            => ManuscriptUtilities.ApplyVariables(typeof(ListChannelBase), __store, __variables, __converter);

        /// <summary>
        /// Loads the base first, then IsIncluded, IsNew, Index and Label. A stored value wins;
        /// otherwise a default is used.
        /// </summary>
        protected override void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, ZallaRen.Common.IConverter __converter, IRecordFactory __factory)
        {
            // Invoke base record load first
            base.LoadRecordFromStoreGenerated(__store, __converter, __factory);

            // Property: IsIncluded
            var prop_IsIncluded_storeObj = __store.GetPropertyObject("IsIncluded");
            // A null from the store is handled as no stored value.
            if (prop_IsIncluded_storeObj != null)
            {
                // A stored bool is taken as is; any other type goes through the converter.
                if (prop_IsIncluded_storeObj is bool)
                {
                    bool prop_IsIncluded_tmp = (bool)prop_IsIncluded_storeObj;
                    IsIncluded = prop_IsIncluded_tmp;
                }
                else
                {
                    IsIncluded = __converter.ChangeType<bool>(prop_IsIncluded_storeObj);
                }
            }
            else
            {
                #nullable enable
                        IPropertyDefault? prop_IsIncluded_propDef = this as IPropertyDefault;
                        // This class's HasDefaultValue answers true only for "Label", so for
                        // IsIncluded this branch is skipped and the fixed value below is used.
                        if (prop_IsIncluded_propDef != null && prop_IsIncluded_propDef.HasDefaultValue("IsIncluded"))
                        {
                            var prop_IsIncluded_defaultVal = prop_IsIncluded_propDef.GetDefaultValue("IsIncluded");
                            if (prop_IsIncluded_defaultVal is bool)
                            {
                                bool prop_IsIncluded_tmp = (bool)prop_IsIncluded_defaultVal;
                                IsIncluded = prop_IsIncluded_tmp;
                            }
                            else if (prop_IsIncluded_defaultVal is not null)
                            {
                                IsIncluded = __converter.ChangeType<bool>(prop_IsIncluded_defaultVal);
                            }
                        }
                        else
                        {
                #nullable disable
                            // Same true as the field initializer and the attribute Default.
                            IsIncluded = true;
                        }
            }

            // Property: IsNew
            var prop_IsNew_storeObj = __store.GetPropertyObject("IsNew");
            if (prop_IsNew_storeObj != null)
            {
                if (prop_IsNew_storeObj is bool)
                {
                    bool prop_IsNew_tmp = (bool)prop_IsNew_storeObj;
                    IsNew = prop_IsNew_tmp;
                }
                else
                {
                    IsNew = __converter.ChangeType<bool>(prop_IsNew_storeObj);
                }
            }
            else
            {
                #nullable enable
                        IPropertyDefault? prop_IsNew_propDef = this as IPropertyDefault;
                        if (prop_IsNew_propDef != null && prop_IsNew_propDef.HasDefaultValue("IsNew"))
                        {
                            var prop_IsNew_defaultVal = prop_IsNew_propDef.GetDefaultValue("IsNew");
                            if (prop_IsNew_defaultVal is bool)
                            {
                                bool prop_IsNew_tmp = (bool)prop_IsNew_defaultVal;
                                IsNew = prop_IsNew_tmp;
                            }
                            else if (prop_IsNew_defaultVal is not null)
                            {
                                IsNew = __converter.ChangeType<bool>(prop_IsNew_defaultVal);
                            }
                        }
                        else
                        {
                #nullable disable
                            // Same true as the field initializer and the attribute Default.
                            IsNew = true;
                        }
            }

            // Property: Index
            var prop_Index_storeObj = __store.GetPropertyObject("Index");
            if (prop_Index_storeObj != null)
            {
                if (prop_Index_storeObj is int)
                {
                    int prop_Index_tmp = (int)prop_Index_storeObj;
                    Index = prop_Index_tmp;
                }
                else
                {
                    Index = __converter.ChangeType<int>(prop_Index_storeObj);
                }
            }
            else
            {
                #nullable enable
                        IPropertyDefault? prop_Index_propDef = this as IPropertyDefault;
                        if (prop_Index_propDef != null && prop_Index_propDef.HasDefaultValue("Index"))
                        {
                            var prop_Index_defaultVal = prop_Index_propDef.GetDefaultValue("Index");
                            if (prop_Index_defaultVal is int)
                            {
                                int prop_Index_tmp = (int)prop_Index_defaultVal;
                                Index = prop_Index_tmp;
                            }
                            else if (prop_Index_defaultVal is not null)
                            {
                                Index = __converter.ChangeType<int>(prop_Index_defaultVal);
                            }
                        }
                        else
                        {
                #nullable disable
                            // -1 matches the attribute Default. A loaded instance with no stored
                            // Index ends at -1, not at the field's initial 0.
                            Index = -1;
                        }
            }

            // Property: Label
            var prop_Label_storeObj = __store.GetPropertyObject("Label");
            if (prop_Label_storeObj != null)
            {
                // A stored string is used directly; other types are converted to string.
                string prop_Label_storeString = prop_Label_storeObj as string;
                if (prop_Label_storeString != null)
                {
                    Label = prop_Label_storeString;
                }
                else
                {
                    Label = __converter.ChangeType<string>(prop_Label_storeObj);
                }
            }
            else
            {
                #nullable enable
                        IPropertyDefault? prop_Label_propDef = this as IPropertyDefault;
                        // The default comes from DefaultLabel. When DefaultLabel is null, Label
                        // becomes null.
                        if (prop_Label_propDef != null && prop_Label_propDef.HasDefaultValue("Label"))
                        {
                            var prop_Label_defaultVal = prop_Label_propDef.GetDefaultValue("Label");
                            string prop_Label_defaultString = prop_Label_defaultVal as string;
                            if (prop_Label_defaultString != null)
                            {
                                Label = prop_Label_defaultString;
                            }
                            else if (prop_Label_defaultVal is not null)
                            {
                                Label = __converter.ChangeType<string>(prop_Label_defaultVal);
                            }
                            else
                            {
                #nullable disable
                                Label = default;
                            }
                            #nullable enable
                        }
                        else
                        {
                #nullable disable
                            // Reached only when HasDefaultValue("Label") reports false, which this
                            // class's own implementation never does.
                            Label = default;
                        }
            }

            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }

        #endregion Methods
    }
}
