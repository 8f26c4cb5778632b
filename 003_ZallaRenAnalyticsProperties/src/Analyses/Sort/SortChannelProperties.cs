/*
 * Holds the per-channel sort settings: a direction, an optional cap on output observations and the
 * id of the series to sort by. These sit on top of the list-channel settings inherited from
 * ListChannelBase. ApplyTo copies the three values onto another instance after the base class
 * copies its own, and an optional filter decides each property by name.
 * LoadRecordFromStoreGenerated runs the base load and then reads the three values back from a
 * ManuscriptPropertiesBase store. For each value it uses the stored value, else a default from
 * IPropertyDefault, else a fixed fallback, and it signals the end of loading at the finish. The
 * static constructor registers the variable-application hook for this type.
 */
using System;
using System.Collections.Generic;
using ZallaRen.Common.Extensions;

namespace ZallaRen.AnalyticsProperties.Analyses.Sort
{
    /// <summary>
    /// Represents sort channel properties.
    /// </summary>
    public class SortChannelProperties : ListChannelBase
    {
        /// <summary>
        /// The sort direction.
        /// </summary>
        private SortDirection m_sortDirection;

        /// <summary>
        /// The observation limit for the output or null if unlimited.
        /// </summary>
        private int? m_outputObservationLimit;

        /// <summary>
        /// Gets or sets the type of sort direction.
        /// </summary>
        /// <value>
        /// The type of sort direction.
        /// </value>
        [ManuscriptProperty("Sort direction", Default = SortDirection.None)]
        public SortDirection SortDirection
        {
            get {
                return m_sortDirection;
            }

            set {
                // Writes go through UpdateProperty with the field passed by reference, so
                // assignments from ApplyTo and from the store load take the same path as a
                // caller's set.
                UpdateProperty(ref m_sortDirection, value);
            }
        }

        /// <summary>
        /// Gets or sets the maximum number of observations.
        /// </summary>
        [ManuscriptProperty("Max number of output observations", Default = null)]
        public int? OutputObservationLimit
        {
            get {
                return m_outputObservationLimit;
            }

            set {
                // Null stands for no limit and is passed to UpdateProperty like any other value.
                UpdateProperty(ref m_outputObservationLimit, value);
            }
        }

        /// <summary>
        /// Gets or sets the sort series id.
        /// </summary>
        [ManuscriptProperty("Sort series", Default = "")]
        public string SortChannelId
        {
            get {
                return m_sortChannelId;
            }

            set {
                UpdateProperty(ref m_sortChannelId, value);
            }
        }

        /// <summary>
        /// Runs once before the type is first used, so the hook is registered with
        /// ManuscriptUtilities before any instance is created.
        /// </summary>
        static SortChannelProperties()
        {
            ManuscriptUtilities.RegisterApplyVariables<SortChannelProperties>(ApplyVariablesGenerated);
        }

        /// <summary>
        /// Apply properties in the current instance to the target instance
        /// </summary>
        /// <param name="target"></param>
        /// <param name="recordFactory"></param>
        /// <param name="filter"></param>
        public override void ApplyTo(ListChannelBase target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
        {
            // A null target is rejected here, before the base copy runs.
            if (target == null)
            {
                throw new ArgumentNullException("target");
            }

            // The base properties are copied first, whatever the runtime type of the target is.
            base.ApplyTo(target, recordFactory, filter);

            var channelProperties = target as SortChannelProperties;
            // A target that is a ListChannelBase but not a SortChannelProperties receives only the
            // base properties, and this is not treated as an error.
            if (channelProperties == null)
            {
                return;
            }

            // A null filter copies every property. Otherwise the filter is called with this source
            // instance and the property name, and if filter(this, "SortDirection") returns false
            // the target keeps its own direction.
            if (filter == null || filter(this, "SortDirection"))
            {
                channelProperties.SortDirection = SortDirection;
            }

            if (filter == null || filter(this, "OutputObservationLimit"))
            {
                channelProperties.OutputObservationLimit = OutputObservationLimit;
            }

            if (filter == null || filter(this, "SortChannelId"))
            {
                channelProperties.SortChannelId = SortChannelId;
            }
        }

        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, ZallaRen.Common.IConverter __converter)
        {
            // Forwards to the shared helper with typeof(ListChannelBase) as the type argument; the
            // registration in the static constructor is what routes this type to the method.
            ManuscriptUtilities.ApplyVariables(typeof(ListChannelBase), __store, __variables, __converter);
        }

