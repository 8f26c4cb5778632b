/*
 * Holds the text settings for a chart (height, width, distance and a ChartTextMode position), plus
 * one string source per value that can name a document variable. Data moves in two steps. First,
 * the static ApplyVariablesGenerated, registered for this type in the static constructor, rewrites
 * the store by replacing each value whose source names an existing variable. Then
 * LoadRecordFromStoreGenerated reads the values and sources from the store into the instance,
 * falling back to defaults. ApplyTo copies all eight properties to another instance under an
 * optional per-name filter, and the two explicit interface members are untyped entry points to
 * ApplyTo and to the load.
 */
using ZallaRen.Common.Extensions;
using CommunityToolkit.Mvvm.ComponentModel;
using System;
using System.Collections.Generic;
using ZallaRen.AnalyticsProperties;
using ZallaRen.Common;

namespace ZallaRen.AnalyticsProperties.Analyses.Binder
{
    [ZallaRen.AnalyticsProperties.ManuscriptGenerator]
    [CLSCompliant(false)]
    public class ChartTextTemplateProperties : ZallaRen.AnalyticsProperties.PropertyChangedBase, IGeneratedApplyProperties<ChartTextTemplateProperties>, IGeneratedApplyProperties, IGeneratedLoadRecord
    {
        /// <summary>
        /// Registers ApplyVariablesGenerated for this type once, before the type is first used.
        /// </summary>
        static ChartTextTemplateProperties()
        {
            ZallaRen.AnalyticsProperties.ManuscriptUtilities.RegisterApplyVariables<global::ZallaRen.AnalyticsProperties.Analyses.Binder.ChartTextTemplateProperties>(ApplyVariablesGenerated);
        }

        /// <summary>
        /// NaN marks an unset height. Unlike the Width setter, the Height setter keeps NaN, so the
        /// load and ApplyTo carry it through unchanged.
        /// </summary>
        private double m_height = (double)(double.NaN);
        [ManuscriptProperty("Height", Default = double.NaN)]
        public double Height
        {
            get
            {
                return m_height;
            }
            set { UpdateProperty(ref m_height, value); }
        }

        private double m_width = (double)(100);
        [ManuscriptProperty("Width", Default = 100)]
        public double Width
        {
            get
            {
                return m_width;
            }
            // A NaN width is replaced by 100 before UpdateProperty, so setting Width to double.NaN
            // stores 100 and Width never reads back as NaN. The same rule applies to a NaN that
            // comes from the store or from a converted variable during the load.
            set { UpdateProperty(ref m_width, double.IsNaN(value) ? (double)(100) : value); }
        }

        /// <summary>
        /// Has no initializer, so it starts at 0, the same value as the attribute default and the
        /// load fallback.
        /// </summary>
        private double m_distance;
        [ManuscriptProperty("Distance", Default = 0)]
        public double Distance
        {
            get
            {
                return m_distance;
            }
            set { UpdateProperty(ref m_distance, value); }
        }

        /// <summary>
        /// Has no initializer, so before any load it holds default(ChartTextMode); the load's
        /// fallback sets ChartTextMode.Hidden explicitly.
        /// </summary>
        private ChartTextMode m_position;
        [ManuscriptProperty("Position", Default = ChartTextMode.Hidden)]
        public ChartTextMode Position
        {
            get
            {
                return m_position;
            }
            set { UpdateProperty(ref m_position, value); }
        }

        /// <summary>
        /// Untyped entry point. The cast throws InvalidCastException for an object of another type,
        /// while a null target passes the cast and is then rejected by ApplyTo.
        /// </summary>
        void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, Func<object, string, bool> filter)
        {
            ApplyTo((global::ZallaRen.AnalyticsProperties.Analyses.Binder.ChartTextTemplateProperties)target, recordFactory, filter);
        }

