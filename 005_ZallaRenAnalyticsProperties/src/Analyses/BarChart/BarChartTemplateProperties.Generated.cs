/*
 * Holds the bar-chart template's nested graph-area settings and moves them between instances and a
 * persisted property store. ApplyTo copies the base chart settings first. Then, for a target of
 * the same type, it copies the nested graph area, creating the target's graph area through the
 * record factory when it is missing. The static constructor registers ApplyVariablesGenerated,
 * which resolves document variables for the base chart settings and then for the nested graph-area
 * store. LoadRecordFromStoreGenerated loads the base settings, then feeds the stored graph-area
 * subtree into the existing graph area or into one made by the factory.
 */
#pragma warning restore IDE1006

namespace ZallaRen.AnalyticsProperties.Analyses.BarChart {
public class BarChartTemplateProperties : global::ZallaRen.AnalyticsProperties.Analyses.ChartPropertiesBase {
	private global::ZallaRen.AnalyticsProperties.Analyses.BarChart.GraphAreaProperties m_graphArea;

	[global::ZallaRen.AnalyticsProperties.ManuscriptNestedPropertyAttribute]
	public global::ZallaRen.AnalyticsProperties.Analyses.BarChart.GraphAreaProperties GraphArea {
		get => m_graphArea;
		set => UpdateProperty(ref m_graphArea, value);
	}

	/// <summary>
	/// Registers this type's variable handler once, when the type is first used, so no instance is
	/// needed for ApplyVariablesGenerated to be found.
	/// </summary>
	static BarChartTemplateProperties()
	{
		global::ZallaRen.AnalyticsProperties.ManuscriptUtilities.RegisterApplyVariables<global::ZallaRen.AnalyticsProperties.Analyses.BarChart.BarChartTemplateProperties>(ApplyVariablesGenerated);
	}

	/// <summary>
	/// Apply the properties from this <see cref="BarChartTemplateProperties" /> to the
	/// provided <see cref="VariableProperties" />.
	/// </summary>
	/// <param name="target">The target as <see cref="VariableProperties" />.</param>
	/// <param name="recordFactory">A <see cref="IRecordFactory" />.</param>
	/// <param name="filter">
	/// Optional predicate deciding per property name whether the property is applied.
	/// </param>
	/// <exception cref="global::System.ArgumentException">
	/// A nested property's value is null in the source.
	/// </exception>
	public override void ApplyTo(
		global::ZallaRen.AnalyticsProperties.Analyses.VariableProperties target,
		global::ZallaRen.AnalyticsProperties.IRecordFactory recordFactory,
		global::System.Func<object, string, bool>? filter = null)
	{
		if(target== null)
			throw new global::System.ArgumentNullException(nameof(target));
		// Base settings are applied before the type check. A target of another VariableProperties
		// type still receives them, and only the graph area is skipped.
		base.ApplyTo(target,recordFactory, filter);

		if(target is not global::ZallaRen.AnalyticsProperties.Analyses.BarChart.BarChartTemplateProperties o)
			return;

		// The filter is asked once for the whole nested property, with this object and the name
		// "GraphArea"; a false answer skips the entire graph area.
		if((filter == null || filter(this, "GraphArea")))
		{
			var src=this.GraphArea;
			// A null source graph area throws instead of being skipped, and the base settings have
			// already been applied to the target by then.
			if(src==null)
				throw new global::System.ArgumentException("Nested property 'GraphArea' in source must not be null.");
			var dst=o.GraphArea;
			if(dst==null)
			{
				// The factory gets the property name and the source instance. If it returns null,
				// a plain new GraphAreaProperties is used, so dst is non-null from here on.
				dst=(global::ZallaRen.AnalyticsProperties.Analyses.BarChart.GraphAreaProperties)recordFactory.Create(typeof(global::ZallaRen.AnalyticsProperties.Analyses.BarChart.GraphAreaProperties), "GraphArea", src) ?? new global::ZallaRen.AnalyticsProperties.Analyses.BarChart.GraphAreaProperties();
				// The target holds the new graph area before the nested copy runs, so it stays
				// attached even if that copy throws.
				o.GraphArea=dst;
			}
			// The same factory and filter are handed down to the nested copy.
			global::ZallaRen.AnalyticsProperties.ManuscriptUtilities.ApplyProperties2(src, dst,recordFactory, filter);
		}
	}

