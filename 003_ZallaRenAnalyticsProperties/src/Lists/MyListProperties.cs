/*
 * Extends the stored list properties with presentation-only state: a default description, error
 * flag and texts from the data chooser, and a full name, plus read-only views over base members.
 * ApplyTo first lets the base copy the stored fields and channels. It then copies the five
 * presentation properties, but only when the target is also this type. The static constructor
 * registers a variable hook that hands off to ManuscriptUtilities.ApplyVariables with the base
 * type.
 */
using System;
using System.Collections.Generic;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.SeriesList;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Translations;

namespace ZallaRen.AnalyticsProperties.Lists
{
    public class MyListProperties : MyListPropertiesBase, IListProperties
    {
        /// <summary>
        /// Starts as an empty string, while the other presentation backing fields start null.
        /// </summary>
        private string m_defaultDescription = string.Empty;
        private string m_parentError;
        private bool m_hasError;
        private string m_toolTipError;
        private string m_fullName;

        public string Family { get; set; } = string.Empty;

        /// <summary>
        /// Gets or sets the description attribute unid
        /// </summary>
        [PresentationProperty]
        public string DefaultDescription
        {
            get => m_defaultDescription;
            set => UpdateProperty(ref m_defaultDescription, value);
        }

        /// <summary>
        /// Gets or sets the parent error from the Data chooser
        /// </summary>
        [PresentationProperty]
        public string ParentError
        {
            get => m_parentError;
            set => this.UpdateProperty(ref m_parentError, value);
        }

        /// <summary>
        /// Gets or sets whether this item is invalid
        /// </summary>
        [PresentationProperty]
        public bool HasError
        {
            get => m_hasError;
            set => this.UpdateProperty(ref m_hasError, value);
        }

        /// <summary>
        /// Gets or sets the tool tip error from the Data chooser
        /// </summary>
        [PresentationProperty]
        public string ToolTipError
        {
            get => m_toolTipError;
            set => this.UpdateProperty(ref m_toolTipError, value);
        }

        [PresentationProperty]
        public string FullName
        {
            get => m_fullName;
            set => this.UpdateProperty(ref m_fullName, value);
        }

        /// <summary>
        /// AttributeKey and ListItems are live aliases of KeyType and Channels, so they reflect any
        /// change to those base members.
        /// </summary>
        public string AttributeKey => KeyType;
        public IEnumerable<IListChannelProperties> ListItems => Channels;
        /// <summary>
        /// True whenever the stored Parent reference is set; ParentList plays no part in this
        /// check.
        /// </summary>
        public bool IsChildList { get => Parent is not null; }
        public MetaAttributeCollection Meta { get; set; }
        public TitleWithMetadata DefaultDescriptionAttributes { get; set; }
        /// <summary>
        /// Runs once, before the type is first used, so the hook is registered before any instance
        /// exists.
        /// </summary>
        static MyListProperties()
	    {
            ZallaRen.Common.ManuscriptUtilities.RegisterApplyVariables<MyListProperties>((__store,__variables,__converter) => MyListProperties.ApplyVariablesGenerated(__store,__variables,__converter));
	    }
	    /// <summary>
	    /// A null target throws before anything is copied. Family, Meta and
	    /// DefaultDescriptionAttributes are not copied by this method, so the target keeps its own
	    /// values for them.
	    /// </summary>
	    public override void ApplyTo(global::ZallaRen.AnalyticsProperties.Lists.MyListPropertiesBase target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
        {
            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            base.ApplyTo(target, recordFactory, filter);
            // By this point the base properties and channels have already been copied. A target
            // that is only a MyListPropertiesBase keeps that result, and the method returns
            // without error.
            if ((object)target is not MyListProperties obj)
            {
                return;
            }

            // The filter receives this source object and the property name. When it returns false,
            // that property on the target is left unchanged.
            if (filter == null || filter(this, "DefaultDescription"))
            {
                obj.DefaultDescription = this.DefaultDescription;
            }
            if (filter == null || filter(this, "ParentError"))
            {
                obj.ParentError = this.ParentError;
            }
            if (filter == null || filter(this, "HasError"))
            {
                obj.HasError = this.HasError;
            }
            if (filter == null || filter(this, "ToolTipError"))
            {
                obj.ToolTipError = this.ToolTipError;
            }
            if (filter == null || filter(this, "FullName"))
            {
                obj.FullName = this.FullName;
            }
        }
        /// <summary>
        /// Adds no variable handling for the presentation properties. It forwards the store,
        /// variables and converter with typeof(MyListPropertiesBase) as the type argument.
        /// </summary>
        static void ApplyVariablesGenerated(ZallaRen.AnalyticsProperties.ManuscriptPropertiesBase __store, System.Collections.Generic.IReadOnlyDictionary<string,ZallaRen.AnalyticsProperties.Analyses.DocumentVariable> __variables, ZallaRen.Common.IConverter __converter)
        {
            ZallaRen.Common.ManuscriptUtilities.ApplyVariables(typeof(global::ZallaRen.AnalyticsProperties.Lists.MyListPropertiesBase), __store,__variables,__converter);
        }
    }
}
