/*
 * Presentation-facing list properties are layered over MyListPropertiesBase: five bindable values
 * are stored through UpdateProperty, while AttributeKey, ListItems and IsChildList are read-only
 * views of base members. ApplyTo copies the base state first and then, when the target is also a
 * MyListProperties, copies those five values, each gated by an optional filter. A static
 * constructor registers a variable-application callback with ManuscriptUtilities once for the
 * type, and that callback delegates to the base type.
 */
namespace ZallaRen.AnalyticsProperties.Lists
{
    using System.Collections.Generic;
    using System;

    using ZallaRen.AnalyticsProperties.Analyses.SeriesList;
    using ZallaRen.Common;
    using ZallaRen.Common.Entities;
    using ZallaRen.Common.Translations;
    using ZallaRen.AnalyticsProperties.Analyses;

    public class MyListProperties : MyListPropertiesBase, IListProperties
    {
        
            [PresentationProperty]
            public string DefaultDescription 
            {
                get
                {
                    return m_defaultDescription;
                }
                set
                {
                    // UpdateProperty gets the backing field by reference plus the property name as
                    // a literal; ApplyTo's filter uses the same literals, so a rename has to
                    // change both.
                    this.UpdateProperty(ref m_defaultDescription, value, "DefaultDescription");
                }
            }
            

        private string m_parentError;

        
            [PresentationProperty]
            public string ParentError 
            {
                get
                {
                    return m_parentError;
                }
                set
                {
                    this.UpdateProperty(ref m_parentError, value, "ParentError");
                }
            }
            

        private bool m_hasError;

        
            [PresentationProperty]
            public bool HasError 
            {
                get
                {
                    return m_hasError;
                }
                set
                {
                    this.UpdateProperty(ref m_hasError, value, "HasError");
                }
            }
            

        private string m_toolTipError;

        
            [PresentationProperty]
            public string ToolTipError 
            {
                get
                {
                    return m_toolTipError;
                }
                set
                {
                    this.UpdateProperty(ref m_toolTipError, value, "ToolTipError");
                }
            }
            

        private string m_fullName;

        
            [PresentationProperty]
            public string FullName 
            {
                get
                {
                    return m_fullName;
                }
                set
                {
                    this.UpdateProperty(ref m_fullName, value, "FullName");
                }
            }
            

        /// <summary>
        /// Family is a plain auto-property: it does not go through UpdateProperty and ApplyTo does
        /// not copy it.
        /// </summary>
        public string Family { get; set; } = string.Empty;

        public string AttributeKey
        {
            get
            {
                return this.KeyType;
            }
        }

        public IEnumerable<IListChannelProperties> ListItems
        {
            get
            {
                return Channels;
            }
        }

        public bool IsChildList
        {
            get
            {
                // A list counts as a child only when Parent is set, so a top-level list with a
                // null Parent returns false.
                return Parent != null;
            }
        }

        public MetaAttributeCollection Meta {get;set;}

        /// <summary>
        /// Starting at empty means DefaultDescription reads as "" rather than null until something
        /// sets it.
        /// </summary>
        private string m_defaultDescription = string.Empty;

        public TitleWithMetadata DefaultDescriptionAttributes { get; set; }

        /// <summary>
        /// The static constructor runs once, before the type is first used, so the callback is
        /// registered a single time no matter how many instances exist.
        /// </summary>
        static MyListProperties()
        {
            ManuscriptUtilities.RegisterApplyVariables<MyListProperties>(ApplyVariablesGenerated);
        }

        public override void ApplyTo(MyListPropertiesBase target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
        {
            // The null check comes before the base call, so a null target fails here and not
            // inside base.ApplyTo.
            if (target == null)
            {
                throw new ArgumentNullException("target");
            }

            // The base members are copied even when the target is only a MyListPropertiesBase.
            base.ApplyTo(target, recordFactory, filter);

            MyListProperties derivedTarget = target as MyListProperties;

            // Any target that is not a MyListProperties keeps only the base data copied above.
            if (derivedTarget == null)
            {
                return;
            }

            // A null filter copies all five values; otherwise the filter gets this source and the
            // property name, so returning false for "HasError" leaves the target's HasError as it
            // was.
            if (filter == null || filter(this,  "DefaultDescription"))
            {
                derivedTarget.DefaultDescription = this.DefaultDescription;
            }

            if (filter == null || filter(this,  "ParentError"))
            {
                derivedTarget.ParentError = this.ParentError;
            }

            if (filter == null || filter(this,  "HasError"))
            {
                derivedTarget.HasError = this.HasError;
            }

            if (filter == null || filter(this,  "ToolTipError"))
            {
                derivedTarget.ToolTipError = this.ToolTipError;
            }

            if (filter == null || filter(this,  "FullName"))
            {
                derivedTarget.FullName = this.FullName;
            }

        }

        /// <summary>
        /// The callback passes typeof(MyListPropertiesBase) rather than this class's own type to
        /// ApplyVariables.
        /// </summary>
        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
        {
            ManuscriptUtilities.ApplyVariables(typeof(MyListPropertiesBase), __store, __variables, __converter);
        }
    }
}