        /// <summary>
        /// Virtual, so a derived type can copy its own properties after calling this. A null filter
        /// copies all eight properties; otherwise filter(this, name) decides for each one. For
        /// example, a filter that accepts only "Width" and "WidthSource" copies the width and its
        /// source and leaves the rest of target unchanged. Sources are copied as plain strings, so
        /// target gets the same source name without any variable being resolved here.
        /// </summary>
        public virtual void ApplyTo(global::ZallaRen.AnalyticsProperties.Analyses.Binder.ChartTextTemplateProperties target, global::ZallaRen.AnalyticsProperties.IRecordFactory recordFactory, Func<object, string, bool> filter = null)
        {
            if (target == null)
            {
                throw new ArgumentNullException("target");
            }

            if (filter == null || filter(this, "Height")) target.Height = Height;
            if (filter == null || filter(this, "Width")) target.Width = Width;
            if (filter == null || filter(this, "Distance")) target.Distance = Distance;
            if (filter == null || filter(this, "Position")) target.Position = Position;
            if (filter == null || filter(this, "HeightSource")) target.HeightSource = HeightSource;
            if (filter == null || filter(this, "WidthSource")) target.WidthSource = WidthSource;
            if (filter == null || filter(this, "DistanceSource")) target.DistanceSource = DistanceSource;
            if (filter == null || filter(this, "PositionSource")) target.PositionSource = PositionSource;
        }