	static void ApplyVariablesGenerated(
		global::ZallaRen.AnalyticsProperties.ManuscriptPropertiesBase __store,
		global::System.Collections.Generic.IReadOnlyDictionary<string, global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable> __variables,
		global::ZallaRen.Common.IConverter __converter)
	{
		// Variables for the base chart properties are resolved on the same store first; the graph
		// area is handled only if the store holds it as a nested property.
		global::ZallaRen.AnalyticsProperties.ManuscriptUtilities.ApplyVariables(typeof(global::ZallaRen.AnalyticsProperties.Analyses.ChartPropertiesBase), __store, __variables, __converter);
		if(__store.TryGetNestedProperty("GraphArea", out var __nestedGraphArea))
		{
			__nestedGraphArea.ApplyVariables(typeof(global::ZallaRen.AnalyticsProperties.Analyses.BarChart.GraphAreaProperties), __variables, __converter);
			// The updated nested store is written back under the same key, so the resolved values
			// reach the parent store.
			__store.StoreProperty("GraphArea", __nestedGraphArea.ManuscriptPropertyStore);
		}
	}

	/// <summary>
	/// Loads the current properties from the provided persistence store.
	/// </summary>
	/// <param name="__store">A <see cref="ManuscriptPropertiesBase"/> instance containing the stored values of this object.</param>
	/// <param name="__converter">An <see cref="IConverter"/> to convert property values if necessary.</param>
	/// <param name="__factory">An <see cref="IRecordFactory"/> to create new instances.</param>
	protected override void LoadRecordFromStoreGenerated(global::ZallaRen.AnalyticsProperties.ManuscriptPropertiesBase __store, global::ZallaRen.Common.IConverter __converter, global::ZallaRen.AnalyticsProperties.IRecordFactory __factory)
	{
		base.LoadRecordFromStoreGenerated(__store, __converter, __factory);
		// A missing value, or one that is not a search tree, comes out null here and is replaced
		// by an empty tree below, so a load still runs from an empty store.
		var __rawA=__store.GetPropertyObject("GraphArea") as global::ZallaRen.Common.Collections.ImmutableSearchTree<string, object?>;
		// An existing graph area is loaded in place and keeps its identity. Otherwise, a new one
		// is requested from the factory.
		if(this.GraphArea is {} __exA)
		{
			var __nestedA=new global::ZallaRen.AnalyticsProperties.AnalysisChannelProperties("GraphArea", __rawA ?? global::ZallaRen.Common.Collections.ImmutableSearchTree<string, object?>.Empty);
			((global::ZallaRen.AnalyticsProperties.ManuscriptPropertiesBase)__nestedA).LoadRecord(__exA, __converter, __factory);
		}
		else
		{
			var __storeA=new global::ZallaRen.AnalyticsProperties.AnalysisChannelProperties("GraphArea", __rawA ?? global::ZallaRen.Common.Collections.ImmutableSearchTree<string, object?>.Empty);
			var __instA=(global::ZallaRen.AnalyticsProperties.Analyses.BarChart.GraphAreaProperties)__factory.Create(typeof(global::ZallaRen.AnalyticsProperties.Analyses.BarChart.GraphAreaProperties), "GraphArea", __storeA);
			// A null result from the factory leaves GraphArea as it was, which is null on this
			// branch.
			if(__instA!=null)
			{
				((global::ZallaRen.AnalyticsProperties.ManuscriptPropertiesBase)__storeA).LoadRecord(__instA, __converter, __factory);
				// The property is assigned only after loading, so it is set once, with the already
				// filled instance.
				this.GraphArea=__instA;
			}
		}
		(this as global::ZallaRen.AnalyticsProperties.IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
	}
}
}
