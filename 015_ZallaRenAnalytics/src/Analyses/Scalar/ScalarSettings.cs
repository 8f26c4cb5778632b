/*
 * Holds the settings of a scalar analysis: whether it has been calculated, its group and label
 * collections, the shared title components and the sort specification.
 */
using System.Collections.Generic;

namespace ZallaRen.Analytics.Analyses.Scalar;

public class ScalarSettings
{
    public bool IsCalculated { get; set; }
    public AnalyticsProperties.Analyses.Scalar.ScalarGroups GroupCollection { get; set; }
    public AnalyticsProperties.Analyses.Scalar.ScalarLabels LabelCollection { get; set; }

    public List<TitleComponent> CommonTitleComponents { get; } = new List<TitleComponent>();

    public ScalarSortSpecification SortSpecification { get; set; }
}
