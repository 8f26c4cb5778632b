/*
 * Holds the settings of a pie chart and moves them between a property store, document variables
 * and other instances of the same type. The static constructor registers ApplyVariablesGenerated,
 * which resolves variables inside a store: first the base template properties, then each series
 * channel and each nested record, then the four Source texts that begin with Variable\, whose
 * variable values go into their paired properties. LoadRecordFromStoreGenerated reads a store back
 * into this object, taking stored values first, then IPropertyDefault defaults, then fallbacks,
 * and matches Series to the store's channels by id. ApplyTo copies the same properties onto
 * another PieChartProperties under an optional per-name filter, creating missing nested templates
 * through the record factory.
 */
namespace ZallaRen.AnalyticsProperties.Analyses.PieChart
{
    using ZallaRen.AnalyticsProperties.Variables;
    using ZallaRen.Common;
    using ZallaRen.Common.Collections;
    using ZallaRen.Common.Enums;
    using ZallaRen.Common.Extensions;
    using CommunityToolkit.Mvvm.ComponentModel;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Windows;

    /// <summary>
    /// Options of a graph cycle channel.
    /// </summary>
    [ManuscriptGenerator]
    [CLSCompliant(false)]
    public partial class PieChartProperties : PieChartTemplateProperties, IChartPresentation, IChartPresentationSize
    {
        /// <summary>
        /// Read and written only through AliasToIdMap; ApplyTo hands the target the same reference
        /// the property returns, and nothing in this class builds a new dictionary.
        /// </summary>
        private IReadOnlyDictionary<string, string> m_aliasToIdMap;

        /// <summary>
        /// Reverse lookup kept next to AliasToIdMap. The class never checks that the two maps
        /// agree, so whoever sets one must keep the other consistent.
        /// </summary>
        private IReadOnlyDictionary<string, string> m_idToAliasMap;
        /// <summary>
        /// Backing fields for the eight slice templates. Each can be null until
        /// LoadRecordFromStoreGenerated or ApplyTo fills it, with an instance from the record
        /// factory or, in ApplyTo only, a new SliceTemplateProperties when the factory returns
        /// null.
        /// </summary>
        private SliceTemplateProperties m_graphTemplate1;
        private SliceTemplateProperties m_graphTemplate2;
        private SliceTemplateProperties m_graphTemplate3;
        private SliceTemplateProperties m_graphTemplate4;
        private SliceTemplateProperties m_graphTemplate5;
        private SliceTemplateProperties m_graphTemplate6;
        private SliceTemplateProperties m_graphTemplate7;
        private SliceTemplateProperties m_graphTemplate8;
        /// <summary>
        /// Holds a shared template of the same type as this class's base. It is resolved, loaded
        /// and copied like the slice templates, but always as PieChartTemplateProperties.
        /// </summary>
        private PieChartTemplateProperties m_template;

        /// <summary>
        /// The unit that m_userSizeInUnit is measured in. When the store has neither a value nor a
        /// default for it, LoadRecordFromStoreGenerated uses whatever the converter's CreateType
        /// gives for ChartSizeUnit.
        /// </summary>
        private ZallaRen.Common.Enums.ChartSizeUnit m_unit;
        /// <summary>
        /// Backs PresentationSizeInUnit. The field name differs from the property name, but only
        /// the property name, PresentationSizeInUnit, is used as a store key and a filter name.
        /// </summary>
        private System.Windows.Size m_userSizeInUnit;

        /// <summary>
        /// Each Source field holds a variable reference for one target property.
        /// ApplyVariablesGenerated resolves only texts starting with Variable\; it ignores any
        /// other text and null, and the target then keeps its stored value.
        /// </summary>
        private string m_unitSource;
        private string m_presentationSizeInUnitSource;
        private string m_defaultLegendTextSource;
        private string m_isFixedSizeSource;

        /// <summary>
        /// Runs only once, before the first instance is created or a static member is used, so
        /// ApplyVariablesGenerated is registered with ManuscriptUtilities a single time for this
        /// type.
        /// </summary>
        static PieChartProperties()
        {
            ManuscriptUtilities.RegisterApplyVariables<PieChartProperties>(ApplyVariablesGenerated);
        }

        /// <summary>
        /// Gets or sets a value indicating whether to save all properties.
        /// </summary>
        /// <value>
        /// <c>true</c> if [intermediate save of all properties]; otherwise, <c>false</c>.
        /// </value>
        [PresentationProperty()]
        public bool SaveAllProperties { get; set; }

        /// <summary>
        /// Gets or sets aliases to axis ids.
        /// </summary>
        [PresentationProperty()]
        public IReadOnlyDictionary<string, string> AliasToIdMap
        {
            get => m_aliasToIdMap;
            set => UpdateProperty(ref m_aliasToIdMap, value);
        }

        /// <summary>
        /// Gets or sets axis ids to aliases.
        /// </summary>
        [PresentationProperty()]
        public IReadOnlyDictionary<string, string> IdToAliasMap
        {
            get => m_idToAliasMap;
            set => UpdateProperty(ref m_idToAliasMap, value);
        }

        /// <summary>
        /// Gets or sets the unit.
        /// </summary>
        /// <value>
        /// The unit.
        /// </value>
        [ManuscriptProperty("Unit for chart size")]
        public ChartSizeUnit Unit
        {
            get => m_unit;
            set => UpdateProperty(ref m_unit, value);
        }

        /// <summary>
        /// Gets or sets the size in <see cref="Unit"/>.
        /// </summary>
        /// <value>
        /// The Presentation size in unit.
        /// </value>
        [ManuscriptProperty("Presentation size in unit")]
        public Size PresentationSizeInUnit
        {
            get => m_userSizeInUnit;
            set => UpdateProperty(ref m_userSizeInUnit, value);
        }

        /// <summary>
        /// The same literal appears in the attribute Default and as the last fallback in
        /// LoadRecordFromStoreGenerated. Change all three together, or a new chart and a chart
        /// loaded without a stored value or default will start with different legend text.
        /// </summary>
        private string m_defaultLegendText = "{s .Label}";

        [ManuscriptProperty("Default legend text", Default = "{s .Label}")]
        public string DefaultLegendText
        {
            get => m_defaultLegendText;
            set => UpdateProperty(ref m_defaultLegendText, value);
        }

        /// <summary>
        /// CommunityToolkit.Mvvm's ObservableProperty turns this field into a public IsFixedSize
        /// property with change notification, and the property: target puts the ManuscriptProperty
        /// attribute on that property. ApplyTo, the loader and IsFixedSizeSource all refer to it by
        /// the name IsFixedSize.
        /// </summary>
        [ObservableProperty]
        [property: ManuscriptProperty("Fixed size")]
        private bool m_isFixedSize;

