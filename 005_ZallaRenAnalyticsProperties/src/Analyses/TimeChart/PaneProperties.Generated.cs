/*
 * Moves the settings of one chart pane between instances, stores and document variables. Most
 * scalar settings have a companion Source string that may name a document variable.
 * ApplyVariablesGenerated writes each named variable's value into the matching property in the
 * store, then recurses into every nested record's store, so a later LoadRecordFromStoreGenerated
 * on that store picks the values up. ApplyTo copies scalars and sources directly and copies nested
 * records through ApplyNested. The loader reads scalars through LoadValue's fallback chain and
 * nested records through LoadNested, then reports that loading is done.
 */
using System;
using System.Collections.Generic;
using ZallaRen.Common;
using ZallaRen.Common.Collections;
using ZallaRen.Common.Extensions;

namespace ZallaRen.AnalyticsProperties.Analyses.TimeChart;

/// <summary>
/// The members that the manuscript generator makes for a [ManuscriptGenerator] class (copying to
/// a target, applying document variables, loading from the store), written by hand for the pane.
/// </summary>
public partial class PaneProperties : IGeneratedApplyProperties<PaneProperties>, IGeneratedApplyProperties, IGeneratedLoadRecord
{
    /// <summary>
    /// The variable hook is registered once, the first time PaneProperties is used.
    /// </summary>
    static PaneProperties()
    {
        ManuscriptUtilities.RegisterApplyVariables<PaneProperties>(ApplyVariablesGenerated);
    }

