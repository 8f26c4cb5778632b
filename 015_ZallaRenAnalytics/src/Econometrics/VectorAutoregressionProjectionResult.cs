/*
 * Holds the projected observation values of a VAR model along with a second list of error
 * collections.
 */
using System;
using System.Collections.Generic;
using ZallaRen.Common.Entities;

namespace ZallaRen.Analytics.Econometrics
{
    public sealed class VectorAutoregressionProjectionResult
    {
        public VectorAutoregressionProjectionResult(IList<ObservationValueCollection> values, IList<ObservationValueCollection> errors)
        {
            // Values is required, and a null there throws ArgumentException; Errors is stored as
            // given and may be null.
            this.Values = values ?? throw new ArgumentException($"argument cannot be null", nameof(values));
            this.Errors = errors;
        }

        public IList<ObservationValueCollection> Values { get; }

        public IList<ObservationValueCollection> Errors { get; }
    }
}