        #region "graphTemplates"

        /// <summary>
        /// Template 1.
        /// </summary>
        [ManuscriptNestedProperty()]
        public SliceTemplateProperties GraphTemplate1
        {
            // Null is accepted here, but a later ApplyTo from this instance throws
            // ArgumentException unless the filter excludes GraphTemplate1. The same holds for the
            // other seven templates and for Template.
            get => m_graphTemplate1;
            set => UpdateProperty(ref m_graphTemplate1, value);
        }

        /// <summary>
        /// Template 2.
        /// </summary>
        [ManuscriptNestedProperty()]
        public SliceTemplateProperties GraphTemplate2
        {
            get => m_graphTemplate2;
            set => UpdateProperty(ref m_graphTemplate2, value);
        }

        /// <summary>
        /// Template 3.
        /// </summary>
        [ManuscriptNestedProperty()]
        public SliceTemplateProperties GraphTemplate3
        {
            get => m_graphTemplate3;
            set => UpdateProperty(ref m_graphTemplate3, value);
        }

        /// <summary>
        /// Template 4.
        /// </summary>
        [ManuscriptNestedProperty()]
        public SliceTemplateProperties GraphTemplate4
        {
            get => m_graphTemplate4;
            set => UpdateProperty(ref m_graphTemplate4, value);
        }

        /// <summary>
        /// Template 5.
        /// </summary>
        [ManuscriptNestedProperty()]
        public SliceTemplateProperties GraphTemplate5
        {
            get => m_graphTemplate5;
            set => UpdateProperty(ref m_graphTemplate5, value);
        }

        /// <summary>
        /// Template 6.
        /// </summary>
        [ManuscriptNestedProperty()]
        public SliceTemplateProperties GraphTemplate6
        {
            get => m_graphTemplate6;
            set => UpdateProperty(ref m_graphTemplate6, value);
        }

        /// <summary>
        /// Template 7.
        /// </summary>
        [ManuscriptNestedProperty()]
        public SliceTemplateProperties GraphTemplate7
        {
            get => m_graphTemplate7;
            set => UpdateProperty(ref m_graphTemplate7, value);
        }

        /// <summary>
        /// Template 8.
        /// </summary>
        [ManuscriptNestedProperty()]
        public SliceTemplateProperties GraphTemplate8
        {
            get => m_graphTemplate8;
            set => UpdateProperty(ref m_graphTemplate8, value);
        }

        /// <summary>
        /// Template common for all Templates.
        /// </summary>
        [ManuscriptNestedProperty()]
        public PieChartTemplateProperties Template
        {
            // Unlike the slice templates, this one is resolved, loaded and copied as a
            // PieChartTemplateProperties, so it carries the base class's properties again in a
            // separate nested record.
            get => m_template;
            set => UpdateProperty(ref m_template, value);
        }
        #endregion

        /// <summary>
        /// Graph cycle series options.
        /// </summary>
        /// <value>
        /// The series.
        /// </value>
        [ManuscriptChannelsProperty()]
        public ObservableCollection<PieSeriesProperties> Series
        {
            // Getter-only and initialised here, so the list object is never replaced. The loader
            // adds and removes items in place, and ApplyTo requires that the target's list exist.
            get;
        } = new ObservableCollection<PieSeriesProperties>();

        #region "By variable"

        /// <summary>
        /// Variable source for <see cref="Unit"/>.
        /// </summary>
        [ManuscriptProperty("Variable source", VariableTargets = new string[] { "Unit" }, IsSource = true)]
        public string UnitSource
        {
            // Setting this text does not change Unit by itself. The link takes effect only when
            // ApplyVariablesGenerated runs over the store, and only if the text starts with
            // Variable\.
            get => m_unitSource;
            set => SetProperty(ref m_unitSource, value);
        }

        /// <summary>
        /// Variable source for <see cref="PresentationSizeInUnit"/>.
        /// </summary>
        [ManuscriptProperty("Variable source", VariableTargets = new string[] { "PresentationSizeInUnit" }, IsSource = true)]
        public string PresentationSizeInUnitSource
        {
            // On resolution, PresentationSizeInUnit receives the variable value as a
            // System.Windows.Size, passed through the converter first when the variable yields
            // another type.
            get => m_presentationSizeInUnitSource;
            set => SetProperty(ref m_presentationSizeInUnitSource, value);
        }

        [ManuscriptProperty("Variable source", VariableTargets = new string[] { "DefaultLegendText" }, IsSource = true)]
        public string DefaultLegendTextSource
        {
            // Feeds DefaultLegendText. A variable that yields null leaves the legend text as it
            // was rather than clearing it.
            get => m_defaultLegendTextSource;
            set => SetProperty(ref m_defaultLegendTextSource, value);
        }

        [ManuscriptProperty("Variable source", VariableTargets = new string[] { "IsFixedSize" }, IsSource = true)]
        public string IsFixedSizeSource
        {
            // Resolved last in ApplyVariablesGenerated. Its variable value is stored under
            // IsFixedSize after conversion to bool.
            get => m_isFixedSizeSource;
            set => SetProperty(ref m_isFixedSizeSource, value);
        }

        /// <summary>		
        /// The activated variables.
        /// A list of ids and their corresponding document variable property name.
        /// </summary>
        [ManuscriptNestedProperty()]
        public NestedItems<ActivatableVariable> ActivatedVariableIds { get; } = new NestedItems<ActivatableVariable>();

        #endregion "By variable"