        protected override void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, ZallaRen.Common.IConverter __converter, IRecordFactory __factory)
        {
            // The base load runs first, so the inherited properties are in place before the sort
            // properties are read.
            base.LoadRecordFromStoreGenerated(__store, __converter, __factory);
            // variable property: 'SortDirection'
            {
                object __value = __store.GetPropertyObject("SortDirection");

                // A non-null stored value wins. A stored SortDirection is used as is, and any
                // other type, such as a string or a number, goes through the converter.
                if (__value != null)
                {
                    if (__value is SortDirection)
                    {
                        var __var = (SortDirection)__value;
                        SortDirection = __var;
                    }
                    else
                    {
                        SortDirection = __converter.ChangeType<SortDirection>(__value);
                    }
                }
                else
                {
                    // A default is tried only when this instance implements IPropertyDefault and
                    // reports a default for the name. Otherwise the value falls back to
                    // SortDirection.None, the same as the attribute's Default.
                    var __default = this as IPropertyDefault;
                    if (__default != null && __default.HasDefaultValue("SortDirection"))
                    {
                        var __defaultValue = __default.GetDefaultValue("SortDirection");
                        // When the reported default is null, nothing is assigned and the current
                        // direction is kept.
                        if (__defaultValue is SortDirection)
                        {
                            var __var = (SortDirection)__defaultValue;
                            SortDirection = __var;
                        }
                        else if (__defaultValue != null)
                        {
                            SortDirection = __converter.ChangeType<SortDirection>(__defaultValue);
                        }
                    }
                    else
                    {
                        SortDirection = SortDirection.None;
                    }
                }
            }
            // variable property: 'OutputObservationLimit'
            {
                object __value = __store.GetPropertyObject("OutputObservationLimit");

                if (__value != null)
                {
                    // An int? that holds a value boxes as a plain int, so it is unboxed directly.
                    // Other types, such as a long or a string, are converted to int?.
                    if (__value is int)
                    {
                        var __var = (int)__value;
                        OutputObservationLimit = __var;
                    }
                    else
                    {
                        OutputObservationLimit = __converter.ChangeType<int?>(__value);
                    }
                }
                else
                {
                    var __default = this as IPropertyDefault;
                    if (__default != null && __default.HasDefaultValue("OutputObservationLimit"))
                    {
                        var __defaultValue = __default.GetDefaultValue("OutputObservationLimit");
                        // As with the direction, a null default leaves the current limit
                        // unchanged.
                        if (__defaultValue is int)
                        {
                            var __var = (int)__defaultValue;
                            OutputObservationLimit = __var;
                        }
                        else if (__defaultValue != null)
                        {
                            OutputObservationLimit = __converter.ChangeType<int?>(__defaultValue);
                        }
                    }
                    else
                    {
                        // The fallback asks the converter to create an int?. The cast also accepts
                        // a null result, which means no limit.
                        OutputObservationLimit = (int?)__converter.CreateType(typeof(int?));
                    }
                }
            }
            // variable property: 'SortChannelId'
            {
            	object __value = __store.GetPropertyObject("SortChannelId");

                if (__value != null)
                {
                    // A stored string is used as is, including an empty one.
                    if (__value is string)
                    {
                        var __var = (string)__value;
                        SortChannelId = __var;
                    }
                    else
                    {
                       SortChannelId = __converter.ChangeType<string>(__value);
                    }
                }
                else
                {
                    var __default = this as IPropertyDefault;
                    if (__default != null && __default.HasDefaultValue("SortChannelId"))
                    {
                        var __defaultValue = __default.GetDefaultValue("SortChannelId");
                        if (__defaultValue is string)
                        {
                            var __var = (string)__defaultValue;
                            SortChannelId = __var;
                        }
                       else if (__defaultValue != null)
                        {
                            SortChannelId = __converter.ChangeType<string>(__defaultValue);
                        }
                        else
                    	{
                    		// Unlike the other two properties, a null default is assigned here
                    		// explicitly, so the series id becomes null instead of keeping its
                    		// current value.
                    		SortChannelId = null;
                    	}
                    }
                    else
                    {
                        // The fallback is an empty string, the same as the field initializer and
                        // the attribute's Default.
                        SortChannelId = "";
                    }
                }
            }
            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }

        /// <summary>
        /// Starts as an empty string, so a new instance reports "" rather than null before any
        /// load.
        /// </summary>
        private string m_sortChannelId = string.Empty;
    }
}
