/*
 * Resolves document variables into the stored settings of a time chart, writing every result into
 * the property store that is passed in. The single static method works in a fixed order. It runs
 * the rules for the VariableProperties base type first. It then resolves each channel as a graph
 * group and stores it back. Next it resolves each listed nested settings object that the store
 * already holds, using that object's own properties type, and writes it back under its key. Last,
 * each scalar setting whose companion "Source" entry holds a "Variable\" path receives that
 * variable's value, converted to the setting's type. A path whose variable is missing is cleared
 * instead. The store is the only state touched, so each step sees what earlier steps wrote.
 */
namespace ZallaRen.AnalyticsProperties.Analyses.TimeChart
{
    public partial class TimeChartProperties : ZallaRen.AnalyticsProperties.Analyses.VariableProperties, IPaneProperties, System.ComponentModel.INotifyPropertyChanged, ZallaRen.AnalyticsProperties.Analyses.IChartPresentationSize, ZallaRen.AnalyticsProperties.Analyses.IChartPresentation
    {
        /// <summary>
        /// The method takes the chart's property store, the document's variables keyed by their
        /// full path, and the converter used whenever a variable yields a value of another type. It
        /// returns nothing: every result is a StoreProperty, StoreRecord or StoreChannelProperties
        /// call on the store or on an object obtained from it. Being static, it reads no field of a
        /// TimeChartProperties instance, so the same store must carry both the "Source" paths and
        /// the values they feed. Nothing here checks the three arguments for null.
        /// </summary>
        private static void ApplyVariablesGenerated(ZallaRen.AnalyticsProperties.ManuscriptPropertiesBase __store, System.Collections.Generic.IReadOnlyDictionary<string, ZallaRen.AnalyticsProperties.Analyses.DocumentVariable> __variables, ZallaRen.Common.IConverter __converter)
        {
            // Runs the base-type step with VariableProperties as the type argument and this same
            // store. This call returns before any channel, nested object or time-chart scalar
            // below is looked at, so anything it writes into the store is already in place for the
            // later steps.
            ZallaRen.AnalyticsProperties.ManuscriptUtilities.ApplyVariables(typeof(ZallaRen.AnalyticsProperties.Analyses.VariableProperties), __store, __variables, __converter);
            // Each channel in the store is resolved on its own. An empty channel list skips the
            // loop and goes straight to the nested settings.
            foreach (ZallaRen.AnalyticsProperties.AnalysisChannelProperties __collectionElement in __store.Channels)
            {
                // Every channel is handed the TimeChartGraphGroupProperties type rather than a
                // channel type, together with the same variables and converter the chart uses.
                // Channels of a time chart are therefore resolved against the graph-group type.
                __collectionElement.ApplyVariables(typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.TimeChartGraphGroupProperties), __variables, __converter);
                // The resolved channel is handed back to the chart store right after it is
                // resolved, before the next channel is taken. Channels are therefore stored back
                // in the order the Channels sequence yields them.
                __store.StoreChannelProperties(__collectionElement);
            }
            // Each block from here to the scalar settings follows one pattern for a nested
            // settings object kept under a string key. The block looks the object up, resolves its
            // variables with the properties type it belongs to, then writes its store back under
            // the same key. The key appears twice in every block, in TryGetNestedProperty and in
            // StoreProperty. Renaming one without the other would write the resolved settings
            // under a new key and leave the old entry as it was.
            ZallaRen.AnalyticsProperties.ManuscriptPropertiesBase __ActivatedVariableIds;
            // TryGetNestedProperty only reads. When the chart has no ActivatedVariableIds entry,
            // the block is skipped and nothing is created. The Background step further down is
            // different: it uses GetOrCreateNestedProperty and can add an entry.
            if (__store.TryGetNestedProperty("ActivatedVariableIds", out __ActivatedVariableIds))
            {
                // This is the only nested key resolved with a generic type,
                // NestedItems<ActivatableVariable>. Every other nested key below names a class
                // from the TimeChart namespace.
                __ActivatedVariableIds.ApplyVariables(typeof(ZallaRen.AnalyticsProperties.NestedItems<ZallaRen.AnalyticsProperties.Variables.ActivatableVariable>), __variables, __converter);
                // The nested object's store is written back under its key, so the chart store
                // holds the tree as it stands after resolution rather than the one read before.
                // The cast gives ManuscriptPropertyStore the ImmutableSearchTree<string, object>
                // form that StoreProperty receives for every nested entry in this method.
                __store.StoreProperty("ActivatedVariableIds", ((ZallaRen.Common.Collections.ImmutableSearchTree<string, object>)(__ActivatedVariableIds.ManuscriptPropertyStore)));
            }
            ZallaRen.AnalyticsProperties.ManuscriptPropertiesBase __HorizontalScale;
            // The horizontal scale is the only nested entry resolved as TimeAxisProperties. The
            // three scales that follow all use ValueAxisProperties instead.
            if (__store.TryGetNestedProperty("HorizontalScale", out __HorizontalScale))
            {
                __HorizontalScale.ApplyVariables(typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.TimeAxisProperties), __variables, __converter);
                __store.StoreProperty("HorizontalScale", ((ZallaRen.Common.Collections.ImmutableSearchTree<string, object>)(__HorizontalScale.ManuscriptPropertyStore)));
            }
            ZallaRen.AnalyticsProperties.ManuscriptPropertiesBase __HorizontalValueScale;
            // HorizontalValueScale, MainScale and AlternateScale share ValueAxisProperties as
            // their type. Each one is still looked up, resolved and written back under its own key
            // in a block of its own, and any of the three may be absent without affecting the
            // others.
            if (__store.TryGetNestedProperty("HorizontalValueScale", out __HorizontalValueScale))
            {
                __HorizontalValueScale.ApplyVariables(typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.ValueAxisProperties), __variables, __converter);
                __store.StoreProperty("HorizontalValueScale", ((ZallaRen.Common.Collections.ImmutableSearchTree<string, object>)(__HorizontalValueScale.ManuscriptPropertyStore)));
            }
            ZallaRen.AnalyticsProperties.ManuscriptPropertiesBase __MainScale;
            // MainScale resolves with the same value-axis type as the scale above. It is skipped
            // on its own when the store has no "MainScale" entry.
            if (__store.TryGetNestedProperty("MainScale", out __MainScale))
            {
                __MainScale.ApplyVariables(typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.ValueAxisProperties), __variables, __converter);
                __store.StoreProperty("MainScale", ((ZallaRen.Common.Collections.ImmutableSearchTree<string, object>)(__MainScale.ManuscriptPropertyStore)));
            }
            ZallaRen.AnalyticsProperties.ManuscriptPropertiesBase __AlternateScale;
            // AlternateScale is the last of the three value-axis entries. Like the others, its
            // resolved store replaces only the "AlternateScale" entry.
            if (__store.TryGetNestedProperty("AlternateScale", out __AlternateScale))
            {
                __AlternateScale.ApplyVariables(typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.ValueAxisProperties), __variables, __converter);
                __store.StoreProperty("AlternateScale", ((ZallaRen.Common.Collections.ImmutableSearchTree<string, object>)(__AlternateScale.ManuscriptPropertyStore)));
            }
            ZallaRen.AnalyticsProperties.ManuscriptPropertiesBase __MainTitle;
            if (__store.TryGetNestedProperty("MainTitle", out __MainTitle))
            {
                __MainTitle.ApplyVariables(typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.MainTitleProperties), __variables, __converter);
                __store.StoreProperty("MainTitle", ((ZallaRen.Common.Collections.ImmutableSearchTree<string, object>)(__MainTitle.ManuscriptPropertyStore)));
            }
            ZallaRen.AnalyticsProperties.ManuscriptPropertiesBase __Subtitle;
            // The subtitle has its own key and class, separate from MainTitle. Binding a variable
            // in one title therefore has no path into the other through these two blocks.
            if (__store.TryGetNestedProperty("Subtitle", out __Subtitle))
            {
                __Subtitle.ApplyVariables(typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.SubtitleProperties), __variables, __converter);
                __store.StoreProperty("Subtitle", ((ZallaRen.Common.Collections.ImmutableSearchTree<string, object>)(__Subtitle.ManuscriptPropertyStore)));
            }
            ZallaRen.AnalyticsProperties.ManuscriptPropertiesBase __Legend;
            // The legend entry is resolved as LegendProperties. When the chart has no legend
            // entry, no empty one is made here.
            if (__store.TryGetNestedProperty("Legend", out __Legend))
            {
                __Legend.ApplyVariables(typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.LegendProperties), __variables, __converter);
                __store.StoreProperty("Legend", ((ZallaRen.Common.Collections.ImmutableSearchTree<string, object>)(__Legend.ManuscriptPropertyStore)));
            }
            ZallaRen.AnalyticsProperties.ManuscriptPropertiesBase __GraphArea;
            // GraphArea is resolved as GraphAreaProperties. This happens before the default graph
            // and group margins further down are read, and those are separate scalar entries of
            // the chart store.
            if (__store.TryGetNestedProperty("GraphArea", out __GraphArea))
            {
                __GraphArea.ApplyVariables(typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.GraphAreaProperties), __variables, __converter);
                __store.StoreProperty("GraphArea", ((ZallaRen.Common.Collections.ImmutableSearchTree<string, object>)(__GraphArea.ManuscriptPropertyStore)));
            }
            ZallaRen.AnalyticsProperties.ManuscriptPropertiesBase __Copyright;
            if (__store.TryGetNestedProperty("Copyright", out __Copyright))
            {
                __Copyright.ApplyVariables(typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.CopyrightProperties), __variables, __converter);
                __store.StoreProperty("Copyright", ((ZallaRen.Common.Collections.ImmutableSearchTree<string, object>)(__Copyright.ManuscriptPropertyStore)));
            }
            ZallaRen.AnalyticsProperties.ManuscriptPropertiesBase __ToolTipStyle;
            if (__store.TryGetNestedProperty("ToolTipStyle", out __ToolTipStyle))
            {
                __ToolTipStyle.ApplyVariables(typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.ToolTipStyleProperties), __variables, __converter);
                __store.StoreProperty("ToolTipStyle", ((ZallaRen.Common.Collections.ImmutableSearchTree<string, object>)(__ToolTipStyle.ManuscriptPropertyStore)));
            }
            ZallaRen.AnalyticsProperties.ManuscriptPropertiesBase __TemplateTextBoxOrnamentProperties;
            // The four template ornament keys, for text boxes, lines, arrows and circles, all
            // resolve with one class, TemplateOrnamentProperties. Only the key tells the four
            // apart in the store, and each is resolved separately.
            if (__store.TryGetNestedProperty("TemplateTextBoxOrnamentProperties", out __TemplateTextBoxOrnamentProperties))
            {
                __TemplateTextBoxOrnamentProperties.ApplyVariables(typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.TemplateOrnamentProperties), __variables, __converter);
                __store.StoreProperty("TemplateTextBoxOrnamentProperties", ((ZallaRen.Common.Collections.ImmutableSearchTree<string, object>)(__TemplateTextBoxOrnamentProperties.ManuscriptPropertyStore)));
            }
            ZallaRen.AnalyticsProperties.ManuscriptPropertiesBase __TemplateLineOrnamentProperties;
            if (__store.TryGetNestedProperty("TemplateLineOrnamentProperties", out __TemplateLineOrnamentProperties))
            {
                __TemplateLineOrnamentProperties.ApplyVariables(typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.TemplateOrnamentProperties), __variables, __converter);
                __store.StoreProperty("TemplateLineOrnamentProperties", ((ZallaRen.Common.Collections.ImmutableSearchTree<string, object>)(__TemplateLineOrnamentProperties.ManuscriptPropertyStore)));
            }
            ZallaRen.AnalyticsProperties.ManuscriptPropertiesBase __TemplateArrowOrnamentProperties;
            if (__store.TryGetNestedProperty("TemplateArrowOrnamentProperties", out __TemplateArrowOrnamentProperties))
            {
                __TemplateArrowOrnamentProperties.ApplyVariables(typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.TemplateOrnamentProperties), __variables, __converter);
                __store.StoreProperty("TemplateArrowOrnamentProperties", ((ZallaRen.Common.Collections.ImmutableSearchTree<string, object>)(__TemplateArrowOrnamentProperties.ManuscriptPropertyStore)));
            }
            ZallaRen.AnalyticsProperties.ManuscriptPropertiesBase __TemplateCircleOrnamentProperties;
            if (__store.TryGetNestedProperty("TemplateCircleOrnamentProperties", out __TemplateCircleOrnamentProperties))
            {
                __TemplateCircleOrnamentProperties.ApplyVariables(typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.TemplateOrnamentProperties), __variables, __converter);
                __store.StoreProperty("TemplateCircleOrnamentProperties", ((ZallaRen.Common.Collections.ImmutableSearchTree<string, object>)(__TemplateCircleOrnamentProperties.ManuscriptPropertyStore)));
            }
            ZallaRen.AnalyticsProperties.ManuscriptPropertiesBase __TemplateLineAxisAnnotationProperties;
            // Here the key and the class name differ: the entry called
            // TemplateLineAxisAnnotationProperties is resolved as
            // TemplateAxisAnnotationProperties. When editing, do not assume the two names match.
            if (__store.TryGetNestedProperty("TemplateLineAxisAnnotationProperties", out __TemplateLineAxisAnnotationProperties))
            {
                __TemplateLineAxisAnnotationProperties.ApplyVariables(typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.TemplateAxisAnnotationProperties), __variables, __converter);
                __store.StoreProperty("TemplateLineAxisAnnotationProperties", ((ZallaRen.Common.Collections.ImmutableSearchTree<string, object>)(__TemplateLineAxisAnnotationProperties.ManuscriptPropertyStore)));
            }
            ZallaRen.AnalyticsProperties.ManuscriptPropertiesBase __TemplateAxisAnnotationValueLabelProperties;
            // The value-label template of axis annotations uses a class of the same name as its
            // key, unlike the line annotation template above.
            if (__store.TryGetNestedProperty("TemplateAxisAnnotationValueLabelProperties", out __TemplateAxisAnnotationValueLabelProperties))
            {
                __TemplateAxisAnnotationValueLabelProperties.ApplyVariables(typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.TemplateAxisAnnotationValueLabelProperties), __variables, __converter);
                __store.StoreProperty("TemplateAxisAnnotationValueLabelProperties", ((ZallaRen.Common.Collections.ImmutableSearchTree<string, object>)(__TemplateAxisAnnotationValueLabelProperties.ManuscriptPropertyStore)));
            }
            ZallaRen.AnalyticsProperties.ManuscriptPropertiesBase __TemplateObservationLabelProperties;
            // The observation label template is resolved with its own class. It is distinct from
            // the DefaultObservationLabelText scalar that is bound further down.
            if (__store.TryGetNestedProperty("TemplateObservationLabelProperties", out __TemplateObservationLabelProperties))
            {
                __TemplateObservationLabelProperties.ApplyVariables(typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.TemplateObservationLabelProperties), __variables, __converter);
                __store.StoreProperty("TemplateObservationLabelProperties", ((ZallaRen.Common.Collections.ImmutableSearchTree<string, object>)(__TemplateObservationLabelProperties.ManuscriptPropertyStore)));
            }
            ZallaRen.AnalyticsProperties.ManuscriptPropertiesBase __TemplateRangePaintProperties;
            // TemplateRangePaintProperties is a separate entry from the RangePaint collection
            // resolved later. Each has its own key and class, and neither block reads the other.
            if (__store.TryGetNestedProperty("TemplateRangePaintProperties", out __TemplateRangePaintProperties))
            {
                __TemplateRangePaintProperties.ApplyVariables(typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.TemplateRangePaintProperties), __variables, __converter);
                __store.StoreProperty("TemplateRangePaintProperties", ((ZallaRen.Common.Collections.ImmutableSearchTree<string, object>)(__TemplateRangePaintProperties.ManuscriptPropertyStore)));
            }
            ZallaRen.AnalyticsProperties.ManuscriptPropertiesBase __TemplateGraphProperties1;
            // Eight graph template keys, TemplateGraphProperties1 through
            // TemplateGraphProperties8, follow with the same class. Each is optional and is
            // resolved only if present, so a chart holding three of them resolves just those
            // three. A ninth numbered key would be ignored unless a block of its own were added.
            if (__store.TryGetNestedProperty("TemplateGraphProperties1", out __TemplateGraphProperties1))
            {
                __TemplateGraphProperties1.ApplyVariables(typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.TemplateGraphProperties), __variables, __converter);
                __store.StoreProperty("TemplateGraphProperties1", ((ZallaRen.Common.Collections.ImmutableSearchTree<string, object>)(__TemplateGraphProperties1.ManuscriptPropertyStore)));
            }
            ZallaRen.AnalyticsProperties.ManuscriptPropertiesBase __TemplateGraphProperties2;
            // The second graph template repeats the first one's steps with its own key. Results
            // never move between numbered templates, since every block writes back only to the key
            // it read.
            if (__store.TryGetNestedProperty("TemplateGraphProperties2", out __TemplateGraphProperties2))
            {
                __TemplateGraphProperties2.ApplyVariables(typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.TemplateGraphProperties), __variables, __converter);
                __store.StoreProperty("TemplateGraphProperties2", ((ZallaRen.Common.Collections.ImmutableSearchTree<string, object>)(__TemplateGraphProperties2.ManuscriptPropertyStore)));
            }
            ZallaRen.AnalyticsProperties.ManuscriptPropertiesBase __TemplateGraphProperties3;
            if (__store.TryGetNestedProperty("TemplateGraphProperties3", out __TemplateGraphProperties3))
            {
                __TemplateGraphProperties3.ApplyVariables(typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.TemplateGraphProperties), __variables, __converter);
                __store.StoreProperty("TemplateGraphProperties3", ((ZallaRen.Common.Collections.ImmutableSearchTree<string, object>)(__TemplateGraphProperties3.ManuscriptPropertyStore)));
            }
            ZallaRen.AnalyticsProperties.ManuscriptPropertiesBase __TemplateGraphProperties4;
            // Templates four to eight continue the numbered series. Each block is self-contained,
            // so the order among them has no effect on what is stored.
            if (__store.TryGetNestedProperty("TemplateGraphProperties4", out __TemplateGraphProperties4))
            {
                __TemplateGraphProperties4.ApplyVariables(typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.TemplateGraphProperties), __variables, __converter);
                __store.StoreProperty("TemplateGraphProperties4", ((ZallaRen.Common.Collections.ImmutableSearchTree<string, object>)(__TemplateGraphProperties4.ManuscriptPropertyStore)));
            }
            ZallaRen.AnalyticsProperties.ManuscriptPropertiesBase __TemplateGraphProperties5;
            if (__store.TryGetNestedProperty("TemplateGraphProperties5", out __TemplateGraphProperties5))
            {
                __TemplateGraphProperties5.ApplyVariables(typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.TemplateGraphProperties), __variables, __converter);
                __store.StoreProperty("TemplateGraphProperties5", ((ZallaRen.Common.Collections.ImmutableSearchTree<string, object>)(__TemplateGraphProperties5.ManuscriptPropertyStore)));
            }
            ZallaRen.AnalyticsProperties.ManuscriptPropertiesBase __TemplateGraphProperties6;
            if (__store.TryGetNestedProperty("TemplateGraphProperties6", out __TemplateGraphProperties6))
            {
                __TemplateGraphProperties6.ApplyVariables(typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.TemplateGraphProperties), __variables, __converter);
                __store.StoreProperty("TemplateGraphProperties6", ((ZallaRen.Common.Collections.ImmutableSearchTree<string, object>)(__TemplateGraphProperties6.ManuscriptPropertyStore)));
            }
            ZallaRen.AnalyticsProperties.ManuscriptPropertiesBase __TemplateGraphProperties7;
            if (__store.TryGetNestedProperty("TemplateGraphProperties7", out __TemplateGraphProperties7))
            {
                __TemplateGraphProperties7.ApplyVariables(typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.TemplateGraphProperties), __variables, __converter);
                __store.StoreProperty("TemplateGraphProperties7", ((ZallaRen.Common.Collections.ImmutableSearchTree<string, object>)(__TemplateGraphProperties7.ManuscriptPropertyStore)));
            }
            ZallaRen.AnalyticsProperties.ManuscriptPropertiesBase __TemplateGraphProperties8;
            if (__store.TryGetNestedProperty("TemplateGraphProperties8", out __TemplateGraphProperties8))
            {
                __TemplateGraphProperties8.ApplyVariables(typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.TemplateGraphProperties), __variables, __converter);
                __store.StoreProperty("TemplateGraphProperties8", ((ZallaRen.Common.Collections.ImmutableSearchTree<string, object>)(__TemplateGraphProperties8.ManuscriptPropertyStore)));
            }
            ZallaRen.AnalyticsProperties.ManuscriptPropertiesBase __OrnamentCollection;
            // OrnamentCollection is resolved as one nested object with
            // OrnamentCollectionProperties. Whatever items it holds are reached only through that
            // class's own handling, not by separate blocks here.
            if (__store.TryGetNestedProperty("OrnamentCollection", out __OrnamentCollection))
            {
                __OrnamentCollection.ApplyVariables(typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentCollectionProperties), __variables, __converter);
                __store.StoreProperty("OrnamentCollection", ((ZallaRen.Common.Collections.ImmutableSearchTree<string, object>)(__OrnamentCollection.ManuscriptPropertyStore)));
            }
            ZallaRen.AnalyticsProperties.ManuscriptPropertiesBase __AxisAnnotationCollection;
            // The axis annotation collection is resolved as a whole with
            // AxisAnnotationCollectionProperties and written back under
            // "AxisAnnotationCollection".
            if (__store.TryGetNestedProperty("AxisAnnotationCollection", out __AxisAnnotationCollection))
            {
                __AxisAnnotationCollection.ApplyVariables(typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisAnnotationCollectionProperties), __variables, __converter);
                __store.StoreProperty("AxisAnnotationCollection", ((ZallaRen.Common.Collections.ImmutableSearchTree<string, object>)(__AxisAnnotationCollection.ManuscriptPropertyStore)));
            }
            ZallaRen.AnalyticsProperties.ManuscriptPropertiesBase __RangePaint;
            if (__store.TryGetNestedProperty("RangePaint", out __RangePaint))
            {
                // The key "RangePaint" maps to RangePaintCollectionProperties, a class name that
                // does not repeat the key. It is not the template handled by
                // TemplateRangePaintProperties.
                __RangePaint.ApplyVariables(typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.RangePaintCollectionProperties), __variables, __converter);
                __store.StoreProperty("RangePaint", ((ZallaRen.Common.Collections.ImmutableSearchTree<string, object>)(__RangePaint.ManuscriptPropertyStore)));
            }
            ZallaRen.AnalyticsProperties.ManuscriptPropertiesBase __Panes;
            // The pane collection is resolved here, before the PaneIndex, PaneHeight and
            // PaneMargin scalar bindings further down are read. Those scalars are stored on the
            // chart itself, not inside "Panes".
            if (__store.TryGetNestedProperty("Panes", out __Panes))
            {
                __Panes.ApplyVariables(typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.PaneCollectionProperties), __variables, __converter);
                __store.StoreProperty("Panes", ((ZallaRen.Common.Collections.ImmutableSearchTree<string, object>)(__Panes.ManuscriptPropertyStore)));
            }
            ZallaRen.AnalyticsProperties.ManuscriptPropertiesBase __FrequencyNameProperties;
            // The frequency names entry is resolved as LocalizedFrequencyNameProperties, whose
            // name differs from the key. The magnitude names entry below uses a class named
            // exactly like its key.
            if (__store.TryGetNestedProperty("FrequencyNameProperties", out __FrequencyNameProperties))
            {
                __FrequencyNameProperties.ApplyVariables(typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.LocalizedFrequencyNameProperties), __variables, __converter);
                __store.StoreProperty("FrequencyNameProperties", ((ZallaRen.Common.Collections.ImmutableSearchTree<string, object>)(__FrequencyNameProperties.ManuscriptPropertyStore)));
            }
            ZallaRen.AnalyticsProperties.ManuscriptPropertiesBase __MagnitudeNameProperties;
            if (__store.TryGetNestedProperty("MagnitudeNameProperties", out __MagnitudeNameProperties))
            {
                __MagnitudeNameProperties.ApplyVariables(typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.MagnitudeNameProperties), __variables, __converter);
                __store.StoreProperty("MagnitudeNameProperties", ((ZallaRen.Common.Collections.ImmutableSearchTree<string, object>)(__MagnitudeNameProperties.ManuscriptPropertyStore)));
            }
            // From here, each block resolves one scalar setting X from its companion entry
            // "XSource". The local variable carries the setting's name but holds the source path,
            // not the setting's value. A path counts only if it starts with "Variable\", compared
            // ordinally and so case-sensitively. The whole path, prefix included, is the
            // dictionary key. Example: a source "Variable\Flags" is looked up as "Variable\Flags".
            // A missing, null or unprefixed source leaves both entries untouched.
            string LineGraphGroupReversedZOrder = __store.GetProperty<string>("LineGraphGroupReversedZOrderSource");
            if (((LineGraphGroupReversedZOrder != null) 
                        && LineGraphGroupReversedZOrder.StartsWith("Variable\\", System.StringComparison.Ordinal)))
            {
                ZallaRen.AnalyticsProperties.Analyses.DocumentVariable __desiredVariable;
                // Whether a path matches a key follows the comparer of the dictionary that was
                // passed in. Nothing here trims or normalizes the path first.
                if (!__variables.TryGetValue(LineGraphGroupReversedZOrder, out __desiredVariable))
                {
                    // A dangling path is cleared by writing null to the Source entry. The setting
                    // itself keeps whatever value it already had. Because the Source is now null,
                    // later runs skip this block until a new path is stored.
                    __store.StoreProperty("LineGraphGroupReversedZOrderSource", null);
                }
                else
                {
                    // The variable's value is requested as bool. The second argument is null here
                    // and in every scalar block except DefaultFontFamily, which passes "Family".
                    object __value = __desiredVariable.ValueFromField(typeof(bool), null);
                    // A null result changes nothing. The Source path stays, the setting keeps its
                    // old value, and a later run asks the variable again.
                    if ((__value != null))
                    {
                        // The test compares the exact runtime type. A boxed bool is stored
                        // directly, while anything else, such as the string "true" or the int 1,
                        // goes through ChangeType. What happens to a value the converter cannot
                        // handle is up to the IConverter implementation.
                        if ((__value.GetType() != typeof(bool)))
                        {
                            __value = __converter.ChangeType(typeof(bool), __value);
                        }
                        // The converted value is stored under the setting's own key, which is the
                        // Source key without its "Source" suffix. The Source entry is left as it
                        // was, so the binding survives and is applied again on the next run.
                        __store.StoreProperty("LineGraphGroupReversedZOrder", __value);
                    }
                }
            }
            // GraphGroupsReversedZOrder is a second bool binding, independent of the line-graph
            // one above. Each reads and clears only its own Source entry.
            string GraphGroupsReversedZOrder = __store.GetProperty<string>("GraphGroupsReversedZOrderSource");
            if (((GraphGroupsReversedZOrder != null) 
                        && GraphGroupsReversedZOrder.StartsWith("Variable\\", System.StringComparison.Ordinal)))
            {
                ZallaRen.AnalyticsProperties.Analyses.DocumentVariable __desiredVariable;
                if (!__variables.TryGetValue(GraphGroupsReversedZOrder, out __desiredVariable))
                {
                    __store.StoreProperty("GraphGroupsReversedZOrderSource", null);
                }
                else
                {
                    object __value = __desiredVariable.ValueFromField(typeof(bool), null);
                    if ((__value != null))
                    {
                        if ((__value.GetType() != typeof(bool)))
                        {
                            __value = __converter.ChangeType(typeof(bool), __value);
                        }
                        __store.StoreProperty("GraphGroupsReversedZOrder", __value);
                    }
                }
            }
            // PaneIndex resolves as an int. Because the type test is exact, a variable yielding a
            // boxed long 2 or a double 2.0 goes to ChangeType with typeof(int), and only a boxed
            // int 2 is stored untouched. No range check is made, so a variable yielding -1 is
            // stored as -1.
            string PaneIndex = __store.GetProperty<string>("PaneIndexSource");
            if (((PaneIndex != null) 
                        && PaneIndex.StartsWith("Variable\\", System.StringComparison.Ordinal)))
            {
                ZallaRen.AnalyticsProperties.Analyses.DocumentVariable __desiredVariable;
                if (!__variables.TryGetValue(PaneIndex, out __desiredVariable))
                {
                    __store.StoreProperty("PaneIndexSource", null);
                }
                else
                {
                    object __value = __desiredVariable.ValueFromField(typeof(int), null);
                    if ((__value != null))
                    {
                        if ((__value.GetType() != typeof(int)))
                        {
                            __value = __converter.ChangeType(typeof(int), __value);
                        }
                        __store.StoreProperty("PaneIndex", __value);
                    }
                }
            }
            // PaneHeight resolves as a double. An int 120 from the variable is not a double, so it
            // is converted before being stored under "PaneHeight", while 120.5 is stored as is.
            // Zero or negative heights pass unchanged, as no bounds are checked here.
            string PaneHeight = __store.GetProperty<string>("PaneHeightSource");
            if (((PaneHeight != null) 
                        && PaneHeight.StartsWith("Variable\\", System.StringComparison.Ordinal)))
            {
                ZallaRen.AnalyticsProperties.Analyses.DocumentVariable __desiredVariable;
                if (!__variables.TryGetValue(PaneHeight, out __desiredVariable))
                {
                    __store.StoreProperty("PaneHeightSource", null);
                }
                else
                {
                    object __value = __desiredVariable.ValueFromField(typeof(double), null);
                    if ((__value != null))
                    {
                        if ((__value.GetType() != typeof(double)))
                        {
                            __value = __converter.ChangeType(typeof(double), __value);
                        }
                        __store.StoreProperty("PaneHeight", __value);
                    }
                }
            }
            // Background differs from every other scalar block. One GradientColor value feeds two
            // entries: a flat "BackgroundColor" holding the start color, and a nested "Background"
            // record holding the whole gradient. Its type test also uses "is" instead of an exact
            // type match.
            string Background = __store.GetProperty<string>("BackgroundSource");
            if (((Background != null) 
                        && Background.StartsWith("Variable\\", System.StringComparison.Ordinal)))
            {
                ZallaRen.AnalyticsProperties.Analyses.DocumentVariable __desiredVariable;
                if (!__variables.TryGetValue(Background, out __desiredVariable))
                {
                    // A dangling background path clears only "BackgroundSource". Neither
                    // "BackgroundColor" nor the nested "Background" entry is touched.
                    __store.StoreProperty("BackgroundSource", null);
                }
                else
                {
                    object __value = __desiredVariable.ValueFromField(typeof(ZallaRen.AnalyticsProperties.Analyses.GradientColor), null);
                    if ((__value != null))
                    {
                        // Using "is" lets any value already assignable to GradientColor pass
                        // without conversion. The plain scalar blocks instead require the exact
                        // type.
                        if (!(__value is ZallaRen.AnalyticsProperties.Analyses.GradientColor))
                        {
                            __value = __converter.ChangeType(typeof(ZallaRen.AnalyticsProperties.Analyses.GradientColor), __value);
                        }
                        // The gradient's start color is taken as an object. This lets it be
                        // compared with whatever type the converter makes of the "White" name.
                        object __temp = ((ZallaRen.AnalyticsProperties.Analyses.GradientColor)(__value)).StartColor;
                        if ((__temp != null))
                        {
                            // The comparison value starts out as the string "White", whatever the
                            // type of the start color.
                            object __compareValueBack = "White";
                            if ((__compareValueBack != null))
                            {
                                object __convertedCompareValueBack;
                                // When the start color's type differs from string, the converter
                                // is asked to turn "White" into that type. Only a successful
                                // TryChangeType replaces the comparison value. Otherwise the start
                                // color is compared with the plain string.
                                if (((__temp.GetType() != __compareValueBack.GetType()) 
                                            && __converter.TryChangeType(__temp.GetType(), __compareValueBack, out __convertedCompareValueBack)))
                                {
                                    __compareValueBack = __convertedCompareValueBack;
                                }
                                // A start color equal to the white comparison value becomes null.
                                // Example: a gradient starting at white stores null under
                                // "BackgroundColor", while one starting at any other color stores
                                // that color. A null start color is stored as null without any
                                // comparison.
                                if (__temp.Equals(__compareValueBack))
                                {
                                    __temp = null;
                                }
                            }
                        }
                        // BackgroundColor is written even when the value is null. A white or null
                        // start color therefore replaces any color stored there before.
                        __store.StoreProperty("BackgroundColor", __temp);
                        // Unlike the TryGetNestedProperty calls above, GetOrCreateNestedProperty
                        // makes a "Background" entry when the store has none. A resolved gradient
                        // therefore always ends up as a nested record as well.
                        ZallaRen.AnalyticsProperties.ManuscriptPropertiesBase __copy = __store.GetOrCreateNestedProperty("Background");
                        // StoreRecord writes the whole gradient value into the nested object,
                        // using the same converter passed to this method.
                        __copy.StoreRecord(__value, __converter);
                        // As in the nested blocks, the nested store is written back under
                        // "Background", so the chart store holds the tree as it is after
                        // StoreRecord.
                        __store.StoreProperty("Background", ((ZallaRen.Common.Collections.ImmutableSearchTree<string, object>)(__copy.ManuscriptPropertyStore)));
                    }
                }
            }
            // BorderColor resolves to System.Windows.Media.Color, a WPF struct. A boxed Color
            // passes the exact type test, and any other representation, such as a color name
            // string, is sent to ChangeType.
            string BorderColor = __store.GetProperty<string>("BorderColorSource");
            if (((BorderColor != null) 
                        && BorderColor.StartsWith("Variable\\", System.StringComparison.Ordinal)))
            {
                ZallaRen.AnalyticsProperties.Analyses.DocumentVariable __desiredVariable;
                if (!__variables.TryGetValue(BorderColor, out __desiredVariable))
                {
                    __store.StoreProperty("BorderColorSource", null);
                }
                else
                {
                    object __value = __desiredVariable.ValueFromField(typeof(System.Windows.Media.Color), null);
                    if ((__value != null))
                    {
                        if ((__value.GetType() != typeof(System.Windows.Media.Color)))
                        {
                            __value = __converter.ChangeType(typeof(System.Windows.Media.Color), __value);
                        }
                        __store.StoreProperty("BorderColor", __value);
                    }
                }
            }
            // The default font family uses "is" like the background does. Any FontFamily instance
            // is kept without conversion, and other values are converted to FontFamily.
            string DefaultFontFamily = __store.GetProperty<string>("DefaultFontFamilySource");
            if (((DefaultFontFamily != null) 
                        && DefaultFontFamily.StartsWith("Variable\\", System.StringComparison.Ordinal)))
            {
                ZallaRen.AnalyticsProperties.Analyses.DocumentVariable __desiredVariable;
                if (!__variables.TryGetValue(DefaultFontFamily, out __desiredVariable))
                {
                    __store.StoreProperty("DefaultFontFamilySource", null);
                }
                else
                {
                    // Only this lookup passes a second argument other than null, the string
                    // "Family".
                    object __value = __desiredVariable.ValueFromField(typeof(System.Windows.Media.FontFamily), "Family");
                    if ((__value != null))
                    {
                        if (!(__value is System.Windows.Media.FontFamily))
                        {
                            __value = __converter.ChangeType(typeof(System.Windows.Media.FontFamily), __value);
                        }
                        __store.StoreProperty("DefaultFontFamily", __value);
                    }
                }
            }
            // The default graph margin and the default group margin are two double bindings
            // handled the same way. Each has its own Source entry, so binding one leaves the other
            // as stored.
            string DefaultGraphMargin = __store.GetProperty<string>("DefaultGraphMarginSource");
            if (((DefaultGraphMargin != null) 
                        && DefaultGraphMargin.StartsWith("Variable\\", System.StringComparison.Ordinal)))
            {
                ZallaRen.AnalyticsProperties.Analyses.DocumentVariable __desiredVariable;
                if (!__variables.TryGetValue(DefaultGraphMargin, out __desiredVariable))
                {
                    __store.StoreProperty("DefaultGraphMarginSource", null);
                }
                else
                {
                    object __value = __desiredVariable.ValueFromField(typeof(double), null);
                    if ((__value != null))
                    {
                        if ((__value.GetType() != typeof(double)))
                        {
                            __value = __converter.ChangeType(typeof(double), __value);
                        }
                        __store.StoreProperty("DefaultGraphMargin", __value);
                    }
                }
            }
            // The group margin is resolved after the graph margin, but neither block reads the
            // other's entries.
            string DefaultGroupMargin = __store.GetProperty<string>("DefaultGroupMarginSource");
            if (((DefaultGroupMargin != null) 
                        && DefaultGroupMargin.StartsWith("Variable\\", System.StringComparison.Ordinal)))
            {
                ZallaRen.AnalyticsProperties.Analyses.DocumentVariable __desiredVariable;
                if (!__variables.TryGetValue(DefaultGroupMargin, out __desiredVariable))
                {
                    __store.StoreProperty("DefaultGroupMarginSource", null);
                }
                else
                {
                    object __value = __desiredVariable.ValueFromField(typeof(double), null);
                    if ((__value != null))
                    {
                        if ((__value.GetType() != typeof(double)))
                        {
                            __value = __converter.ChangeType(typeof(double), __value);
                        }
                        __store.StoreProperty("DefaultGroupMargin", __value);
                    }
                }
            }
            // Border width, rounding and padding are three separate bindings. Width and padding
            // resolve to double, and rounding to bool.
            string BorderWidth = __store.GetProperty<string>("BorderWidthSource");
            if (((BorderWidth != null) 
                        && BorderWidth.StartsWith("Variable\\", System.StringComparison.Ordinal)))
            {
                ZallaRen.AnalyticsProperties.Analyses.DocumentVariable __desiredVariable;
                if (!__variables.TryGetValue(BorderWidth, out __desiredVariable))
                {
                    __store.StoreProperty("BorderWidthSource", null);
                }
                else
                {
                    object __value = __desiredVariable.ValueFromField(typeof(double), null);
                    if ((__value != null))
                    {
                        if ((__value.GetType() != typeof(double)))
                        {
                            __value = __converter.ChangeType(typeof(double), __value);
                        }
                        __store.StoreProperty("BorderWidth", __value);
                    }
                }
            }
            // BorderRounding is a bool, so a variable yielding the number 0 or 1 is converted
            // rather than stored as a number.
            string BorderRounding = __store.GetProperty<string>("BorderRoundingSource");
            if (((BorderRounding != null) 
                        && BorderRounding.StartsWith("Variable\\", System.StringComparison.Ordinal)))
            {
                ZallaRen.AnalyticsProperties.Analyses.DocumentVariable __desiredVariable;
                if (!__variables.TryGetValue(BorderRounding, out __desiredVariable))
                {
                    __store.StoreProperty("BorderRoundingSource", null);
                }
                else
                {
                    object __value = __desiredVariable.ValueFromField(typeof(bool), null);
                    if ((__value != null))
                    {
                        if ((__value.GetType() != typeof(bool)))
                        {
                            __value = __converter.ChangeType(typeof(bool), __value);
                        }
                        __store.StoreProperty("BorderRounding", __value);
                    }
                }
            }
            // BorderPadding resolves to double like BorderWidth. A boxed int from the variable is
            // converted before being stored.
            string BorderPadding = __store.GetProperty<string>("BorderPaddingSource");
            if (((BorderPadding != null) 
                        && BorderPadding.StartsWith("Variable\\", System.StringComparison.Ordinal)))
            {
                ZallaRen.AnalyticsProperties.Analyses.DocumentVariable __desiredVariable;
                if (!__variables.TryGetValue(BorderPadding, out __desiredVariable))
                {
                    __store.StoreProperty("BorderPaddingSource", null);
                }
                else
                {
                    object __value = __desiredVariable.ValueFromField(typeof(double), null);
                    if ((__value != null))
                    {
                        if ((__value.GetType() != typeof(double)))
                        {
                            __value = __converter.ChangeType(typeof(double), __value);
                        }
                        __store.StoreProperty("BorderPadding", __value);
                    }
                }
            }
            // For the string settings starting here, a value that already is a string is stored
            // exactly as it comes. Only a non-string value, for example the int 42, is turned into
            // text by the converter.
            string ChartInkData = __store.GetProperty<string>("ChartInkDataSource");
            if (((ChartInkData != null) 
                        && ChartInkData.StartsWith("Variable\\", System.StringComparison.Ordinal)))
            {
                ZallaRen.AnalyticsProperties.Analyses.DocumentVariable __desiredVariable;
                if (!__variables.TryGetValue(ChartInkData, out __desiredVariable))
                {
                    __store.StoreProperty("ChartInkDataSource", null);
                }
                else
                {
                    object __value = __desiredVariable.ValueFromField(typeof(string), null);
                    if ((__value != null))
                    {
                        if ((__value.GetType() != typeof(string)))
                        {
                            __value = __converter.ChangeType(typeof(string), __value);
                        }
                        __store.StoreProperty("ChartInkData", __value);
                    }
                }
            }
            // The three default label texts, for observations, axis values and horizontal axis
            // values, are bound separately. Each block writes only its own key.
            string DefaultObservationLabelText = __store.GetProperty<string>("DefaultObservationLabelTextSource");
            if (((DefaultObservationLabelText != null) 
                        && DefaultObservationLabelText.StartsWith("Variable\\", System.StringComparison.Ordinal)))
            {
                ZallaRen.AnalyticsProperties.Analyses.DocumentVariable __desiredVariable;
                if (!__variables.TryGetValue(DefaultObservationLabelText, out __desiredVariable))
                {
                    __store.StoreProperty("DefaultObservationLabelTextSource", null);
                }
                else
                {
                    object __value = __desiredVariable.ValueFromField(typeof(string), null);
                    if ((__value != null))
                    {
                        if ((__value.GetType() != typeof(string)))
                        {
                            __value = __converter.ChangeType(typeof(string), __value);
                        }
                        __store.StoreProperty("DefaultObservationLabelText", __value);
                    }
                }
            }
            string DefaultAxisValueLabelText = __store.GetProperty<string>("DefaultAxisValueLabelTextSource");
            if (((DefaultAxisValueLabelText != null) 
                        && DefaultAxisValueLabelText.StartsWith("Variable\\", System.StringComparison.Ordinal)))
            {
                ZallaRen.AnalyticsProperties.Analyses.DocumentVariable __desiredVariable;
                if (!__variables.TryGetValue(DefaultAxisValueLabelText, out __desiredVariable))
                {
                    __store.StoreProperty("DefaultAxisValueLabelTextSource", null);
                }
                else
                {
                    object __value = __desiredVariable.ValueFromField(typeof(string), null);
                    if ((__value != null))
                    {
                        if ((__value.GetType() != typeof(string)))
                        {
                            __value = __converter.ChangeType(typeof(string), __value);
                        }
                        __store.StoreProperty("DefaultAxisValueLabelText", __value);
                    }
                }
            }
            // The horizontal axis label text has its own binding, apart from the general axis
            // value label text above. Setting one through a variable leaves the other as stored.
            string DefaultHorizontalAxisValueLabelText = __store.GetProperty<string>("DefaultHorizontalAxisValueLabelTextSource");
            if (((DefaultHorizontalAxisValueLabelText != null) 
                        && DefaultHorizontalAxisValueLabelText.StartsWith("Variable\\", System.StringComparison.Ordinal)))
            {
                ZallaRen.AnalyticsProperties.Analyses.DocumentVariable __desiredVariable;
                if (!__variables.TryGetValue(DefaultHorizontalAxisValueLabelText, out __desiredVariable))
                {
                    __store.StoreProperty("DefaultHorizontalAxisValueLabelTextSource", null);
                }
                else
                {
                    object __value = __desiredVariable.ValueFromField(typeof(string), null);
                    if ((__value != null))
                    {
                        if ((__value.GetType() != typeof(string)))
                        {
                            __value = __converter.ChangeType(typeof(string), __value);
                        }
                        __store.StoreProperty("DefaultHorizontalAxisValueLabelText", __value);
                    }
                }
            }
            // LocaleName is handled as a plain string. This step only converts the type and does
            // not check that the text names a locale.
            string LocaleName = __store.GetProperty<string>("LocaleNameSource");
            if (((LocaleName != null) 
                        && LocaleName.StartsWith("Variable\\", System.StringComparison.Ordinal)))
            {
                ZallaRen.AnalyticsProperties.Analyses.DocumentVariable __desiredVariable;
                if (!__variables.TryGetValue(LocaleName, out __desiredVariable))
                {
                    __store.StoreProperty("LocaleNameSource", null);
                }
                else
                {
                    object __value = __desiredVariable.ValueFromField(typeof(string), null);
                    if ((__value != null))
                    {
                        if ((__value.GetType() != typeof(string)))
                        {
                            __value = __converter.ChangeType(typeof(string), __value);
                        }
                        __store.StoreProperty("LocaleName", __value);
                    }
                }
            }
            // The right and left axis designators are separate string bindings. The right one is
            // resolved first, but neither reads the other.
            string RightAxisDesignator = __store.GetProperty<string>("RightAxisDesignatorSource");
            if (((RightAxisDesignator != null) 
                        && RightAxisDesignator.StartsWith("Variable\\", System.StringComparison.Ordinal)))
            {
                ZallaRen.AnalyticsProperties.Analyses.DocumentVariable __desiredVariable;
                if (!__variables.TryGetValue(RightAxisDesignator, out __desiredVariable))
                {
                    __store.StoreProperty("RightAxisDesignatorSource", null);
                }
                else
                {
                    object __value = __desiredVariable.ValueFromField(typeof(string), null);
                    if ((__value != null))
                    {
                        if ((__value.GetType() != typeof(string)))
                        {
                            __value = __converter.ChangeType(typeof(string), __value);
                        }
                        __store.StoreProperty("RightAxisDesignator", __value);
                    }
                }
            }
            string LeftAxisDesignator = __store.GetProperty<string>("LeftAxisDesignatorSource");
            if (((LeftAxisDesignator != null) 
                        && LeftAxisDesignator.StartsWith("Variable\\", System.StringComparison.Ordinal)))
            {
                ZallaRen.AnalyticsProperties.Analyses.DocumentVariable __desiredVariable;
                if (!__variables.TryGetValue(LeftAxisDesignator, out __desiredVariable))
                {
                    __store.StoreProperty("LeftAxisDesignatorSource", null);
                }
                else
                {
                    object __value = __desiredVariable.ValueFromField(typeof(string), null);
                    if ((__value != null))
                    {
                        if ((__value.GetType() != typeof(string)))
                        {
                            __value = __converter.ChangeType(typeof(string), __value);
                        }
                        __store.StoreProperty("LeftAxisDesignator", __value);
                    }
                }
            }
            // ThousandSeparator is resolved as a bool, not as a separator character. A variable
            // holding text is therefore handed to the converter for a bool.
            string ThousandSeparator = __store.GetProperty<string>("ThousandSeparatorSource");
            if (((ThousandSeparator != null) 
                        && ThousandSeparator.StartsWith("Variable\\", System.StringComparison.Ordinal)))
            {
                ZallaRen.AnalyticsProperties.Analyses.DocumentVariable __desiredVariable;
                if (!__variables.TryGetValue(ThousandSeparator, out __desiredVariable))
                {
                    __store.StoreProperty("ThousandSeparatorSource", null);
                }
                else
                {
                    object __value = __desiredVariable.ValueFromField(typeof(bool), null);
                    if ((__value != null))
                    {
                        if ((__value.GetType() != typeof(bool)))
                        {
                            __value = __converter.ChangeType(typeof(bool), __value);
                        }
                        __store.StoreProperty("ThousandSeparator", __value);
                    }
                }
            }
            // PaneMargin is a chart-level double, bound independently of the "Panes" collection
            // resolved earlier.
            string PaneMargin = __store.GetProperty<string>("PaneMarginSource");
            if (((PaneMargin != null) 
                        && PaneMargin.StartsWith("Variable\\", System.StringComparison.Ordinal)))
            {
                ZallaRen.AnalyticsProperties.Analyses.DocumentVariable __desiredVariable;
                if (!__variables.TryGetValue(PaneMargin, out __desiredVariable))
                {
                    __store.StoreProperty("PaneMarginSource", null);
                }
                else
                {
                    object __value = __desiredVariable.ValueFromField(typeof(double), null);
                    if ((__value != null))
                    {
                        if ((__value.GetType() != typeof(double)))
                        {
                            __value = __converter.ChangeType(typeof(double), __value);
                        }
                        __store.StoreProperty("PaneMargin", __value);
                    }
                }
            }
            // IncludeSeriesAutomatically resolves to bool with the same exact-type test as the
            // other switches.
            string IncludeSeriesAutomatically = __store.GetProperty<string>("IncludeSeriesAutomaticallySource");
            if (((IncludeSeriesAutomatically != null) 
                        && IncludeSeriesAutomatically.StartsWith("Variable\\", System.StringComparison.Ordinal)))
            {
                ZallaRen.AnalyticsProperties.Analyses.DocumentVariable __desiredVariable;
                if (!__variables.TryGetValue(IncludeSeriesAutomatically, out __desiredVariable))
                {
                    __store.StoreProperty("IncludeSeriesAutomaticallySource", null);
                }
                else
                {
                    object __value = __desiredVariable.ValueFromField(typeof(bool), null);
                    if ((__value != null))
                    {
                        if ((__value.GetType() != typeof(bool)))
                        {
                            __value = __converter.ChangeType(typeof(bool), __value);
                        }
                        __store.StoreProperty("IncludeSeriesAutomatically", __value);
                    }
                }
            }
            // DefaultLegendText is bound as a string on the chart store. The nested "Legend" entry
            // resolved earlier is not read or changed by this block.
            string DefaultLegendText = __store.GetProperty<string>("DefaultLegendTextSource");
            if (((DefaultLegendText != null) 
                        && DefaultLegendText.StartsWith("Variable\\", System.StringComparison.Ordinal)))
            {
                ZallaRen.AnalyticsProperties.Analyses.DocumentVariable __desiredVariable;
                if (!__variables.TryGetValue(DefaultLegendText, out __desiredVariable))
                {
                    __store.StoreProperty("DefaultLegendTextSource", null);
                }
                else
                {
                    object __value = __desiredVariable.ValueFromField(typeof(string), null);
                    if ((__value != null))
                    {
                        if ((__value.GetType() != typeof(string)))
                        {
                            __value = __converter.ChangeType(typeof(string), __value);
                        }
                        __store.StoreProperty("DefaultLegendText", __value);
                    }
                }
            }
            // Three IsEnabled switches follow: axis value labels, horizontal axis value labels and
            // axis annotation labels. Each is a bool bound separately, so a variable may set any
            // subset of them.
            string DefaultAxisValueLabelsIsEnabled = __store.GetProperty<string>("DefaultAxisValueLabelsIsEnabledSource");
            if (((DefaultAxisValueLabelsIsEnabled != null) 
                        && DefaultAxisValueLabelsIsEnabled.StartsWith("Variable\\", System.StringComparison.Ordinal)))
            {
                ZallaRen.AnalyticsProperties.Analyses.DocumentVariable __desiredVariable;
                if (!__variables.TryGetValue(DefaultAxisValueLabelsIsEnabled, out __desiredVariable))
                {
                    __store.StoreProperty("DefaultAxisValueLabelsIsEnabledSource", null);
                }
                else
                {
                    object __value = __desiredVariable.ValueFromField(typeof(bool), null);
                    if ((__value != null))
                    {
                        if ((__value.GetType() != typeof(bool)))
                        {
                            __value = __converter.ChangeType(typeof(bool), __value);
                        }
                        __store.StoreProperty("DefaultAxisValueLabelsIsEnabled", __value);
                    }
                }
            }
            string DefaultHorizontalAxisValueLabelsIsEnabled = __store.GetProperty<string>("DefaultHorizontalAxisValueLabelsIsEnabledSource");
            if (((DefaultHorizontalAxisValueLabelsIsEnabled != null) 
                        && DefaultHorizontalAxisValueLabelsIsEnabled.StartsWith("Variable\\", System.StringComparison.Ordinal)))
            {
                ZallaRen.AnalyticsProperties.Analyses.DocumentVariable __desiredVariable;
                if (!__variables.TryGetValue(DefaultHorizontalAxisValueLabelsIsEnabled, out __desiredVariable))
                {
                    __store.StoreProperty("DefaultHorizontalAxisValueLabelsIsEnabledSource", null);
                }
                else
                {
                    object __value = __desiredVariable.ValueFromField(typeof(bool), null);
                    if ((__value != null))
                    {
                        if ((__value.GetType() != typeof(bool)))
                        {
                            __value = __converter.ChangeType(typeof(bool), __value);
                        }
                        __store.StoreProperty("DefaultHorizontalAxisValueLabelsIsEnabled", __value);
                    }
                }
            }
            string DefaultAxisAnnotationLabelsIsEnabled = __store.GetProperty<string>("DefaultAxisAnnotationLabelsIsEnabledSource");
            if (((DefaultAxisAnnotationLabelsIsEnabled != null) 
                        && DefaultAxisAnnotationLabelsIsEnabled.StartsWith("Variable\\", System.StringComparison.Ordinal)))
            {
                ZallaRen.AnalyticsProperties.Analyses.DocumentVariable __desiredVariable;
                if (!__variables.TryGetValue(DefaultAxisAnnotationLabelsIsEnabled, out __desiredVariable))
                {
                    __store.StoreProperty("DefaultAxisAnnotationLabelsIsEnabledSource", null);
                }
                else
                {
                    object __value = __desiredVariable.ValueFromField(typeof(bool), null);
                    if ((__value != null))
                    {
                        if ((__value.GetType() != typeof(bool)))
                        {
                            __value = __converter.ChangeType(typeof(bool), __value);
                        }
                        __store.StoreProperty("DefaultAxisAnnotationLabelsIsEnabled", __value);
                    }
                }
            }
            // DataLanguage resolves to the Language type from ZallaRen.Common.Translations. A
            // value of exactly that type passes, and any other value is handed to the converter.
            string DataLanguage = __store.GetProperty<string>("DataLanguageSource");
            if (((DataLanguage != null) 
                        && DataLanguage.StartsWith("Variable\\", System.StringComparison.Ordinal)))
            {
                ZallaRen.AnalyticsProperties.Analyses.DocumentVariable __desiredVariable;
                if (!__variables.TryGetValue(DataLanguage, out __desiredVariable))
                {
                    __store.StoreProperty("DataLanguageSource", null);
                }
                else
                {
                    object __value = __desiredVariable.ValueFromField(typeof(ZallaRen.Common.Translations.Language), null);
                    if ((__value != null))
                    {
                        if ((__value.GetType() != typeof(ZallaRen.Common.Translations.Language)))
                        {
                            __value = __converter.ChangeType(typeof(ZallaRen.Common.Translations.Language), __value);
                        }
                        __store.StoreProperty("DataLanguage", __value);
                    }
                }
            }
            // AnimateWhenState is named without a namespace. It is therefore resolved from the
            // enclosing namespaces, since the file has no using directives.
            string AnimateState = __store.GetProperty<string>("AnimateStateSource");
            if (((AnimateState != null) 
                        && AnimateState.StartsWith("Variable\\", System.StringComparison.Ordinal)))
            {
                ZallaRen.AnalyticsProperties.Analyses.DocumentVariable __desiredVariable;
                if (!__variables.TryGetValue(AnimateState, out __desiredVariable))
                {
                    __store.StoreProperty("AnimateStateSource", null);
                }
                else
                {
                    object __value = __desiredVariable.ValueFromField(typeof(AnimateWhenState), null);
                    if ((__value != null))
                    {
                        if ((__value.GetType() != typeof(AnimateWhenState)))
                        {
                            __value = __converter.ChangeType(typeof(AnimateWhenState), __value);
                        }
                        __store.StoreProperty("AnimateState", __value);
                    }
                }
            }
            // Animation delay, duration and end delay are three independent double bindings. For
            // example, an int 500 from a variable is converted to a double before being stored as
            // "AnimationDelay".
            string AnimationDelay = __store.GetProperty<string>("AnimationDelaySource");
            if (((AnimationDelay != null) 
                        && AnimationDelay.StartsWith("Variable\\", System.StringComparison.Ordinal)))
            {
                ZallaRen.AnalyticsProperties.Analyses.DocumentVariable __desiredVariable;
                if (!__variables.TryGetValue(AnimationDelay, out __desiredVariable))
                {
                    __store.StoreProperty("AnimationDelaySource", null);
                }
                else
                {
                    object __value = __desiredVariable.ValueFromField(typeof(double), null);
                    if ((__value != null))
                    {
                        if ((__value.GetType() != typeof(double)))
                        {
                            __value = __converter.ChangeType(typeof(double), __value);
                        }
                        __store.StoreProperty("AnimationDelay", __value);
                    }
                }
            }
            string AnimationDuration = __store.GetProperty<string>("AnimationDurationSource");
            if (((AnimationDuration != null) 
                        && AnimationDuration.StartsWith("Variable\\", System.StringComparison.Ordinal)))
            {
                ZallaRen.AnalyticsProperties.Analyses.DocumentVariable __desiredVariable;
                if (!__variables.TryGetValue(AnimationDuration, out __desiredVariable))
                {
                    __store.StoreProperty("AnimationDurationSource", null);
                }
                else
                {
                    object __value = __desiredVariable.ValueFromField(typeof(double), null);
                    if ((__value != null))
                    {
                        if ((__value.GetType() != typeof(double)))
                        {
                            __value = __converter.ChangeType(typeof(double), __value);
                        }
                        __store.StoreProperty("AnimationDuration", __value);
                    }
                }
            }
            // ShowValuesOnHover is a bool binding placed between the animation settings. It does
            // not depend on them.
            string ShowValuesOnHover = __store.GetProperty<string>("ShowValuesOnHoverSource");
            if (((ShowValuesOnHover != null) 
                        && ShowValuesOnHover.StartsWith("Variable\\", System.StringComparison.Ordinal)))
            {
                ZallaRen.AnalyticsProperties.Analyses.DocumentVariable __desiredVariable;
                if (!__variables.TryGetValue(ShowValuesOnHover, out __desiredVariable))
                {
                    __store.StoreProperty("ShowValuesOnHoverSource", null);
                }
                else
                {
                    object __value = __desiredVariable.ValueFromField(typeof(bool), null);
                    if ((__value != null))
                    {
                        if ((__value.GetType() != typeof(bool)))
                        {
                            __value = __converter.ChangeType(typeof(bool), __value);
                        }
                        __store.StoreProperty("ShowValuesOnHover", __value);
                    }
                }
            }
            // AnimationEndDelay resolves to double like the other two animation timings. No
            // ordering or sum among the three timings is checked here.
            string AnimationEndDelay = __store.GetProperty<string>("AnimationEndDelaySource");
            if (((AnimationEndDelay != null) 
                        && AnimationEndDelay.StartsWith("Variable\\", System.StringComparison.Ordinal)))
            {
                ZallaRen.AnalyticsProperties.Analyses.DocumentVariable __desiredVariable;
                if (!__variables.TryGetValue(AnimationEndDelay, out __desiredVariable))
                {
                    __store.StoreProperty("AnimationEndDelaySource", null);
                }
                else
                {
                    object __value = __desiredVariable.ValueFromField(typeof(double), null);
                    if ((__value != null))
                    {
                        if ((__value.GetType() != typeof(double)))
                        {
                            __value = __converter.ChangeType(typeof(double), __value);
                        }
                        __store.StoreProperty("AnimationEndDelay", __value);
                    }
                }
            }
            // The four minimum indentations, left, right, top and bottom, each resolve to double
            // in that order. A variable can feed any subset, and sides without a "Variable\"
            // source keep their stored values.
            string MinimumIndentationLeft = __store.GetProperty<string>("MinimumIndentationLeftSource");
            if (((MinimumIndentationLeft != null) 
                        && MinimumIndentationLeft.StartsWith("Variable\\", System.StringComparison.Ordinal)))
            {
                ZallaRen.AnalyticsProperties.Analyses.DocumentVariable __desiredVariable;
                if (!__variables.TryGetValue(MinimumIndentationLeft, out __desiredVariable))
                {
                    __store.StoreProperty("MinimumIndentationLeftSource", null);
                }
                else
                {
                    object __value = __desiredVariable.ValueFromField(typeof(double), null);
                    if ((__value != null))
                    {
                        if ((__value.GetType() != typeof(double)))
                        {
                            __value = __converter.ChangeType(typeof(double), __value);
                        }
                        __store.StoreProperty("MinimumIndentationLeft", __value);
                    }
                }
            }
            string MinimumIndentationRight = __store.GetProperty<string>("MinimumIndentationRightSource");
            if (((MinimumIndentationRight != null) 
                        && MinimumIndentationRight.StartsWith("Variable\\", System.StringComparison.Ordinal)))
            {
                ZallaRen.AnalyticsProperties.Analyses.DocumentVariable __desiredVariable;
                if (!__variables.TryGetValue(MinimumIndentationRight, out __desiredVariable))
                {
                    __store.StoreProperty("MinimumIndentationRightSource", null);
                }
                else
                {
                    object __value = __desiredVariable.ValueFromField(typeof(double), null);
                    if ((__value != null))
                    {
                        if ((__value.GetType() != typeof(double)))
                        {
                            __value = __converter.ChangeType(typeof(double), __value);
                        }
                        __store.StoreProperty("MinimumIndentationRight", __value);
                    }
                }
            }
            string MinimumIndentationTop = __store.GetProperty<string>("MinimumIndentationTopSource");
            if (((MinimumIndentationTop != null) 
                        && MinimumIndentationTop.StartsWith("Variable\\", System.StringComparison.Ordinal)))
            {
                ZallaRen.AnalyticsProperties.Analyses.DocumentVariable __desiredVariable;
                if (!__variables.TryGetValue(MinimumIndentationTop, out __desiredVariable))
                {
                    __store.StoreProperty("MinimumIndentationTopSource", null);
                }
                else
                {
                    object __value = __desiredVariable.ValueFromField(typeof(double), null);
                    if ((__value != null))
                    {
                        if ((__value.GetType() != typeof(double)))
                        {
                            __value = __converter.ChangeType(typeof(double), __value);
                        }
                        __store.StoreProperty("MinimumIndentationTop", __value);
                    }
                }
            }
            string MinimumIndentationBottom = __store.GetProperty<string>("MinimumIndentationBottomSource");
            if (((MinimumIndentationBottom != null) 
                        && MinimumIndentationBottom.StartsWith("Variable\\", System.StringComparison.Ordinal)))
            {
                ZallaRen.AnalyticsProperties.Analyses.DocumentVariable __desiredVariable;
                if (!__variables.TryGetValue(MinimumIndentationBottom, out __desiredVariable))
                {
                    __store.StoreProperty("MinimumIndentationBottomSource", null);
                }
                else
                {
                    object __value = __desiredVariable.ValueFromField(typeof(double), null);
                    if ((__value != null))
                    {
                        if ((__value.GetType() != typeof(double)))
                        {
                            __value = __converter.ChangeType(typeof(double), __value);
                        }
                        __store.StoreProperty("MinimumIndentationBottom", __value);
                    }
                }
            }
            // Unit and PresentationSizeInUnit are bound separately. Changing the unit through a
            // variable does not rescale the stored size in this method.
            string Unit = __store.GetProperty<string>("UnitSource");
            if (((Unit != null) 
                        && Unit.StartsWith("Variable\\", System.StringComparison.Ordinal)))
            {
                ZallaRen.AnalyticsProperties.Analyses.DocumentVariable __desiredVariable;
                if (!__variables.TryGetValue(Unit, out __desiredVariable))
                {
                    __store.StoreProperty("UnitSource", null);
                }
                else
                {
                    object __value = __desiredVariable.ValueFromField(typeof(ZallaRen.Common.Enums.ChartSizeUnit), null);
                    if ((__value != null))
                    {
                        if ((__value.GetType() != typeof(ZallaRen.Common.Enums.ChartSizeUnit)))
                        {
                            __value = __converter.ChangeType(typeof(ZallaRen.Common.Enums.ChartSizeUnit), __value);
                        }
                        __store.StoreProperty("Unit", __value);
                    }
                }
            }
            string PresentationSizeInUnit = __store.GetProperty<string>("PresentationSizeInUnitSource");
            if (((PresentationSizeInUnit != null) 
                        && PresentationSizeInUnit.StartsWith("Variable\\", System.StringComparison.Ordinal)))
            {
                ZallaRen.AnalyticsProperties.Analyses.DocumentVariable __desiredVariable;
                if (!__variables.TryGetValue(PresentationSizeInUnit, out __desiredVariable))
                {
                    __store.StoreProperty("PresentationSizeInUnitSource", null);
                }
                else
                {
                    // The presentation size resolves to System.Windows.Size. A boxed Size, for
                    // example 800 by 600, passes the exact test, while a value of any other type
                    // goes to the converter.
                    object __value = __desiredVariable.ValueFromField(typeof(System.Windows.Size), null);
                    if ((__value != null))
                    {
                        if ((__value.GetType() != typeof(System.Windows.Size)))
                        {
                            __value = __converter.ChangeType(typeof(System.Windows.Size), __value);
                        }
                        __store.StoreProperty("PresentationSizeInUnit", __value);
                    }
                }
            }
            // IsFixedSize is a bool binding with no link here to the size or unit entries above
            // it.
            string IsFixedSize = __store.GetProperty<string>("IsFixedSizeSource");
            if (((IsFixedSize != null) 
                        && IsFixedSize.StartsWith("Variable\\", System.StringComparison.Ordinal)))
            {
                ZallaRen.AnalyticsProperties.Analyses.DocumentVariable __desiredVariable;
                if (!__variables.TryGetValue(IsFixedSize, out __desiredVariable))
                {
                    __store.StoreProperty("IsFixedSizeSource", null);
                }
                else
                {
                    object __value = __desiredVariable.ValueFromField(typeof(bool), null);
                    if ((__value != null))
                    {
                        if ((__value.GetType() != typeof(bool)))
                        {
                            __value = __converter.ChangeType(typeof(bool), __value);
                        }
                        __store.StoreProperty("IsFixedSize", __value);
                    }
                }
            }
            // ShowLabels and IsLegacyShowLabels are resolved independently as bools. This method
            // does not reconcile them, so a variable can set one while the other keeps its stored
            // value.
            string ShowLabels = __store.GetProperty<string>("ShowLabelsSource");
            if (((ShowLabels != null) 
                        && ShowLabels.StartsWith("Variable\\", System.StringComparison.Ordinal)))
            {
                ZallaRen.AnalyticsProperties.Analyses.DocumentVariable __desiredVariable;
                if (!__variables.TryGetValue(ShowLabels, out __desiredVariable))
                {
                    __store.StoreProperty("ShowLabelsSource", null);
                }
                else
                {
                    object __value = __desiredVariable.ValueFromField(typeof(bool), null);
                    if ((__value != null))
                    {
                        if ((__value.GetType() != typeof(bool)))
                        {
                            __value = __converter.ChangeType(typeof(bool), __value);
                        }
                        __store.StoreProperty("ShowLabels", __value);
                    }
                }
            }
            string IsLegacyShowLabels = __store.GetProperty<string>("IsLegacyShowLabelsSource");
            if (((IsLegacyShowLabels != null) 
                        && IsLegacyShowLabels.StartsWith("Variable\\", System.StringComparison.Ordinal)))
            {
                ZallaRen.AnalyticsProperties.Analyses.DocumentVariable __desiredVariable;
                if (!__variables.TryGetValue(IsLegacyShowLabels, out __desiredVariable))
                {
                    __store.StoreProperty("IsLegacyShowLabelsSource", null);
                }
                else
                {
                    object __value = __desiredVariable.ValueFromField(typeof(bool), null);
                    if ((__value != null))
                    {
                        if ((__value.GetType() != typeof(bool)))
                        {
                            __value = __converter.ChangeType(typeof(bool), __value);
                        }
                        __store.StoreProperty("IsLegacyShowLabels", __value);
                    }
                }
            }
        }
    }
}