        /// <summary>
        /// Works only on the given store, writing resolved values back with StoreProperty, and
        /// never touches the fields of an instance. The variables are looked up by the full
        /// reference text, prefix included. The converter is used only when a variable's value is
        /// not already of the target property's type.
        /// </summary>
        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, ZallaRen.Common.IConverter __converter)
        {
            // Passes the base type, so the base class's properties in this store are resolved
            // before this class's own entries.
            ManuscriptUtilities.ApplyVariables(typeof(PieChartTemplateProperties), __store, __variables, __converter);

            // Each channel is one series. It is resolved with PieSeriesProperties as its type, and
            // StoreChannelProperties writes the channel back so that this store holds the resolved
            // values.
            foreach (var channel in __store.Channels)
            {
                channel.ApplyVariables(typeof(PieSeriesProperties), __variables, __converter);
                __store.StoreChannelProperties(channel);
            }

            // Each nested record goes through the same steps: fetch its store, resolve its
            // variables against its own type, then replace the entry with that store's tree. A
            // name missing from the store is skipped.
            if (__store.TryGetNestedProperty("ActivatedVariableIds", out var v_required_7))
            {
                v_required_7.ApplyVariables(typeof(NestedItems<ZallaRen.AnalyticsProperties.Variables.ActivatableVariable>), __variables, __converter);
                // The cast means the nested store must be an ImmutableSearchTree<string, object>;
                // any other type throws InvalidCastException here.
                __store.StoreProperty("ActivatedVariableIds", (ImmutableSearchTree<string, object>)v_required_7.ManuscriptPropertyStore);
            }

            // All eight slice templates resolve against SliceTemplateProperties, and only the
            // entry name differs between the blocks.
            if (__store.TryGetNestedProperty("GraphTemplate1", out var manuscriptPropertiesBase))
            {
                manuscriptPropertiesBase.ApplyVariables(typeof(SliceTemplateProperties), __variables, __converter);
                __store.StoreProperty("GraphTemplate1", (ImmutableSearchTree<string, object>)manuscriptPropertiesBase.ManuscriptPropertyStore);
            }

            if (__store.TryGetNestedProperty("GraphTemplate2", out var v_required_9))
            {
                v_required_9.ApplyVariables(typeof(SliceTemplateProperties), __variables, __converter);
                __store.StoreProperty("GraphTemplate2", (ImmutableSearchTree<string, object>)v_required_9.ManuscriptPropertyStore);
            }

            if (__store.TryGetNestedProperty("GraphTemplate3", out var v_required_11))
            {
                v_required_11.ApplyVariables(typeof(SliceTemplateProperties), __variables, __converter);
                __store.StoreProperty("GraphTemplate3", (ImmutableSearchTree<string, object>)v_required_11.ManuscriptPropertyStore);
            }

            if (__store.TryGetNestedProperty("GraphTemplate4", out var v_required_13))
            {
                v_required_13.ApplyVariables(typeof(SliceTemplateProperties), __variables, __converter);
                __store.StoreProperty("GraphTemplate4", (ImmutableSearchTree<string, object>)v_required_13.ManuscriptPropertyStore);
            }

            if (__store.TryGetNestedProperty("GraphTemplate5", out var v_required_15))
            {
                v_required_15.ApplyVariables(typeof(SliceTemplateProperties), __variables, __converter);
                __store.StoreProperty("GraphTemplate5", (ImmutableSearchTree<string, object>)v_required_15.ManuscriptPropertyStore);
            }

            if (__store.TryGetNestedProperty("GraphTemplate6", out var v_required_17))
            {
                v_required_17.ApplyVariables(typeof(SliceTemplateProperties), __variables, __converter);
                __store.StoreProperty("GraphTemplate6", (ImmutableSearchTree<string, object>)v_required_17.ManuscriptPropertyStore);
            }

            if (__store.TryGetNestedProperty("GraphTemplate7", out var v_required_19))
            {
                v_required_19.ApplyVariables(typeof(SliceTemplateProperties), __variables, __converter);
                __store.StoreProperty("GraphTemplate7", (ImmutableSearchTree<string, object>)v_required_19.ManuscriptPropertyStore);
            }

            if (__store.TryGetNestedProperty("GraphTemplate8", out var v_required_21))
            {
                v_required_21.ApplyVariables(typeof(SliceTemplateProperties), __variables, __converter);
                __store.StoreProperty("GraphTemplate8", (ImmutableSearchTree<string, object>)v_required_21.ManuscriptPropertyStore);
            }

            // The shared template resolves against PieChartTemplateProperties, the base type,
            // instead of SliceTemplateProperties.
            if (__store.TryGetNestedProperty("Template", out var v_required_23))
            {
                v_required_23.ApplyVariables(typeof(PieChartTemplateProperties), __variables, __converter);
                __store.StoreProperty("Template", (ImmutableSearchTree<string, object>)v_required_23.ManuscriptPropertyStore);
            }

            // Each Source property follows the same steps. The prefix check is ordinal and
            // case-sensitive, and the whole text is then used as the key. For example, a
            // UnitSource of Variable\Width is looked up under Variable\Width, not under Width.
            var v_indirect_25 = __store.GetProperty<string>("UnitSource", null);
            if (v_indirect_25 != null && v_indirect_25.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                // An unknown variable clears the Source entry, which drops the link from the
                // store. The target keeps its previous value, and later runs skip it because the
                // Source is now null.
                if (!__variables.TryGetValue(v_indirect_25, out var v_variable_26))
                {
                    __store.StoreProperty("UnitSource", null);
                }
                else
                {
                    // ValueFromField is asked for a ChartSizeUnit. A null result stores nothing,
                    // and a result of any other type goes through ChangeType before it is stored.
                    var v_converted_27 = v_variable_26.ValueFromField(typeof(ChartSizeUnit), null);
                    if (v_converted_27 != null)
                    {
                        if (!(v_converted_27 is ChartSizeUnit))
                        {
                            v_converted_27 = __converter.ChangeType(typeof(ChartSizeUnit), v_converted_27);
                        }

                        // The value is written to Unit, not to UnitSource, so the Source text
                        // stays in place and is resolved again on the next run.
                        __store.StoreProperty("Unit", v_converted_27);
                    }
                }
            }

            var v_indirect_29 = __store.GetProperty<string>("PresentationSizeInUnitSource", null);
            if (v_indirect_29 != null && v_indirect_29.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                if (!__variables.TryGetValue(v_indirect_29, out var v_variable_30))
                {
                    __store.StoreProperty("PresentationSizeInUnitSource", null);
                }
                else
                {
                    // Same steps for the size, with System.Windows.Size as the target type. A Size
                    // result is stored unchanged.
                    var v_converted_31 = v_variable_30.ValueFromField(typeof(Size), null);
                    if (v_converted_31 != null)
                    {
                        if (!(v_converted_31 is Size))
                        {
                            v_converted_31 = __converter.ChangeType(typeof(Size), v_converted_31);
                        }

                        __store.StoreProperty("PresentationSizeInUnit", v_converted_31);
                    }
                }
            }

            var v_indirect_33 = __store.GetProperty<string>("DefaultLegendTextSource", null);
            if (v_indirect_33 != null && v_indirect_33.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                if (!__variables.TryGetValue(v_indirect_33, out var v_variable_34))
                {
                    __store.StoreProperty("DefaultLegendTextSource", null);
                }
                else
                {
                    // For text, the converter is needed only when the variable yields a non-string
                    // value.
                    var v_converted_35 = v_variable_34.ValueFromField(typeof(string), null);
                    if (v_converted_35 != null)
                    {
                        if (!(v_converted_35 is string))
                        {
                            v_converted_35 = __converter.ChangeType(typeof(string), v_converted_35);
                        }

                        __store.StoreProperty("DefaultLegendText", v_converted_35);
                    }
                }
            }

            var v_indirect_37 = __store.GetProperty<string>("IsFixedSizeSource", null);
            if (v_indirect_37 != null && v_indirect_37.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                if (!__variables.TryGetValue(v_indirect_37, out var v_variable_38))
                {
                    __store.StoreProperty("IsFixedSizeSource", null);
                    // Leaves the method at once. This is the last block, so the effect is the same
                    // as falling through.
                    return;
                }

                var v_converted_39 = v_variable_38.ValueFromField(typeof(bool), null);
                if (v_converted_39 != null)
                {
                    if (!(v_converted_39 is bool))
                    {
                        v_converted_39 = __converter.ChangeType(typeof(bool), v_converted_39);
                    }

                    // Stored under IsFixedSize, the property name that the toolkit gives to
                    // m_isFixedSize.
                    __store.StoreProperty("IsFixedSize", v_converted_39);
                }
            }
        }

