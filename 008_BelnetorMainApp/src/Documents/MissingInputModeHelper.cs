/*
 * Supplies the fixed pair of choices, Error or Exclude, for how missing series in lists are
 * handled, each with a label and a description.
 */
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using System.Collections.Generic;
using System.Linq;

namespace Belnetor.MainApp.Documents
{
    public static class MissingInputModeHelper
    {
        /// <summary>
        /// The array is created once and shared by all readers of the static property.
        /// </summary>
        public static IEnumerable<ValueDescription<MissingInputMode>> Options { get; } = new[]
        {
            ValueDescription.Create(MissingInputMode.Error, "Error", "Missing series in lists are treated as errors."),
            ValueDescription.Create(MissingInputMode.Exclude, "Exclude", "Missing series in lists are excluded from output.")
        };
    }
}
