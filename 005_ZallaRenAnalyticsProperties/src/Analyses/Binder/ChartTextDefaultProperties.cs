/*
 * Adds four boolean flags (custom width, height, distance and position) to the chart text
 * template, each kept in its own field and written through UpdateProperty. A static constructor
 * registers a variable applier for this type with ManuscriptUtilities. That applier only forwards
 * to the template type, because none of the flags has a source property to resolve. ApplyTo copies
 * the template values first and then the flags, but only when the target is of this type.
 * LoadRecordFromStoreGenerated lets the template load its own properties before it reads the flags
 * from the same store.
 */
using ZallaRen.Common.Extensions;
using System;
using System.Collections.Generic;
using ZallaRen.AnalyticsProperties;
using ZallaRen.Common;

namespace ZallaRen.AnalyticsProperties.Analyses.Binder
{
    public class ChartTextDefaultProperties : ChartTextTemplateProperties
    {
        /// <summary>
        /// Starts false, which matches the attribute default and the value the load uses when it
        /// finds neither a stored value nor a provider default.
        /// </summary>
        private bool m_useCustomWidth;
        [ManuscriptProperty("Use custom width", Default = false, IsPinning = true)]
        public bool UseCustomWidth
        {
            get
            {
                return m_useCustomWidth;
            }
            set { UpdateProperty(ref m_useCustomWidth, value); }
        }

        private bool m_useCustomHeight;
        [ManuscriptProperty("Use custom height", Default = false, IsPinning = true)]
        public bool UseCustomHeight
        {
            get
            {
                return m_useCustomHeight;
            }
            set { UpdateProperty(ref m_useCustomHeight, value); }
        }

        private bool m_useCustomDistance;
        [ManuscriptProperty("Use custom distance", Default = false, IsPinning = true)]
        public bool UseCustomDistance
        {
            get
            {
                return m_useCustomDistance;
            }
            set { UpdateProperty(ref m_useCustomDistance, value); }
        }

        private bool m_useCustomPosition;
        [ManuscriptProperty("Use custom position", Default = false, IsPinning = true)]
        public bool UseCustomPosition
        {
            get
            {
                return m_useCustomPosition;
            }
            set { UpdateProperty(ref m_useCustomPosition, value); }
        }

        /// <summary>
        /// Runs once before the type is first used, so the applier is registered for this concrete
        /// type; the template and ChartTextProperties each register their own in the same way.
        /// </summary>
        static ChartTextDefaultProperties()
        {
            ZallaRen.AnalyticsProperties.ManuscriptUtilities.RegisterApplyVariables<global::ZallaRen.AnalyticsProperties.Analyses.Binder.ChartTextDefaultProperties>(ApplyVariablesGenerated);
        }

        /// <summary>
        /// Copies this object's values onto target: base.ApplyTo copies the template properties,
        /// then the four flags are copied only if target is also a ChartTextDefaultProperties. A
        /// null filter copies everything; otherwise each property is copied only when filter(this,
        /// name) returns true. For example, a filter that accepts only "UseCustomWidth" leaves the
        /// other three flags on target as they were, and the base applies the same rule to its
        /// properties.
        /// </summary>
        public override void ApplyTo(global::ZallaRen.AnalyticsProperties.Analyses.Binder.ChartTextTemplateProperties target, global::ZallaRen.AnalyticsProperties.IRecordFactory recordFactory, Func<object, string, bool> filter = null)
        {
            // Checked before the base call, so a null target fails here with the same exception
            // the base would throw.
            if (target == null)
            {
                throw new ArgumentNullException("target");
            }

            base.ApplyTo(target, recordFactory, filter);

            // A soft cast: a target that is only a template is valid, and the copy stops after the
            // base part.
            var t = target as global::ZallaRen.AnalyticsProperties.Analyses.Binder.ChartTextDefaultProperties;
            if (t == null)
            {
                return;
            }

            if (filter == null || filter(this, "UseCustomWidth")) t.UseCustomWidth = UseCustomWidth;
            if (filter == null || filter(this, "UseCustomHeight")) t.UseCustomHeight = UseCustomHeight;
            if (filter == null || filter(this, "UseCustomDistance")) t.UseCustomDistance = UseCustomDistance;
            if (filter == null || filter(this, "UseCustomPosition")) t.UseCustomPosition = UseCustomPosition;
        }

        /// <summary>
        /// Passes the template type, not this one, so resolving variables for this type runs the
        /// template's source-to-value step on the store. None of the four flags has a source
        /// property, so this type has nothing extra to resolve.
        /// </summary>
        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, ZallaRen.Common.IConverter __converter)
        {
            ManuscriptUtilities.ApplyVariables(typeof(global::ZallaRen.AnalyticsProperties.Analyses.Binder.ChartTextTemplateProperties), __store, __variables, __converter);
        }