        /// <summary>
        /// Applies the properties to another instance of properties.
        /// </summary>
        /// <param name="target"></param>
        /// <param name="recordFactory">The record factory.</param>
        /// <param name="filter">The filter determining involved properties. If null all properties are applied..</param>
        /// <exception cref="ArgumentNullException">target</exception>
        public override void ApplyTo(VariableProperties target, ZallaRen.AnalyticsProperties.IRecordFactory recordFactory, Func<object, string, bool> filter = null)
        {
            // The null check comes before the base call, so a null target never reaches
            // base.ApplyTo.
            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            // The base class copies its own properties first. It accepts any VariableProperties,
            // so a target of another type still receives those.
            base.ApplyTo(target, recordFactory, filter);

            // Targets that are not PieChartProperties stop here, holding only what base.ApplyTo
            // copied.
            if (!(target is PieChartProperties v_target_13))
            {
                return;
            }

            // The same filter rule is used throughout. A null filter copies everything; otherwise
            // the filter is called with this source instance and the property name, and a property
            // is copied only when it returns true. For example, a filter that returns true only
            // for Unit copies Unit and skips every other property of this class, nested ones
            // included.
            if (filter == null || filter(this, "SaveAllProperties"))
            {
                v_target_13.SaveAllProperties = SaveAllProperties;
            }

            if (filter == null || filter(this, "AliasToIdMap"))
            {
                // The dictionary reference returned by AliasToIdMap is assigned to the target as
                // it is.
                v_target_13.AliasToIdMap = AliasToIdMap;
            }

            if (filter == null || filter(this, "IdToAliasMap"))
            {
                v_target_13.IdToAliasMap = IdToAliasMap;
            }

            if (filter == null || filter(this, "Unit"))
            {
                v_target_13.Unit = Unit;
            }

            if (filter == null || filter(this, "PresentationSizeInUnit"))
            {
                v_target_13.PresentationSizeInUnit = PresentationSizeInUnit;
            }

            if (filter == null || filter(this, "DefaultLegendText"))
            {
                v_target_13.DefaultLegendText = DefaultLegendText;
            }

            if (filter == null || filter(this, "IsFixedSize"))
            {
                v_target_13.IsFixedSize = IsFixedSize;
            }

            // Source texts are filtered under their own names, so a filter can copy a value
            // without its variable link, or the link without the value.
            if (filter == null || filter(this, "UnitSource"))
            {
                v_target_13.UnitSource = UnitSource;
            }

            if (filter == null || filter(this, "PresentationSizeInUnitSource"))
            {
                v_target_13.PresentationSizeInUnitSource = PresentationSizeInUnitSource;
            }

            if (filter == null || filter(this, "DefaultLegendTextSource"))
            {
                v_target_13.DefaultLegendTextSource = DefaultLegendTextSource;
            }

            if (filter == null || filter(this, "IsFixedSizeSource"))
            {
                v_target_13.IsFixedSizeSource = IsFixedSizeSource;
            }

            // ActivatedVariableIds has no setter, so both sides must already hold a list. A null
            // on either side throws ArgumentException, because a new list cannot be assigned.
            if (filter == null || filter(this, "ActivatedVariableIds"))
            {
                var v_source_75 = ActivatedVariableIds;
                if (v_source_75 == null)
                {
                    throw new ArgumentException("Nested property 'ActivatedVariableIds' in source must not be null.");
                }

                var v_target_56 = v_target_13.ActivatedVariableIds;
                if (v_target_56 == null)
                {
                    throw new ArgumentException("Nested target property 'ActivatedVariableIds' must not be null because it does not have a setter.");
                }

                // Both lists are passed to ApplyProperties2 together with the same record factory
                // and filter.
                ManuscriptUtilities.ApplyProperties2(v_source_75, v_target_56, recordFactory, filter);
            }

            // The same steps apply to each slice template. The source template must not be null. A
            // missing target template is created through recordFactory.Create from the type, the
            // property name and the source, falling back to new SliceTemplateProperties() when the
            // factory returns null.
            if (filter == null || filter(this, "GraphTemplate1"))
            {
                var v_source_57 = GraphTemplate1;
                if (v_source_57 == null)
                {
                    throw new ArgumentException("Nested property 'GraphTemplate1' in source must not be null.");
                }

                var v_target_58 = v_target_13.GraphTemplate1;
                if (v_target_58 == null)
                {
                    // The cast requires the factory to return a SliceTemplateProperties or null
                    // for this call. Any other type throws InvalidCastException, and null is
                    // covered by the ?? fallback.
                    v_target_58 = (SliceTemplateProperties)recordFactory.Create(typeof(SliceTemplateProperties), "GraphTemplate1", v_source_57) ?? new SliceTemplateProperties();
                    // The new template is assigned before ApplyProperties2 runs, so the target
                    // already holds it even if applying throws part way.
                    v_target_13.GraphTemplate1 = v_target_58;
                }

                ManuscriptUtilities.ApplyProperties2(v_source_57, v_target_58, recordFactory, filter);
            }

            if (filter == null || filter(this, "GraphTemplate2"))
            {
                var v_source_72 = GraphTemplate2;
                if (v_source_72 == null)
                {
                    throw new ArgumentException("Nested property 'GraphTemplate2' in source must not be null.");
                }

                var v_target_74 = v_target_13.GraphTemplate2;
                if (v_target_74 == null)
                {
                    v_target_74 = (SliceTemplateProperties)recordFactory.Create(typeof(SliceTemplateProperties), "GraphTemplate2", v_source_72) ?? new SliceTemplateProperties();
                    v_target_13.GraphTemplate2 = v_target_74;
                }

                ManuscriptUtilities.ApplyProperties2(v_source_72, v_target_74, recordFactory, filter);
            }

            if (filter == null || filter(this, "GraphTemplate3"))
            {
                var v_source_69 = GraphTemplate3;
                if (v_source_69 == null)
                {
                    throw new ArgumentException("Nested property 'GraphTemplate3' in source must not be null.");
                }

                var v_target_71 = v_target_13.GraphTemplate3;
                if (v_target_71 == null)
                {
                    v_target_71 = (SliceTemplateProperties)recordFactory.Create(typeof(SliceTemplateProperties), "GraphTemplate3", v_source_69) ?? new SliceTemplateProperties();
                    v_target_13.GraphTemplate3 = v_target_71;
                }

                ManuscriptUtilities.ApplyProperties2(v_source_69, v_target_71, recordFactory, filter);
            }

            if (filter == null || filter(this, "GraphTemplate4"))
            {
                var v_source_66 = GraphTemplate4;
                if (v_source_66 == null)
                {
                    throw new ArgumentException("Nested property 'GraphTemplate4' in source must not be null.");
                }

                var v_target_68 = v_target_13.GraphTemplate4;
                if (v_target_68 == null)
                {
                    v_target_68 = (SliceTemplateProperties)recordFactory.Create(typeof(SliceTemplateProperties), "GraphTemplate4", v_source_66) ?? new SliceTemplateProperties();
                    v_target_13.GraphTemplate4 = v_target_68;
                }

                ManuscriptUtilities.ApplyProperties2(v_source_66, v_target_68, recordFactory, filter);
            }

            if (filter == null || filter(this, "GraphTemplate5"))
            {
                var v_source_63 = GraphTemplate5;
                if (v_source_63 == null)
                {
                    throw new ArgumentException("Nested property 'GraphTemplate5' in source must not be null.");
                }

                var v_target_65 = v_target_13.GraphTemplate5;
                if (v_target_65 == null)
                {
                    v_target_65 = (SliceTemplateProperties)recordFactory.Create(typeof(SliceTemplateProperties), "GraphTemplate5", v_source_63) ?? new SliceTemplateProperties();
                    v_target_13.GraphTemplate5 = v_target_65;
                }

                ManuscriptUtilities.ApplyProperties2(v_source_63, v_target_65, recordFactory, filter);
            }

            if (filter == null || filter(this, "GraphTemplate6"))
            {
                var v_source_60 = GraphTemplate6;
                if (v_source_60 == null)
                {
                    throw new ArgumentException("Nested property 'GraphTemplate6' in source must not be null.");
                }

                var v_target_62 = v_target_13.GraphTemplate6;
                if (v_target_62 == null)
                {
                    v_target_62 = (SliceTemplateProperties)recordFactory.Create(typeof(SliceTemplateProperties), "GraphTemplate6", v_source_60) ?? new SliceTemplateProperties();
                    v_target_13.GraphTemplate6 = v_target_62;
                }

                ManuscriptUtilities.ApplyProperties2(v_source_60, v_target_62, recordFactory, filter);
            }

            if (filter == null || filter(this, "GraphTemplate7"))
            {
                var v_source_53 = GraphTemplate7;
                if (v_source_53 == null)
                {
                    throw new ArgumentException("Nested property 'GraphTemplate7' in source must not be null.");
                }

                var v_target_55 = v_target_13.GraphTemplate7;
                if (v_target_55 == null)
                {
                    v_target_55 = (SliceTemplateProperties)recordFactory.Create(typeof(SliceTemplateProperties), "GraphTemplate7", v_source_53) ?? new SliceTemplateProperties();
                    v_target_13.GraphTemplate7 = v_target_55;
                }

                ManuscriptUtilities.ApplyProperties2(v_source_53, v_target_55, recordFactory, filter);
            }

            if (filter == null || filter(this, "GraphTemplate8"))
            {
                var v_source_76 = GraphTemplate8;
                if (v_source_76 == null)
                {
                    throw new ArgumentException("Nested property 'GraphTemplate8' in source must not be null.");
                }

                var v_target_77 = v_target_13.GraphTemplate8;
                if (v_target_77 == null)
                {
                    v_target_77 = (SliceTemplateProperties)recordFactory.Create(typeof(SliceTemplateProperties), "GraphTemplate8", v_source_76) ?? new SliceTemplateProperties();
                    v_target_13.GraphTemplate8 = v_target_77;
                }

                ManuscriptUtilities.ApplyProperties2(v_source_76, v_target_77, recordFactory, filter);
            }

            // The shared template follows the same pattern, with PieChartTemplateProperties as
            // both the factory type and the fallback.
            if (filter == null || filter(this, "Template"))
            {
                var v_source_35 = Template;
                if (v_source_35 == null)
                {
                    throw new ArgumentException("Nested property 'Template' in source must not be null.");
                }

                var v_target_36 = v_target_13.Template;
                if (v_target_36 == null)
                {
                    v_target_36 = (PieChartTemplateProperties)recordFactory.Create(typeof(PieChartTemplateProperties), "Template", v_source_35) ?? new PieChartTemplateProperties();
                    v_target_13.Template = v_target_36;
                }

                ManuscriptUtilities.ApplyProperties2(v_source_35, v_target_36, recordFactory, filter);
            }

            // Neither Series list can be replaced, so both must exist. ManuscriptUtilities.ForEach
            // receives them together with the record factory and the filter.
            if (filter == null || filter(this, "Series"))
            {
                var v_sources_10 = Series;
                var v_targets_113 = v_target_13.Series;

                if (v_sources_10 == null)
                {
                    throw new ArgumentException("Channel source list 'Series' must not be null.");
                }

                if (v_targets_113 == null)
                {
                    throw new ArgumentException("Channel target list 'Series' must not be null.");
                }

                ManuscriptUtilities.ForEach(v_sources_10, v_targets_113, recordFactory, filter);
            }
        }

