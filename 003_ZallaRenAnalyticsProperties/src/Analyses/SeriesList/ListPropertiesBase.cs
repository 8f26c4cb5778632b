/*
 * Holds the state shared by series lists in two groups. Four values are kept in the manuscript
 * document: Name, Description, Dummy and RegionKey. The rest, such as error text, usage and full
 * name, are presentation values that are never read from the store. ApplyTo copies values from
 * this instance to another and asks an optional filter about each property by name.
 * LoadRecordFromStoreGenerated fills the four stored values from a ManuscriptPropertiesBase store;
 * when a value is missing it falls back first to IPropertyDefault defaults and then to fixed
 * literals. Subclasses supply the attribute key, family, child-list flag and list items, and may
 * override both copying and loading.
 */
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Translations;
using System;
using System.Collections.Generic;

namespace ZallaRen.AnalyticsProperties.Analyses.SeriesList
{
    /// <summary>
    /// AttributeKey, Family, ListItems and IsChildList have no body here, so every concrete list
    /// type must provide them. The explicit IChannelItem implementation lets channel code address a
    /// list through its Id.
    /// </summary>
    public abstract class ListPropertiesBase : PropertyChangedBase, IListProperties, IChannelItem, IGeneratedApplyProperties<ListPropertiesBase>, IGeneratedApplyProperties, IGeneratedLoadRecord
    {
        /// <summary>
        /// Visible only through IChannelItem and backed directly by Id, so reading or writing
        /// AnalysisChannelId through that interface reads or writes Id; there is no separate field.
        /// </summary>
        string IChannelItem.AnalysisChannelId
        {
            get { return Id; }
            set { Id = value; }
        }


        #region Docstore properties
        /// <summary>
        /// Plain auto-property that starts as an empty string. It is neither copied by ApplyTo nor
        /// read by LoadRecordFromStoreGenerated, so code that needs an instance to keep a given
        /// identity must set Id itself.
        /// </summary>
        [ManuscriptChannelIdProperty] public string Id { get; set; } = string.Empty;
        /// <summary>
        /// When loading finds no stored Name and no IPropertyDefault default, Name becomes an empty
        /// string, which matches both the attribute default and the field initializer.
        /// </summary>
        [ManuscriptProperty("Name", Default = "")] public string Name { get { return m_name; } set { UpdateProperty(ref m_name, value); } }
        /// <summary>
        /// Unlike Name, Description falls back to null on load when nothing is stored and no
        /// default is given.
        /// </summary>
        [ManuscriptProperty("Description", Default = null)] public string Description { get { return m_description; } set { UpdateProperty(ref m_description, value); } }
        /// <summary>
        /// The initializer gives true, while the attribute default is false and a load with no
        /// stored value and no IPropertyDefault also gives false. A freshly built instance
        /// therefore reads true until it is loaded from a store that lacks this value.
        /// </summary>
        [ManuscriptProperty("Dummy variable to not remove an 'empty' list", Default = false)] public bool Dummy { get; set; } = true;
        [ManuscriptProperty("RegionKey", Default = null)] public string RegionKey { get { return m_regionKey; } set { UpdateProperty(ref m_regionKey, value); } }
        #endregion

        /// <summary>
        /// AttributeKey and Family take no part in ApplyTo or in loading, so each instance keeps
        /// its own.
        /// </summary>
        public abstract String AttributeKey { get; }
        public abstract String Family { get; set; }
        /// <summary>
        /// From here down, the presentation values are copied by ApplyTo but never read from the
        /// store, so after a load they keep whatever they held before.
        /// </summary>
        [PresentationProperty] public string DefaultDescription { get { return m_defaultDescription; } set { UpdateProperty(ref m_defaultDescription, value); } }
        [PresentationProperty] public TitleWithMetadata DefaultDescriptionAttributes { get; set; }
        [PresentationProperty] public string NameError { get { return m_nameError; } set { UpdateProperty(ref m_nameError, value); } }
        [PresentationProperty] public bool HasError { get { return m_hasError; } set { UpdateProperty(ref m_hasError, value); } }
        [PresentationProperty] public string ToolTipError { get { return m_toolTipError; } set { UpdateProperty(ref m_toolTipError, value); } }
        [PresentationProperty] public bool InUse { get { return m_inUse; } set { UpdateProperty(ref m_inUse, value); } }
        [PresentationProperty] public string ListType { get { return m_listType; } set { UpdateProperty(ref m_listType, value); } }
        /// <summary>
        /// Meta is neither copied by ApplyTo nor loaded, so it stays with the instance it was set
        /// on.
        /// </summary>
        public MetaAttributeCollection Meta { get; set; }
        [PresentationProperty] public string FullName { get { return m_fullName; } set { UpdateProperty(ref m_fullName, value); } }
        public abstract IEnumerable<IListChannelProperties> ListItems { get; }