        /// <summary>
        /// Works only on the store and never touches an instance. Each source name that does not
        /// start with "Variable\" (ordinal, so case-sensitive) is ignored. A name that is missing
        /// from the variables dictionary, which is keyed by the full name including the prefix, is
        /// cleared from the store. A name that is found has its variable's value read as the target
        /// type, converted if needed and stored under the value's name. Example: with HeightSource
        /// "Variable\Gap" present, Gap's value is stored as Height; if it is absent, HeightSource
        /// becomes null and Height keeps its stored value.
        /// </summary>
        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, ZallaRen.Common.IConverter __converter)
        {
            {
                string __sourceName = __store.GetProperty<string>("HeightSource", /* converter */ null);
                if (__sourceName != null && __sourceName.StartsWith("Variable\\", StringComparison.Ordinal))
                {
                    global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable __var;
                    if (!__variables.TryGetValue(__sourceName, out __var))
                    {
                        // The variable no longer exists, so throw away the source variable 
                        __store.StoreProperty("HeightSource", null);
                    }
                    else
                    {
                        // A null result leaves the stored Height as it was; a result of any type
                        // other than double goes through the converter before it is stored.
                        object value = __var.ValueFromField(typeof(double), null);
                        if (value != null)
                        {
                            if (!(value is double))
                            {
                                value = __converter.ChangeType(typeof(double), value);
                            }
                            __store.StoreProperty("Height", value);
                        }
                    }
                }
            }

            {
                string __sourceName = __store.GetProperty<string>("WidthSource", /* converter */ null);
                if (__sourceName != null && __sourceName.StartsWith("Variable\\", StringComparison.Ordinal))
                {
                    global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable __var;
                    if (!__variables.TryGetValue(__sourceName, out __var))
                    {
                        // The variable no longer exists, so throw away the source variable 
                        __store.StoreProperty("WidthSource", null);
                    }
                    else
                    {
                        object value = __var.ValueFromField(typeof(double), null);
                        if (value != null)
                        {
                            if (!(value is double))
                            {
                                value = __converter.ChangeType(typeof(double), value);
                            }
                            __store.StoreProperty("Width", value);
                        }
                    }
                }
            }

            {
                string __sourceName = __store.GetProperty<string>("DistanceSource", /* converter */ null);
                if (__sourceName != null && __sourceName.StartsWith("Variable\\", StringComparison.Ordinal))
                {
                    global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable __var;
                    if (!__variables.TryGetValue(__sourceName, out __var))
                    {
                        // The variable no longer exists, so throw away the source variable 
                        __store.StoreProperty("DistanceSource", null);
                    }
                    else
                    {
                        object value = __var.ValueFromField(typeof(double), null);
                        if (value != null)
                        {
                            if (!(value is double))
                            {
                                value = __converter.ChangeType(typeof(double), value);
                            }
                            __store.StoreProperty("Distance", value);
                        }
                    }
                }
            }

            {
                string __sourceName = __store.GetProperty<string>("PositionSource", /* converter */ null);
                if (__sourceName != null && __sourceName.StartsWith("Variable\\", StringComparison.Ordinal))
                {
                    global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable __var;
                    if (!__variables.TryGetValue(__sourceName, out __var))
                    {
                        // The variable no longer exists, so throw away the source variable 
                        __store.StoreProperty("PositionSource", null);
                    }
                    else
                    {
                        // Same steps as the numeric sources, except that the variable value is
                        // requested and converted as ChartTextMode.
                        object value = __var.ValueFromField(typeof(global::ZallaRen.AnalyticsProperties.Analyses.ChartTextMode), null);
                        if (value != null)
                        {
                            if (!(value is global::ZallaRen.AnalyticsProperties.Analyses.ChartTextMode))
                            {
                                value = __converter.ChangeType(typeof(global::ZallaRen.AnalyticsProperties.Analyses.ChartTextMode), value);
                            }
                            __store.StoreProperty("Position", value);
                        }
                    }
                }
            }    
        }

        /// <summary>
        /// Untyped entry point. Virtual dispatch sends it to the most derived override, so a
        /// ChartTextDefaultProperties also loads its flags.
        /// </summary>
        void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, ZallaRen.Common.IConverter __converter, IRecordFactory __factory)
        {
            LoadRecordFromStoreGenerated(__store, __converter, __factory);
        }

        /// <summary>
        /// Reads each value and then each source from the store by name. A stored value of the
        /// exact type is used directly, and any other non-null value is converted. A missing value
        /// falls back to IPropertyDefault when this object implements it and has that name;
        /// otherwise the attribute default is used (NaN, 100, 0 or Hidden). Width still passes
        /// through its setter, so a stored NaN width becomes 100.
        /// </summary>
        protected virtual void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, ZallaRen.Common.IConverter __converter, IRecordFactory __factory)
        {
            {
                object __v = __store.GetPropertyObject("Height");
                if (__v != null)
                {
                    if (__v is double)
                    {
                        var value = (double)__v;
                        Height = value;
                    }
                    else
                    {
                        Height = __converter.ChangeType<double>(__v);
                    }
                }
                else
                {
                    // A null provider default leaves Height at its current value instead of
                    // resetting it to NaN.
                    if (this is IPropertyDefault && ((IPropertyDefault)this).HasDefaultValue("Height"))
                    {
                        object tmp = ((IPropertyDefault)this).GetDefaultValue("Height");
                        if (tmp is double)
                        {
                            var value = (double)tmp;
                            Height = value;
                        }
                        else if (tmp != null)
                        {
                            Height = __converter.ChangeType<double>(tmp);
                        }
                    }
                    else
                    {
                        Height = double.NaN;
                    }
                }
            }

            {
                object __v = __store.GetPropertyObject("Width");
                if (__v != null)
                {
                    if (__v is double)
                    {
                        var value = (double)__v;
                        Width = value;
                    }
                    else
                    {
                        Width = __converter.ChangeType<double>(__v);
                    }
                }
                else
                {
                    if (this is IPropertyDefault && ((IPropertyDefault)this).HasDefaultValue("Width"))
                    {
                        object tmp = ((IPropertyDefault)this).GetDefaultValue("Width");
                        if (tmp is double)
                        {
                            var value = (double)tmp;
                            Width = value;
                        }
                        else if (tmp != null)
                        {
                            Width = __converter.ChangeType<double>(tmp);
                        }
                    }
                    else
                    {
                        Width = (double)(100);
                    }
                }
            }

            {
                object __v = __store.GetPropertyObject("Distance");
                if (__v != null)
                {
                    if (__v is double)
                    {
                        var value = (double)__v;
                        Distance = value;
                    }
                    else
                    {
                        Distance = __converter.ChangeType<double>(__v);
                    }
                }
                else
                {
                    if (this is IPropertyDefault && ((IPropertyDefault)this).HasDefaultValue("Distance"))
                    {
                        object tmp = ((IPropertyDefault)this).GetDefaultValue("Distance");
                        if (tmp is double)
                        {
                            var value = (double)tmp;
                            Distance = value;
                        }
                        else if (tmp != null)
                        {
                            Distance = __converter.ChangeType<double>(tmp);
                        }
                    }
                    else
                    {
                        Distance = (double)(0);
                    }
                }
            }

            {
                object __v = __store.GetPropertyObject("Position");
                if (__v != null)
                {
                    if (__v is global::ZallaRen.AnalyticsProperties.Analyses.ChartTextMode)
                    {
                        var value = (global::ZallaRen.AnalyticsProperties.Analyses.ChartTextMode)__v;
                        Position = value;
                    }
                    else
                    {
                        Position = __converter.ChangeType<global::ZallaRen.AnalyticsProperties.Analyses.ChartTextMode>(__v);
                    }
                }
                else
                {
                    if (this is IPropertyDefault && ((IPropertyDefault)this).HasDefaultValue("Position"))
                    {
                        object tmp = ((IPropertyDefault)this).GetDefaultValue("Position");
                        if (tmp is global::ZallaRen.AnalyticsProperties.Analyses.ChartTextMode)
                        {
                            var value = (global::ZallaRen.AnalyticsProperties.Analyses.ChartTextMode)tmp;
                            Position = value;
                        }
                        else if (tmp != null)
                        {
                            Position = __converter.ChangeType<global::ZallaRen.AnalyticsProperties.Analyses.ChartTextMode>(tmp);
                        }
                    }
                    else
                    {
                        Position = (global::ZallaRen.AnalyticsProperties.Analyses.ChartTextMode)(ChartTextMode.Hidden);
                    }
                }
            }

            {
                // Sources have no default lookup. A missing entry clears the source to null, a
                // string is taken as is, and anything else is converted to a string.
                object __v = __store.GetPropertyObject("HeightSource");
                if (__v != null)
                {
                    string __v2 = __v as string;
                    if (__v2 != null)
                    {
                        HeightSource = __v2;
                    }
                    else
                    {
                        HeightSource = __converter.ChangeType<string>(__v);
                    }
                }
                else
                {
                    HeightSource = null;
                }
            }

            {
                object __v = __store.GetPropertyObject("WidthSource");
                if (__v != null)
                {
                    string __v2 = __v as string;
                    if (__v2 != null)
                    {
                        WidthSource = __v2;
                    }
                    else
                    {
                        WidthSource = __converter.ChangeType<string>(__v);
                    }
                }
                else
                {
                    WidthSource = null;
                }
            }

            {
                object __v = __store.GetPropertyObject("DistanceSource");
                if (__v != null)
                {
                    string __v2 = __v as string;
                    if (__v2 != null)
                    {
                        DistanceSource = __v2;
                    }
                    else
                    {
                        DistanceSource = __converter.ChangeType<string>(__v);
                    }
                }
                else
                {
                    DistanceSource = null;
                }
            }

            {
                object __v = __store.GetPropertyObject("PositionSource");
                if (__v != null)
                {
                    string __v2 = __v as string;
                    if (__v2 != null)
                    {
                        PositionSource = __v2;
                    }
                    else
                    {
                        PositionSource = __converter.ChangeType<string>(__v);
                    }
                }
                else
                {
                    PositionSource = null;
                }
            }

            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }

        /// <summary>
        /// The source fields are set through SetProperty, whereas the values use UpdateProperty.
        /// VariableTargets names the property that ApplyVariablesGenerated overwrites from this
        /// source, here Height.
        /// </summary>
        private string m_heightSource;
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "Height" })]
        public string HeightSource
        {
            get
            {
                return m_heightSource;
            }
            set { SetProperty(ref m_heightSource, value); }
        }

        private string m_widthSource;
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "Width" })]
        public string WidthSource
        {
            get
            {
                return m_widthSource;
            }
            set { SetProperty(ref m_widthSource, value); }
        }

        private string m_distanceSource;
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "Distance" })]
        public string DistanceSource
        {
            get
            {
                return m_distanceSource;
            }
            set { SetProperty(ref m_distanceSource, value); }
        }

        private string m_positionSource;
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "Position" })]
        public string PositionSource
        {
            get
            {
                return m_positionSource;
            }
            set { SetProperty(ref m_positionSource, value); }
        }
    }
}
