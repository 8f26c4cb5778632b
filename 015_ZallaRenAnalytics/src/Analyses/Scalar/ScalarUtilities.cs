/*
 * Gathers title components and meta attributes for scalar analysis output. The title-component
 * methods collect attribute values from channels and turn those known to the dictionary collection
 * into components with a sample text. When some attributes are chosen for inclusion, they return
 * the attribute keys to leave out. Static helpers build the read-only meta attributes of a
 * calculated channel, fitting its unit to the operation, and extract a series' observations with
 * their original frequency for the calculators.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ZallaRen.AnalyticsProperties.Analyses.Performance;
using ZallaRen.AnalyticsProperties.Analyses.Scalar.Operations;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Communication.Entity;
using AnalysisUnits = ZallaRen.Analytics.Analyses.Models.AnalysisUnits;

namespace ZallaRen.Analytics.Analyses.Scalar;

public class ScalarUtilities
{
    public ScalarUtilities(ITitleGenerator titleGenerator, IDictionaryAttributeCollectionSource dictionaryAttributeCollectionSource)
    {
        m_titleGenerator = titleGenerator;
        m_attributeCollectionSource = dictionaryAttributeCollectionSource;
    }

    public async Task<HashSet<string>> LoadTitleComponentsAndExcludedMeta(List<TitleComponent> components, IEnumerable<AnalyticsProperties.Analyses.Scalar.ScalarTitleComponent> included, Dictionary<string, object> attributes)
    {
        // The caller's list is cleared and refilled, with one component per non-null attribute
        // found in the dictionary collection.
        components.Clear();

        var collection = await m_attributeCollectionSource.AttributeCollectionAsync.ConfigureAwait(false);
        foreach (var attribute in attributes)
        {
            if (attribute.Value != null && collection.TryGetValue(attribute.Key, out var definition))
            {
                string sample = await definition.GetValuePresentationText(attribute.Value).ConfigureAwait(false);

                var component = new TitleComponent(definition.Id, definition.Description, sample);
                components.Add(component);
            }
        }

        // Only included ids that are present among the attributes count.
        var includedComponents = included
            .Where(a => attributes.ContainsKey(a.Id))
            .ToLookup(a => a.Id, a => a);

        // If none of the chosen components is present, nothing is excluded.
        if (includedComponents.Count == 0)
        {
            return new HashSet<string>();
        }

        var excluded = new HashSet<string>();
        // Every other attribute key is excluded. Example: attributes A, B and C with only A
        // included give the excluded set {B, C}.
        foreach (var attribute in attributes)
        {
            if (includedComponents.Contains(attribute.Key) == false)
                excluded.Add(attribute.Key);
        }

        return excluded;
    }

    public async Task<HashSet<string>> LoadTitleComponentsAndExcludedMeta(List<TitleComponent> components, IEnumerable<AnalyticsProperties.Analyses.Scalar.ScalarTitleComponent> included, IEnumerable<ChannelCalculationResult> channels)
    {
        components.Clear();
        var attributes = new Dictionary<string, object>();

        foreach (var channel in channels)
        {
            if (channel.MetaAttributes != null)
            {
                var titles = await m_titleGenerator.GetTitleAttributesForEntity("TimeSeries", channel.MetaAttributes, Array.Empty<string>(), CancellationToken.None).ConfigureAwait(false);
                foreach (var (key, value) in titles)
                {
                    // TryAdd keeps the first channel's value when several channels share a key.
                    attributes.TryAdd(key, value);
                }
            }
        }

        return await LoadTitleComponentsAndExcludedMeta(components, included, attributes).ConfigureAwait(false);
    }

    public static MetaAttributeCollection CreateChannelMetaAttributes(string seriesDescription, string analysesDescription, MetaAttributeCollection parentMetaAttributes, ScalarOperation operation, string listDescription = null)
    {
        // Without a series description and without parent attributes there is nothing to describe,
        // so no collection is built.
        if (string.IsNullOrEmpty(seriesDescription) && parentMetaAttributes == null)
        {
            return null;
        }

        var meta = new MetaAttributeCollection(parentMetaAttributes) { { "Frequency", "ordinal" } };

        if (analysesDescription != null)
        {
            string concatenatedDescription;
            // The parent's analyses description is prefixed, so parent "Mean" and new "High" give
            // "Mean, High".
            concatenatedDescription = parentMetaAttributes != null && parentMetaAttributes.TryGetFirstValue("AnalysesDescription", out string parentAnalysis) ? parentAnalysis + ", " + analysesDescription : analysesDescription;

            meta.Add("AnalysesDescription", concatenatedDescription);
        }

        if (seriesDescription != null)
        {
            meta.Add("FullDescription", seriesDescription);
        }

        // The display unit is read from the new collection, which includes the parent's
        // attributes; when an operation is given, the unit is converted through
        // CalculateOperationUnit.
        if (AnalysisUnits.TryGetDisplayUnit(meta, out var unit))
        {
            if (operation != null)
            {
                unit = CalculateOperationUnit(operation, unit);
            }
        }

        // Without a series display unit, the unit attributes are hidden instead of added.
        if (unit.SeriesDisplayUnit == null)
        {
            meta.Hide("Unit");
            meta.Hide("DisplayUnit");
        }
        else
        {
            AnalysisUnits.Add(meta, unit);
        }

        if (listDescription != null)
        {
            meta.Add("ListDescription", listDescription);
        }

        return meta.MakeReadOnly();
    }

    public static InputChannelData GetObservationsAndOriginalFrequency(Series series)
    {
        // Prefers the OriginalFrequency attribute; otherwise it uses the calendar's own frequency,
        // and the cast throws if the calendar is not a GenesisCalendar.
        SeriesCalendarFrequency GetFrequency()
        {
            if (!series.MetaAttributes.TryGetFirstValue("OriginalFrequency", out string frequencyName))
            {
                return ((GenesisCalendar)series.Calendar).Frequency;
            }

            return WellKnownAttributeNames.ParseFrequency(frequencyName);
        }

        // A null series gives an empty observation collection with no frequency and empty meta
        // attributes; the local function is called only after this check.
        if (series == null)
        {
            return new InputChannelData(new ObservationValueCollection(Array.Empty<ObservationValue>(), 0), SeriesCalendarFrequency.None, MetaAttributeCollection.Empty);
        }

        return new InputChannelData(series.Observations, GetFrequency(), series.MetaAttributes);
    }

    public static AnalysisUnits CalculateOperationUnit(ScalarOperation operation, AnalysisUnits inputUnit)
    {
        // Mean, median, low, high and standard deviation keep the input unit, a percentage
        // proportion gets the percent-sign unit, and any other function falls back to
        // AnalysisUnits.Default.
        switch (operation.Function)
        {
            case ScalarFunction.Mean:
            case ScalarFunction.Median:
            case ScalarFunction.Low:
            case ScalarFunction.High:
                return inputUnit;
            case ScalarFunction.StandardDeviation:
                // A dispersion measure keeps the input unit.
                return inputUnit;
            case ScalarFunction.PercentageProportion:
                return AnalysisUnits.PercentageSign;
            default:
                return AnalysisUnits.Default;
        }
    }

    private readonly ITitleGenerator m_titleGenerator;
    private readonly IDictionaryAttributeCollectionSource m_attributeCollectionSource;
}

/// <summary>
/// Describes one part of a title: the attribute id, its description and an optional sample text,
/// plus a flag marking a channel description.
/// </summary>
public sealed class TitleComponent
{
    public TitleComponent(string id, string description, string? sample, bool isChannelDescription = false)
    {
        Id = id;
        Description = description;
        Sample = sample;
        IsChannelDescription = isChannelDescription;
    }

    public string Id { get; }
    public string Description { get; }
    public string? Sample { get; }
    public bool IsChannelDescription { get; }
}