        public abstract bool IsChildList { get; }

        /// <summary>
        /// Backing fields for the UpdateProperty setters. Only m_name and m_defaultDescription
        /// start as empty strings; the others start as null or false.
        /// </summary>
        private string m_name = String.Empty;
        private string m_defaultDescription = String.Empty;
        private string m_description;
        private string m_nameError;
        private bool m_hasError;
        private bool m_inUse;
        private string m_toolTipError;
        private string m_fullName;
        private string m_regionKey;
        private string m_listType;

        #region Generated methods
#pragma warning disable 108,114

        /// <summary>
        /// Runs once for the type, before its first use, and registers ApplyVariablesGenerated with
        /// ManuscriptUtilities. That callback has an empty body, so the registered callback itself
        /// changes nothing on this type.
        /// </summary>
        static ListPropertiesBase()
        {
            ManuscriptUtilities.RegisterApplyVariables<ListPropertiesBase>(ApplyVariablesGenerated);
        }

        /// <summary>
        /// Untyped IGeneratedApplyProperties entry point. A target of another type fails the cast
        /// with InvalidCastException. A null target passes the cast and is then rejected by ApplyTo
        /// with ArgumentNullException.
        /// </summary>
        void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, Func<object, string, bool> filter)
        {
            ApplyTo((ListPropertiesBase)target, recordFactory, filter);
        }

        /// <summary>
        /// Copies twelve properties from this instance to target, one check at a time. For each
        /// property, a null filter means copy; otherwise filter(this, name) decides. For example, a
        /// filter that returns true only for "Name" and "HasError" leaves the other ten target
        /// values untouched. The method is virtual so subclasses can add their own properties.
        /// </summary>
        public virtual void ApplyTo(ListPropertiesBase target, IRecordFactory recordFactory, System.Func<object, string, bool> filter = null)
        {
            if (target == null)
                throw new ArgumentNullException(nameof(target));

            // The filter receives the source instance, not the target, together with the property
            // name.
            if (filter == null || filter(this, "Name")) 
            {
                target.Name = Name;
            }

            if (filter == null || filter(this, "Description")) 
            {
                target.Description = Description;
            }

            if (filter == null || filter(this, "Dummy")) 
            {
                target.Dummy = Dummy;
            }

            if (filter == null || filter(this, "RegionKey")) 
            {
                target.RegionKey = RegionKey;
            }

            if (filter == null || filter(this, "DefaultDescription")) 
            {
                target.DefaultDescription = DefaultDescription;
            }

            if (filter == null || filter(this, "DefaultDescriptionAttributes")) 
            {
                target.DefaultDescriptionAttributes = DefaultDescriptionAttributes;
            }

            if (filter == null || filter(this, "NameError")) 
            {
                target.NameError = NameError;
            }

            if (filter == null || filter(this, "HasError")) 
            {
                target.HasError = HasError;
            }

            if (filter == null || filter(this, "ToolTipError")) 
            {
                target.ToolTipError = ToolTipError;
            }

            if (filter == null || filter(this, "InUse")) 
            {
                target.InUse = InUse;
            }

            if (filter == null || filter(this, "ListType")) 
            {
                target.ListType = ListType;
            }

            if (filter == null || filter(this, "FullName")) 
            {
                target.FullName = FullName;
            }
        }