    void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, Func<object, string, bool> filter)
        => ApplyTo((PaneProperties)target, recordFactory, filter);

    /// <summary>
    /// Each property is copied only when the filter is null or returns true for this source and the
    /// name. A value and its Source are separate names, so a filter can copy PaneHeight without
    /// PaneHeightSource; the target then keeps its old Source.
    /// </summary>
    public virtual void ApplyTo(PaneProperties target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
    {
        if (target == null)
            throw new ArgumentNullException(nameof(target));

        bool Copy(string name) => filter == null || filter(this, name);

        if (Copy(nameof(PaneIndex))) target.PaneIndex = PaneIndex;
        if (Copy(nameof(PaneHeight))) target.PaneHeight = PaneHeight;
        if (Copy(nameof(ChartInkData))) target.ChartInkData = ChartInkData;
        if (Copy(nameof(ShowLegendLabels))) target.ShowLegendLabels = ShowLegendLabels;
        if (Copy(nameof(DefaultObservationLabelText))) target.DefaultObservationLabelText = DefaultObservationLabelText;
        if (Copy(nameof(DefaultAxisValueLabelText))) target.DefaultAxisValueLabelText = DefaultAxisValueLabelText;
        if (Copy(nameof(DefaultAxisValueLabelsIsEnabled))) target.DefaultAxisValueLabelsIsEnabled = DefaultAxisValueLabelsIsEnabled;
        if (Copy(nameof(DefaultAxisAnnotationLabelsIsEnabled))) target.DefaultAxisAnnotationLabelsIsEnabled = DefaultAxisAnnotationLabelsIsEnabled;
        if (Copy(nameof(PaneIndexSource))) target.PaneIndexSource = PaneIndexSource;
        if (Copy(nameof(PaneHeightSource))) target.PaneHeightSource = PaneHeightSource;
        if (Copy(nameof(ChartInkDataSource))) target.ChartInkDataSource = ChartInkDataSource;
        if (Copy(nameof(ShowLegendLabelsSource))) target.ShowLegendLabelsSource = ShowLegendLabelsSource;
        if (Copy(nameof(DefaultObservationLabelTextSource))) target.DefaultObservationLabelTextSource = DefaultObservationLabelTextSource;
        if (Copy(nameof(DefaultAxisValueLabelTextSource))) target.DefaultAxisValueLabelTextSource = DefaultAxisValueLabelTextSource;
        if (Copy(nameof(DefaultAxisValueLabelsIsEnabledSource))) target.DefaultAxisValueLabelsIsEnabledSource = DefaultAxisValueLabelsIsEnabledSource;
        if (Copy(nameof(DefaultAxisAnnotationLabelsIsEnabledSource))) target.DefaultAxisAnnotationLabelsIsEnabledSource = DefaultAxisAnnotationLabelsIsEnabledSource;

        // The result of ApplyNested is assigned back because it may be a newly made instance.
        // Every nested source that passes the filter must be non-null, or ApplyNested throws. A
        // name rejected by the filter skips that check.
        if (Copy(nameof(Subtitle))) target.Subtitle = ApplyNested(nameof(Subtitle), Subtitle, target.Subtitle, recordFactory, filter);
        if (Copy(nameof(MainScale))) target.MainScale = ApplyNested(nameof(MainScale), MainScale, target.MainScale, recordFactory, filter);
        if (Copy(nameof(AlternateScale))) target.AlternateScale = ApplyNested(nameof(AlternateScale), AlternateScale, target.AlternateScale, recordFactory, filter);
        if (Copy(nameof(GraphArea))) target.GraphArea = ApplyNested(nameof(GraphArea), GraphArea, target.GraphArea, recordFactory, filter);
        // The two collections are copied into the target's current instances, and those target
        // properties are not reassigned.
        if (Copy(nameof(OrnamentCollection))) ManuscriptUtilities.ApplyProperties2(typeof(OrnamentCollectionProperties), OrnamentCollection, target.OrnamentCollection, recordFactory, filter);
        if (Copy(nameof(AxisAnnotationCollection))) ManuscriptUtilities.ApplyProperties2(typeof(AxisAnnotationCollectionProperties), AxisAnnotationCollection, target.AxisAnnotationCollection, recordFactory, filter);
        if (Copy(nameof(RangePaint))) target.RangePaint = ApplyNested(nameof(RangePaint), RangePaint, target.RangePaint, recordFactory, filter);
        if (Copy(nameof(VerticalGridLines))) target.VerticalGridLines = ApplyNested(nameof(VerticalGridLines), VerticalGridLines, target.VerticalGridLines, recordFactory, filter);
        if (Copy(nameof(VerticalValueGridLines))) target.VerticalValueGridLines = ApplyNested(nameof(VerticalValueGridLines), VerticalValueGridLines, target.VerticalValueGridLines, recordFactory, filter);
        if (Copy(nameof(Legend))) target.Legend = ApplyNested(nameof(Legend), Legend, target.Legend, recordFactory, filter);
        if (Copy(nameof(Copyright))) target.Copyright = ApplyNested(nameof(Copyright), Copyright, target.Copyright, recordFactory, filter);
    }

    /// <summary>
    /// Copies a nested record into the target's, which the factory (or the type's constructor)
    /// makes when the target has none.
    /// </summary>
    private static T ApplyNested<T>(string name, T source, T target, IRecordFactory recordFactory, Func<object, string, bool> filter)
        where T : class, new()
    {
        // A null source nested record is treated as an error rather than skipped, and the thrown
        // ArgumentException carries the property name.
        if (source == null)
            throw new ArgumentException($"Nested property '{name}' in source must not be null.");
        // The target's own instance is kept when it has one. Otherwise the factory is asked with
        // the type, name and source, and if it returns null the new() constraint's parameterless
        // constructor makes one, so the returned record is never null.
        target ??= (T)recordFactory.Create(typeof(T), name, source) ?? new T();
        ManuscriptUtilities.ApplyProperties2(typeof(T), source, target, recordFactory, filter);
        return target;
    }

    /// <summary>
    /// This operates only on the store. The eight scalar pairs come first, each with the type the
    /// variable value must have. Then every nested record that has a store entry gets the variables
    /// applied as its properties type and is written back under its name; names without an entry
    /// are skipped.
    /// </summary>
    private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
    {
        ApplyVariable(__store, __variables, __converter, nameof(PaneIndexSource), nameof(PaneIndex), typeof(int));
        ApplyVariable(__store, __variables, __converter, nameof(PaneHeightSource), nameof(PaneHeight), typeof(double));
        ApplyVariable(__store, __variables, __converter, nameof(ChartInkDataSource), nameof(ChartInkData), typeof(string));
        ApplyVariable(__store, __variables, __converter, nameof(ShowLegendLabelsSource), nameof(ShowLegendLabels), typeof(bool));
        ApplyVariable(__store, __variables, __converter, nameof(DefaultObservationLabelTextSource), nameof(DefaultObservationLabelText), typeof(string));
        ApplyVariable(__store, __variables, __converter, nameof(DefaultAxisValueLabelTextSource), nameof(DefaultAxisValueLabelText), typeof(string));
        ApplyVariable(__store, __variables, __converter, nameof(DefaultAxisValueLabelsIsEnabledSource), nameof(DefaultAxisValueLabelsIsEnabled), typeof(bool));
        ApplyVariable(__store, __variables, __converter, nameof(DefaultAxisAnnotationLabelsIsEnabledSource), nameof(DefaultAxisAnnotationLabelsIsEnabled), typeof(bool));

        foreach (var (name, type) in new[]
        {
            (nameof(Subtitle), typeof(SubtitleProperties)), (nameof(MainScale), typeof(ValueAxisProperties)),
            (nameof(AlternateScale), typeof(ValueAxisProperties)), (nameof(GraphArea), typeof(GraphAreaProperties)),
            (nameof(OrnamentCollection), typeof(OrnamentCollectionProperties)), (nameof(AxisAnnotationCollection), typeof(AxisAnnotationCollectionProperties)),
            (nameof(RangePaint), typeof(RangePaintCollectionProperties)), (nameof(VerticalGridLines), typeof(GridLinesProperties)),
            (nameof(VerticalValueGridLines), typeof(GridLinesProperties)), (nameof(Legend), typeof(LegendProperties)),
            (nameof(Copyright), typeof(CopyrightProperties)),
        })
        {
            if (__store.TryGetNestedProperty(name, out var nested))
            {
                nested.ApplyVariables(type, __variables, __converter);
                __store.StoreProperty(name, nested.ManuscriptPropertyStore);
            }
        }
    }

    /// <summary>
    /// A source naming a document variable puts the variable's value into the target property;
    /// a source naming a variable that no longer exists is cleared.
    /// </summary>
    private static void ApplyVariable(ManuscriptPropertiesBase store, IReadOnlyDictionary<string, DocumentVariable> variables, IConverter converter, string source, string target, Type type)
    {
        var name = store.GetProperty<string>(source);
        // Only a Source value starting with the literal prefix Variable\ counts as a variable
        // reference; null or any other text leaves both properties untouched. The dictionary
        // lookup uses the whole string, prefix included, as the key.
        if (name == null || !name.StartsWith("Variable\\", StringComparison.Ordinal))
            return;
        if (!variables.TryGetValue(name, out var variable))
        {
            // A reference to a variable that is not in the dictionary is dropped by storing null
            // into the Source, while the target property keeps its last stored value.
            store.StoreProperty(source, null);
            return;
        }
        // A null value from the variable changes nothing. A value already of the target type is
        // stored as is, and anything else goes through the converter first. For example, for
        // PaneHeight (double), a variable yielding an int is passed to
        // converter.ChangeType(typeof(double), value), and the result is stored.
        var value = variable.ValueFromField(type, null);
        if (value != null)
            store.StoreProperty(target, type.IsInstanceOfType(value) ? value : converter.ChangeType(type, value));
    }

    void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
        => LoadRecordFromStoreGenerated(__store, __converter, __factory);

    /// <summary>
    /// Scalars load first, then nested records. DoneSettingPropertiesFromSet is called only after
    /// everything is set, and only when the class implements IManuscriptPropertiesState. The Source
    /// strings fall back to null, which ApplyVariable treats as no variable reference.
    /// </summary>
    protected virtual void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
    {
        PaneIndex = LoadValue(__store, __converter, nameof(PaneIndex), int.MaxValue);
        PaneHeight = LoadValue(__store, __converter, nameof(PaneHeight), 1.0d);
        ChartInkData = LoadValue(__store, __converter, nameof(ChartInkData), "");
        ShowLegendLabels = LoadValue(__store, __converter, nameof(ShowLegendLabels), false);
        DefaultObservationLabelText = LoadValue(__store, __converter, nameof(DefaultObservationLabelText), TheDefaultObservationValueLabelText);
        DefaultAxisValueLabelText = LoadValue(__store, __converter, nameof(DefaultAxisValueLabelText), TheDefaultAxisValueLabelText);
        DefaultAxisValueLabelsIsEnabled = LoadValue(__store, __converter, nameof(DefaultAxisValueLabelsIsEnabled), false);
        DefaultAxisAnnotationLabelsIsEnabled = LoadValue(__store, __converter, nameof(DefaultAxisAnnotationLabelsIsEnabled), false);
        PaneIndexSource = LoadValue<string?>(__store, __converter, nameof(PaneIndexSource), null);
        PaneHeightSource = LoadValue<string?>(__store, __converter, nameof(PaneHeightSource), null);
        ChartInkDataSource = LoadValue<string?>(__store, __converter, nameof(ChartInkDataSource), null);
        ShowLegendLabelsSource = LoadValue<string?>(__store, __converter, nameof(ShowLegendLabelsSource), null);
        DefaultObservationLabelTextSource = LoadValue<string?>(__store, __converter, nameof(DefaultObservationLabelTextSource), null);
        DefaultAxisValueLabelTextSource = LoadValue<string?>(__store, __converter, nameof(DefaultAxisValueLabelTextSource), null);
        DefaultAxisValueLabelsIsEnabledSource = LoadValue<string?>(__store, __converter, nameof(DefaultAxisValueLabelsIsEnabledSource), null);
        DefaultAxisAnnotationLabelsIsEnabledSource = LoadValue<string?>(__store, __converter, nameof(DefaultAxisAnnotationLabelsIsEnabledSource), null);

        Subtitle = LoadNested(__store, __converter, __factory, nameof(Subtitle), Subtitle);
        MainScale = LoadNested(__store, __converter, __factory, nameof(MainScale), MainScale);
        AlternateScale = LoadNested(__store, __converter, __factory, nameof(AlternateScale), AlternateScale);
        GraphArea = LoadNested(__store, __converter, __factory, nameof(GraphArea), GraphArea);
        // These two collections are loaded into their current instances, and LoadNested's return
        // value is not assigned back to them.
        LoadNested(__store, __converter, __factory, nameof(OrnamentCollection), OrnamentCollection);
        LoadNested(__store, __converter, __factory, nameof(AxisAnnotationCollection), AxisAnnotationCollection);
        RangePaint = LoadNested(__store, __converter, __factory, nameof(RangePaint), RangePaint);
        VerticalGridLines = LoadNested(__store, __converter, __factory, nameof(VerticalGridLines), VerticalGridLines);
        VerticalValueGridLines = LoadNested(__store, __converter, __factory, nameof(VerticalValueGridLines), VerticalValueGridLines);
        Legend = LoadNested(__store, __converter, __factory, nameof(Legend), Legend);
        Copyright = LoadNested(__store, __converter, __factory, nameof(Copyright), Copyright);

        (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
    }

    /// <summary>
    /// The stored value, else a default that the record reports (<see cref="IPropertyDefault"/>),
    /// else the attribute's default.
    /// </summary>
    private T LoadValue<T>(ManuscriptPropertiesBase store, IConverter converter, string name, T attributeDefault)
    {
        // A stored null counts as missing and falls through to the record's own default, then to
        // attributeDefault. GetDefaultValue is called only for names for which HasDefaultValue
        // returns true.
        var value = store.GetPropertyObject(name);
        if (value == null && this is IPropertyDefault propertyDefault && propertyDefault.HasDefaultValue(name))
            value = propertyDefault.GetDefaultValue(name);
        // A null from GetDefaultValue also ends at attributeDefault.
        if (value == null)
            return attributeDefault;
        // A value already of type T is returned without conversion. For example, a store holding a
        // long for PaneIndex is not an int, so converter.ChangeType<int> is asked to turn it into
        // one.
        return value is T typed ? typed : converter.ChangeType<T>(value);
    }

    /// <summary>
    /// Loads a nested record in place; one that is missing is made by the factory (and stays
    /// missing when the factory makes none).
    /// </summary>
    private static T LoadNested<T>(ManuscriptPropertiesBase store, IConverter converter, IRecordFactory factory, string name, T existing)
        where T : class
    {
        // A missing entry, or one that is not an ImmutableSearchTree, is read as the empty tree,
        // so the nested record loads with no stored values.
        var tree = store.GetPropertyObject(name) as ImmutableSearchTree<string, object>;
        var nested = new AnalysisChannelProperties(name, tree ?? ImmutableSearchTree<string, object>.Empty);
        // An existing record is loaded in place and returned. Only when there is none does the
        // factory make one, receiving the nested wrapper. If the factory returns null, nothing is
        // loaded and null is returned.
        var record = existing ?? (T)factory.Create(typeof(T), name, nested);
        if (record != null)
            ((ManuscriptPropertiesBase)nested).LoadRecord((object)record, converter, factory);
        return record;
    }
}
