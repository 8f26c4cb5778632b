/*
 * Holds a holiday regressor's id, name and series names, fixed at construction.
 */
using System.Linq;

namespace ZallaRen.DataSeries {

    public class HolidayRegressorInformation {

        public HolidayRegressorInformation(string id,
                                           string name,
                                           System.Collections.Generic.IEnumerable<string> series) {
            Id = id;
            Name = name;
            // Snapshots the sequence into a read-only list; a null sequence throws.
            Series = series.ToList().AsReadOnly();
        }

        public string Id { get; }

        public string Name { get; }

        public System.Collections.Generic.IReadOnlyList<string> Series { get; }
    }

}