        /// <summary>
        /// Ignores all three arguments. It is the callback the static constructor registers for
        /// this type.
        /// </summary>
        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, ZallaRen.Common.IConverter __converter)
        {
           // Do nothing
        }

        /// <summary>
        /// Explicit IGeneratedLoadRecord entry point that only forwards, so a subclass override of
        /// LoadRecordFromStoreGenerated changes what this interface call does.
        /// </summary>
        void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, ZallaRen.Common.IConverter __converter, IRecordFactory __factory)
        {
            LoadRecordFromStoreGenerated(__store, __converter, __factory);
        }

        /// <summary>
        /// Reads Name, Description, Dummy and RegionKey in that order, each through the same steps.
        /// A stored value of the right type is cast. Any other non-null stored value goes through
        /// __converter.ChangeType. A missing (null) value uses IPropertyDefault when this instance
        /// implements it and reports a default, and otherwise a fixed literal. After all four,
        /// DoneSettingPropertiesFromSet is called only if this instance implements
        /// IManuscriptPropertiesState, so that call comes once every stored value is in place.
        /// </summary>
        protected virtual void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, ZallaRen.Common.IConverter __converter, IRecordFactory __factory)
        {
            {
                object __v = __store.GetPropertyObject("Name");

                if (__v != null)
                {
                    if (__v is string)
                    {
                        Name = (string)__v;
                    }
                    else
                    {
                        Name = __converter.ChangeType<string>(__v);
                    }
                }
                else
                {
                    // IPropertyDefault is checked on this instance at run time, so only a subclass
                    // that implements it can supply defaults. For Name, a null default from it
                    // sets Name to null rather than to the empty string.
                    var __dv = this as IPropertyDefault;

                    if (__dv != null && __dv.HasDefaultValue("Name"))
                    {
                        object __default = __dv.GetDefaultValue("Name");

                        if (__default is string)
                        {
                            Name = (string)__default;
                        }
                        else if (__default != null)
                        {
                            Name = __converter.ChangeType<string>(__default);
                        }
                        else
                        {
                            Name = null;
                        }
                    }
                    else 
                    {
                        Name = "";
                    }
                }
            }
            {
                object __v = __store.GetPropertyObject("Description");

                if (__v != null)
                {
                    if (__v is string)
                    {
                        Description = (string)__v;
                    }
                    else
                    {
                        Description = __converter.ChangeType<string>(__v);
                    }
                }
                else
                {
                    var __dv = this as IPropertyDefault;

                    if (__dv != null && __dv.HasDefaultValue("Description"))
                    {
                        object __default = __dv.GetDefaultValue("Description");

                        if (__default is string)
                        {
                            Description = (string)__default;
                        }
                        else if (__default != null)
                        {
                            Description = __converter.ChangeType<string>(__default);
                        }
                        else
                        {
                            Description = null;
                        }
                    }
                    else 
                    {
                        Description = default(string);
                    }
                }
            }
            {
                object __v = __store.GetPropertyObject("Dummy");

                if (__v != null)
                {
                    if (__v is bool)
                    {
                        Dummy = (bool)__v;
                    }
                    else
                    {
                        Dummy = __converter.ChangeType<bool>(__v);
                    }
                }
                else
                {
                    var __dv = this as IPropertyDefault;

                    // For Dummy, a null default from IPropertyDefault assigns nothing, so Dummy
                    // keeps its current value, for example true on a new instance.
                    if (__dv != null && __dv.HasDefaultValue("Dummy"))
                    {
                        object __default = __dv.GetDefaultValue("Dummy");

                        if (__default is bool)
                        {
                            Dummy = (bool)__default;
                        }
                        else if (__default != null)
                        {
                            Dummy = __converter.ChangeType<bool>(__default);
                        }
                    }
                    else 
                    {
                        Dummy = false;
                    }
                }
            }
            {
                // RegionKey follows the same rules as Description and ends at null when nothing is
                // stored or defaulted.
                object __v = __store.GetPropertyObject("RegionKey");

                if (__v != null)
                {
                    if (__v is string)
                    {
                        RegionKey = (string)__v;
                    }
                    else
                    {
                        RegionKey = __converter.ChangeType<string>(__v);
                    }
                }
                else
                {
                    var __dv = this as IPropertyDefault;

                    if (__dv != null && __dv.HasDefaultValue("RegionKey"))
                    {
                        object __default = __dv.GetDefaultValue("RegionKey");

                        if (__default is string)
                        {
                            RegionKey = (string)__default;
                        }
                        else if (__default != null)
                        {
                            RegionKey = __converter.ChangeType<string>(__default);
                        }
                        else
                        {
                            RegionKey = null;
                        }
                    }
                    else 
                    {
                        RegionKey = default(string);
                    }
                }
            }
            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }
#pragma warning restore 108,114
        #endregion

    }
}