        /// <summary>
        /// Runs the template load first, then reads each flag from the store by name. A stored bool
        /// is used as is, and any other non-null stored value goes through the converter. A missing
        /// value falls back to IPropertyDefault when this object implements it and has a default
        /// for that name; otherwise the flag becomes false.
        /// </summary>
        protected override void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, ZallaRen.Common.IConverter __converter, IRecordFactory __factory)
        {
            // Loads the template's eight properties. The base also calls
            // DoneSettingPropertiesFromSet at its end, so a state-tracking instance is notified
            // there and again after the flags below.
            base.LoadRecordFromStoreGenerated(__store, __converter, __factory);

            {
                object __v = __store.GetPropertyObject("UseCustomWidth");
                if (__v != null)
                {
                    if (__v is bool)
                    {
                        var value = (bool)__v;
                        UseCustomWidth = value;
                    }
                    else
                    {
                        UseCustomWidth = __converter.ChangeType<bool>(__v);
                    }
                }
                else
                {
                    // Reached only when the store holds nothing for this name. A default that is
                    // neither bool nor null is converted; a null default leaves the flag at its
                    // current value instead of forcing false.
                    if (this is IPropertyDefault && ((IPropertyDefault)this).HasDefaultValue("UseCustomWidth"))
                    {
                        object tmp = ((IPropertyDefault)this).GetDefaultValue("UseCustomWidth");
                        if (tmp is bool)
                        {
                            var value = (bool)tmp;
                            UseCustomWidth = value;
                        }
                        else if (tmp != null)
                        {
                            UseCustomWidth = __converter.ChangeType<bool>(tmp);
                        }
                    }
                    else
                    {
                        // There is no default provider, or it has no default for this name, so the
                        // attribute default false is used.
                        UseCustomWidth = false;
                    }
                }
            }

            {
                // The height, distance and position blocks follow the same order as the width
                // block: stored bool, converted stored value, provider default, then false.
                object __v = __store.GetPropertyObject("UseCustomHeight");
                if (__v != null)
                {
                    if (__v is bool)
                    {
                        var value = (bool)__v;
                        UseCustomHeight = value;
                    }
                    else
                    {
                        UseCustomHeight = __converter.ChangeType<bool>(__v);
                    }
                }
                else
                {
                    if (this is IPropertyDefault && ((IPropertyDefault)this).HasDefaultValue("UseCustomHeight"))
                    {
                        object tmp = ((IPropertyDefault)this).GetDefaultValue("UseCustomHeight");
                        if (tmp is bool)
                        {
                            var value = (bool)tmp;
                            UseCustomHeight = value;
                        }
                        else if (tmp != null)
                        {
                            UseCustomHeight = __converter.ChangeType<bool>(tmp);
                        }
                    }
                    else
                    {
                        UseCustomHeight = false;
                    }
                }
            }

            {
                object __v = __store.GetPropertyObject("UseCustomDistance");
                if (__v != null)
                {
                    if (__v is bool)
                    {
                        var value = (bool)__v;
                        UseCustomDistance = value;
                    }
                    else
                    {
                        UseCustomDistance = __converter.ChangeType<bool>(__v);
                    }
                }
                else
                {
                    if (this is IPropertyDefault && ((IPropertyDefault)this).HasDefaultValue("UseCustomDistance"))
                    {
                        object tmp = ((IPropertyDefault)this).GetDefaultValue("UseCustomDistance");
                        if (tmp is bool)
                        {
                            var value = (bool)tmp;
                            UseCustomDistance = value;
                        }
                        else if (tmp != null)
                        {
                            UseCustomDistance = __converter.ChangeType<bool>(tmp);
                        }
                    }
                    else
                    {
                        UseCustomDistance = false;
                    }
                }
            }

            {
                object __v = __store.GetPropertyObject("UseCustomPosition");
                if (__v != null)
                {
                    if (__v is bool)
                    {
                        var value = (bool)__v;
                        UseCustomPosition = value;
                    }
                    else
                    {
                        UseCustomPosition = __converter.ChangeType<bool>(__v);
                    }
                }
                else
                {
                    if (this is IPropertyDefault && ((IPropertyDefault)this).HasDefaultValue("UseCustomPosition"))
                    {
                        object tmp = ((IPropertyDefault)this).GetDefaultValue("UseCustomPosition");
                        if (tmp is bool)
                        {
                            var value = (bool)tmp;
                            UseCustomPosition = value;
                        }
                        else if (tmp != null)
                        {
                            UseCustomPosition = __converter.ChangeType<bool>(tmp);
                        }
                    }
                    else
                    {
                        UseCustomPosition = false;
                    }
                }
            }

            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();

        }
    }
}
