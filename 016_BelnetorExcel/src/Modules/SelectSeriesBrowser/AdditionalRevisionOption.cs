/*
 * Identifies a time-series entity by primary name and optional revision, passing the fixed type
 * "TimeSeries" to the base, and adds a kind fixed at construction.
 */
using ZallaRen.Common.Entities;
using ZallaRen.Communication.Entity;

namespace Belnetor.Excel.Modules.SelectSeriesBrowser
{
    public class AdditionalRevisionOption : EntityIdentifier
    {
        public AdditionalRevisionOption(string primaryName, Revision? revision, AdditionalRevisionOptionKind kind)
            : base(primaryName, "TimeSeries", revision)
        {
            Kind = kind;
        }

        public AdditionalRevisionOptionKind Kind { get; }
    }
}