        /// <summary>
        /// Rebuilds this object from a store after the base class has loaded its part. The order
        /// is: value properties, then nested records, then the Series channels, then the Source
        /// texts, and last the IManuscriptPropertiesState notification when this instance
        /// implements it.
        /// </summary>
        protected override void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, ZallaRen.Common.IConverter __converter, ZallaRen.AnalyticsProperties.IRecordFactory __factory)
        {
            base.LoadRecordFromStoreGenerated(__store, __converter, __factory);

            // Each value property is looked up in this order: an entry of exactly the property's
            // type; any other non-null entry, converted; a default from IPropertyDefault when this
            // instance provides one; otherwise a fallback. For example, a stored string for Unit
            // goes through ChangeType<ChartSizeUnit>, while a missing entry with no default gets
            // what CreateType returns.
            if (__store.GetPropertyObject("Unit") is ZallaRen.Common.Enums.ChartSizeUnit v_unwrapped_5)
            {
                Unit = v_unwrapped_5;
            }
            else if (__store.GetPropertyObject("Unit") is var v_value_6 && v_value_6 != null)
            {
                Unit = __converter.ChangeType<ZallaRen.Common.Enums.ChartSizeUnit>(v_value_6);
            }
            else if (this is IPropertyDefault v_provider_7 && v_provider_7.HasDefaultValue("Unit"))
            {
                var v_defaultValue_8 = v_provider_7.GetDefaultValue("Unit");
                // A default that exists but is null leaves Unit unchanged, since neither branch
                // below handles that case.
                if (v_defaultValue_8 is ZallaRen.Common.Enums.ChartSizeUnit v_unwrapped_9)
                {
                    Unit = v_unwrapped_9;
                }
                else if (v_defaultValue_8 != null)
                {
                    Unit = __converter.ChangeType<ZallaRen.Common.Enums.ChartSizeUnit>(v_defaultValue_8);
                }
            }
            else
            {
                Unit = (ZallaRen.Common.Enums.ChartSizeUnit)__converter.CreateType(typeof(ZallaRen.Common.Enums.ChartSizeUnit));
            }

            if (__store.GetPropertyObject("PresentationSizeInUnit") is System.Windows.Size v_unwrapped_10)
            {
                PresentationSizeInUnit = v_unwrapped_10;
            }
            else if (__store.GetPropertyObject("PresentationSizeInUnit") is var v_value_11 && v_value_11 != null)
            {
                PresentationSizeInUnit = __converter.ChangeType<System.Windows.Size>(v_value_11);
            }
            else if (this is IPropertyDefault v_provider_12 && v_provider_12.HasDefaultValue("PresentationSizeInUnit"))
            {
                var v_defaultValue_13 = v_provider_12.GetDefaultValue("PresentationSizeInUnit");
                if (v_defaultValue_13 is System.Windows.Size v_unwrapped_14)
                {
                    PresentationSizeInUnit = v_unwrapped_14;
                }
                else if (v_defaultValue_13 != null)
                {
                    PresentationSizeInUnit = __converter.ChangeType<System.Windows.Size>(v_defaultValue_13);
                }
            }
            else
            {
                PresentationSizeInUnit = (System.Windows.Size)__converter.CreateType(typeof(System.Windows.Size));
            }

            // DefaultLegendText differs from the other value properties in two ways. A null
            // default sets it to null, and with no default at all it falls back to the literal
            // legend text instead of CreateType.
            if (__store.GetPropertyObject("DefaultLegendText") is string v_unwrapped_15)
            {
                DefaultLegendText = v_unwrapped_15;
            }
            else if (__store.GetPropertyObject("DefaultLegendText") is var v_value_16 && v_value_16 != null)
            {
                DefaultLegendText = __converter.ChangeType<string>(v_value_16);
            }
            else if (this is IPropertyDefault v_provider_17 && v_provider_17.HasDefaultValue("DefaultLegendText"))
            {
                var v_defaultValue_18 = v_provider_17.GetDefaultValue("DefaultLegendText");
                if (v_defaultValue_18 is string v_unwrapped_19)
                {
                    DefaultLegendText = v_unwrapped_19;
                }
                else if (v_defaultValue_18 != null)
                {
                    DefaultLegendText = __converter.ChangeType<string>(v_defaultValue_18);
                }
                else
                {
                    DefaultLegendText = null;
                }
            }
            else
            {
                DefaultLegendText = "{s .Label}";
            }

            if (__store.GetPropertyObject("IsFixedSize") is bool v_unwrapped_20)
            {
                IsFixedSize = v_unwrapped_20;
            }
            else if (__store.GetPropertyObject("IsFixedSize") is var v_value_21 && v_value_21 != null)
            {
                IsFixedSize = __converter.ChangeType<bool>(v_value_21);
            }
            else if (this is IPropertyDefault v_provider_22 && v_provider_22.HasDefaultValue("IsFixedSize"))
            {
                var v_defaultValue_23 = v_provider_22.GetDefaultValue("IsFixedSize");
                if (v_defaultValue_23 is bool v_unwrapped_24)
                {
                    IsFixedSize = v_unwrapped_24;
                }
                else if (v_defaultValue_23 != null)
                {
                    IsFixedSize = __converter.ChangeType<bool>(v_defaultValue_23);
                }
            }
            else
            {
                // The result of CreateType is unboxed to bool, so it must return a boxed bool;
                // null or another type makes the cast throw.
                IsFixedSize = (bool)__converter.CreateType(typeof(bool));
            }

            // Nested records are read as ImmutableSearchTree entries. A missing or differently
            // typed entry becomes ImmutableSearchTree.Empty, so the nested object is still loaded,
            // from an empty tree.
            var tree_25 = __store.GetPropertyObject("ActivatedVariableIds") as ImmutableSearchTree<string, object>;
            var v_target_27 = ActivatedVariableIds;
            // ActivatedVariableIds is getter-only and initialised, so it has no create branch and
            // is loaded in place whenever it is present.
            if (v_target_27 != null)
            {
                new ZallaRen.AnalyticsProperties.AnalysisChannelProperties("ActivatedVariableIds", tree_25 ?? ImmutableSearchTree<string, object>.Empty).LoadRecord(v_target_27, __converter, __factory);
            }

            // An existing template is loaded in place. A null template is created through
            // __factory from the name and a wrapper around its tree, loaded, and then assigned; if
            // the factory returns null, the property stays null.
            var tree_29 = __store.GetPropertyObject("GraphTemplate1") as ImmutableSearchTree<string, object>;
            var v_target_31 = GraphTemplate1;
            if (v_target_31 != null)
            {
                new ZallaRen.AnalyticsProperties.AnalysisChannelProperties("GraphTemplate1", tree_29 ?? ImmutableSearchTree<string, object>.Empty).LoadRecord(v_target_31, __converter, __factory);
            }
            else
            {
                // The same wrapper goes to the factory and then loads the new instance, so the
                // factory sees the stored tree the instance is created for.
                var v_create_32 = new ZallaRen.AnalyticsProperties.AnalysisChannelProperties("GraphTemplate1", tree_29 ?? ImmutableSearchTree<string, object>.Empty);
                var v_newValue_33 = (SliceTemplateProperties)__factory.Create(typeof(SliceTemplateProperties), "GraphTemplate1", v_create_32);
                if (v_newValue_33 != null)
                {
                    v_create_32.LoadRecord(v_newValue_33, __converter, __factory);
                    GraphTemplate1 = v_newValue_33;
                }
            }

            var tree_34 = __store.GetPropertyObject("GraphTemplate2") as ImmutableSearchTree<string, object>;
            var v_target_36 = GraphTemplate2;
            if (v_target_36 != null)
            {
                new ZallaRen.AnalyticsProperties.AnalysisChannelProperties("GraphTemplate2", tree_34 ?? ImmutableSearchTree<string, object>.Empty).LoadRecord(v_target_36, __converter, __factory);
            }
            else
            {
                var v_create_37 = new ZallaRen.AnalyticsProperties.AnalysisChannelProperties("GraphTemplate2", tree_34 ?? ImmutableSearchTree<string, object>.Empty);
                var v_newValue_38 = (SliceTemplateProperties)__factory.Create(typeof(SliceTemplateProperties), "GraphTemplate2", v_create_37);
                if (v_newValue_38 != null)
                {
                    v_create_37.LoadRecord(v_newValue_38, __converter, __factory);
                    GraphTemplate2 = v_newValue_38;
                }
            }

            var tree_39 = __store.GetPropertyObject("GraphTemplate3") as ImmutableSearchTree<string, object>;
            var v_target_41 = GraphTemplate3;
            if (v_target_41 != null)
            {
                new ZallaRen.AnalyticsProperties.AnalysisChannelProperties("GraphTemplate3", tree_39 ?? ImmutableSearchTree<string, object>.Empty).LoadRecord(v_target_41, __converter, __factory);
            }
            else
            {
                var v_create_42 = new ZallaRen.AnalyticsProperties.AnalysisChannelProperties("GraphTemplate3", tree_39 ?? ImmutableSearchTree<string, object>.Empty);
                var v_newValue_43 = (SliceTemplateProperties)__factory.Create(typeof(SliceTemplateProperties), "GraphTemplate3", v_create_42);
                if (v_newValue_43 != null)
                {
                    v_create_42.LoadRecord(v_newValue_43, __converter, __factory);
                    GraphTemplate3 = v_newValue_43;
                }
            }

            var tree_44 = __store.GetPropertyObject("GraphTemplate4") as ImmutableSearchTree<string, object>;
            var v_target_46 = GraphTemplate4;
            if (v_target_46 != null)
            {
                new ZallaRen.AnalyticsProperties.AnalysisChannelProperties("GraphTemplate4", tree_44 ?? ImmutableSearchTree<string, object>.Empty).LoadRecord(v_target_46, __converter, __factory);
            }
            else
            {
                var v_create_47 = new ZallaRen.AnalyticsProperties.AnalysisChannelProperties("GraphTemplate4", tree_44 ?? ImmutableSearchTree<string, object>.Empty);
                var v_newValue_48 = (SliceTemplateProperties)__factory.Create(typeof(SliceTemplateProperties), "GraphTemplate4", v_create_47);
                if (v_newValue_48 != null)
                {
                    v_create_47.LoadRecord(v_newValue_48, __converter, __factory);
                    GraphTemplate4 = v_newValue_48;
                }
            }

            var tree_49 = __store.GetPropertyObject("GraphTemplate5") as ImmutableSearchTree<string, object>;
            var v_target_51 = GraphTemplate5;
            if (v_target_51 != null)
            {
                new ZallaRen.AnalyticsProperties.AnalysisChannelProperties("GraphTemplate5", tree_49 ?? ImmutableSearchTree<string, object>.Empty).LoadRecord(v_target_51, __converter, __factory);
            }
            else
            {
                var v_create_52 = new ZallaRen.AnalyticsProperties.AnalysisChannelProperties("GraphTemplate5", tree_49 ?? ImmutableSearchTree<string, object>.Empty);
                var v_newValue_53 = (SliceTemplateProperties)__factory.Create(typeof(SliceTemplateProperties), "GraphTemplate5", v_create_52);
                if (v_newValue_53 != null)
                {
                    v_create_52.LoadRecord(v_newValue_53, __converter, __factory);
                    GraphTemplate5 = v_newValue_53;
                }
            }

            var tree_54 = __store.GetPropertyObject("GraphTemplate6") as ImmutableSearchTree<string, object>;
            var v_target_56 = GraphTemplate6;
            if (v_target_56 != null)
            {
                new ZallaRen.AnalyticsProperties.AnalysisChannelProperties("GraphTemplate6", tree_54 ?? ImmutableSearchTree<string, object>.Empty).LoadRecord(v_target_56, __converter, __factory);
            }
            else
            {
                var v_create_57 = new ZallaRen.AnalyticsProperties.AnalysisChannelProperties("GraphTemplate6", tree_54 ?? ImmutableSearchTree<string, object>.Empty);
                var v_newValue_58 = (SliceTemplateProperties)__factory.Create(typeof(SliceTemplateProperties), "GraphTemplate6", v_create_57);
                if (v_newValue_58 != null)
                {
                    v_create_57.LoadRecord(v_newValue_58, __converter, __factory);
                    GraphTemplate6 = v_newValue_58;
                }
            }

            var tree_59 = __store.GetPropertyObject("GraphTemplate7") as ImmutableSearchTree<string, object>;
            var v_target_61 = GraphTemplate7;
            if (v_target_61 != null)
            {
                new ZallaRen.AnalyticsProperties.AnalysisChannelProperties("GraphTemplate7", tree_59 ?? ImmutableSearchTree<string, object>.Empty).LoadRecord(v_target_61, __converter, __factory);
            }
            else
            {
                var v_create_62 = new ZallaRen.AnalyticsProperties.AnalysisChannelProperties("GraphTemplate7", tree_59 ?? ImmutableSearchTree<string, object>.Empty);
                var v_newValue_63 = (SliceTemplateProperties)__factory.Create(typeof(SliceTemplateProperties), "GraphTemplate7", v_create_62);
                if (v_newValue_63 != null)
                {
                    v_create_62.LoadRecord(v_newValue_63, __converter, __factory);
                    GraphTemplate7 = v_newValue_63;
                }
            }

            var tree_64 = __store.GetPropertyObject("GraphTemplate8") as ImmutableSearchTree<string, object>;
            var v_target_66 = GraphTemplate8;
            if (v_target_66 != null)
            {
                new ZallaRen.AnalyticsProperties.AnalysisChannelProperties("GraphTemplate8", tree_64 ?? ImmutableSearchTree<string, object>.Empty).LoadRecord(v_target_66, __converter, __factory);
            }
            else
            {
                var v_create_67 = new ZallaRen.AnalyticsProperties.AnalysisChannelProperties("GraphTemplate8", tree_64 ?? ImmutableSearchTree<string, object>.Empty);
                var v_newValue_68 = (SliceTemplateProperties)__factory.Create(typeof(SliceTemplateProperties), "GraphTemplate8", v_create_67);
                if (v_newValue_68 != null)
                {
                    v_create_67.LoadRecord(v_newValue_68, __converter, __factory);
                    GraphTemplate8 = v_newValue_68;
                }
            }

            // The shared template uses the same steps with PieChartTemplateProperties.
            var tree_69 = __store.GetPropertyObject("Template") as ImmutableSearchTree<string, object>;
            var v_target_71 = Template;
            if (v_target_71 != null)
            {
                new ZallaRen.AnalyticsProperties.AnalysisChannelProperties("Template", tree_69 ?? ImmutableSearchTree<string, object>.Empty).LoadRecord(v_target_71, __converter, __factory);
            }
            else
            {
                var v_create_72 = new ZallaRen.AnalyticsProperties.AnalysisChannelProperties("Template", tree_69 ?? ImmutableSearchTree<string, object>.Empty);
                var v_newValue_73 = (PieChartTemplateProperties)__factory.Create(typeof(PieChartTemplateProperties), "Template", v_create_72);
                if (v_newValue_73 != null)
                {
                    v_create_72.LoadRecord(v_newValue_73, __converter, __factory);
                    Template = v_newValue_73;
                }
            }

            // Reconciles Series with the store's channels by id: matched items are reloaded,
            // unknown ids create items, and unmatched items may be removed. For example, Series
            // ids A and B against store channels B and C reload B, create C and add it if allowed,
            // and offer A to ShouldDelete.
            var v_required_74 = Series;
            if (v_required_74 != null)
            {
                // Keyed by AnalysisChannelId using the default case-sensitive string comparison.
                // Items with a null id are left out, so they are neither reloaded nor removed.
                // With duplicate ids, only the last item is kept in the map, and the earlier ones
                // stay in Series untouched.
                var v_hash_75 = new Dictionary<string, PieSeriesProperties>();
                foreach (var series in v_required_74)
                {
                    var v_channelId_76 = series.AnalysisChannelId;
                    if (v_channelId_76 != null)
                    {
                        v_hash_75[v_channelId_76] = series;
                    }
                }

                foreach (var channel in __store.Channels)
                {
                    var v_channelId_77 = channel.Id;
                    // A matched item is removed from the map, so only unmatched items remain for
                    // deletion. If the store repeats a channel id, the second occurrence finds no
                    // match and creates a new item.
                    if (v_hash_75.TryGetValue(v_channelId_77, out var v_match_78))
                    {
                        (channel as ManuscriptPropertiesBase).LoadRecord(v_match_78, __converter, __factory);
                        v_hash_75.Remove(v_channelId_77);
                    }
                    else
                    {
                        // The factory receives the channel id and the channel's store. A null
                        // result skips that channel entirely.
                        var v_newItem_79 = (PieSeriesProperties)__factory.Create(typeof(PieSeriesProperties), v_channelId_77, channel as ManuscriptPropertiesBase);
                        if (v_newItem_79 != null)
                        {
                            (channel as ManuscriptPropertiesBase).LoadRecord(v_newItem_79, __converter, __factory);
                            // The id is set after LoadRecord, so this is the id the new item ends
                            // up with.
                            v_newItem_79.AnalysisChannelId = v_channelId_77;
                            // A null ShouldAdd means add. Otherwise the callback decides, and an
                            // item it rejects is loaded but never added to Series.
                            if (__factory.ShouldAdd == null || __factory.ShouldAdd(v_channelId_77, v_newItem_79))
                            {
                                v_required_74.Add(v_newItem_79);
                            }
                        }
                    }
                }

                // These are the items whose id did not appear among the channels. A null
                // ShouldDelete removes them all, otherwise only those it approves. Removing here
                // is allowed because the loop iterates the dictionary, not Series.
                foreach (var remaining in v_hash_75.Values)
                {
                    if (__factory.ShouldDelete == null || __factory.ShouldDelete(remaining))
                    {
                        v_required_74.Remove(remaining);
                    }
                }
            }

            // Source texts have no default or fallback. A missing entry sets null, which clears
            // any earlier variable link on this instance.
            if (__store.GetPropertyObject("UnitSource") is string v_unwrapped_81)
            {
                UnitSource = v_unwrapped_81;
            }
            else if (__store.GetPropertyObject("UnitSource") is var v_value_82 && v_value_82 != null)
            {
                UnitSource = __converter.ChangeType<string>(v_value_82);
            }
            else
            {
                UnitSource = null;
            }

            if (__store.GetPropertyObject("PresentationSizeInUnitSource") is string v_unwrapped_84)
            {
                PresentationSizeInUnitSource = v_unwrapped_84;
            }
            else if (__store.GetPropertyObject("PresentationSizeInUnitSource") is var v_value_85 && v_value_85 != null)
            {
                PresentationSizeInUnitSource = __converter.ChangeType<string>(v_value_85);
            }
            else
            {
                PresentationSizeInUnitSource = null;
            }

            if (__store.GetPropertyObject("DefaultLegendTextSource") is string v_unwrapped_87)
            {
                DefaultLegendTextSource = v_unwrapped_87;
            }
            else if (__store.GetPropertyObject("DefaultLegendTextSource") is var v_value_88 && v_value_88 != null)
            {
                DefaultLegendTextSource = __converter.ChangeType<string>(v_value_88);
            }
            else
            {
                DefaultLegendTextSource = null;
            }

            if (__store.GetPropertyObject("IsFixedSizeSource") is string v_unwrapped_90)
            {
                IsFixedSizeSource = v_unwrapped_90;
            }
            else if (__store.GetPropertyObject("IsFixedSizeSource") is var v_value_91 && v_value_91 != null)
            {
                IsFixedSizeSource = __converter.ChangeType<string>(v_value_91);
            }
            else
            {
                IsFixedSizeSource = null;
            }

            // Called only after every property and the Series list have been set.
            if (this is IManuscriptPropertiesState v_state_20)
            {
                v_state_20.DoneSettingPropertiesFromSet();
            }
        }
    }
}
