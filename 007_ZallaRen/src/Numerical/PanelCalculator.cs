/*
 * Builds the series intersections for a panel of equations, each a dependent series plus its list
 * of independent series, over a calendar range. It then uses them to map vectors back to
 * observation collections. When a balanced panel is forced, one intersection over every series is
 * built and passed to ArrayEx.Repeat with the equation count. Otherwise each equation gets its own
 * intersection, and the panel counts as balanced only if all of them equal the first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZallaRen.Numerical.Estimators;
using ZallaRen.DataSeries;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Utilities;

namespace ZallaRen.Numerical
{
    /// <summary>
    /// Provides a mechanism that builds a panel data set.
    /// </summary>
    public class PanelCalculator
    {
        /// <summary>
        /// series intersections (if balanced, length is one, otherwise it's equal to the number of series)
        /// </summary>
        private readonly IList<SeriesIntersection> m_seriesIntersections;

        /// <summary>
        /// constructor
        /// </summary>
        public PanelCalculator(IList<ObservationValueCollection> dependentVariables, IList<IList<ObservationValueCollection>> independentVariablesList, bool forceBalancedPanel, SeriesCalendar calendar, PointInTime rangeStart, PointInTime rangeStop)
        {
            // Equations are paired by position, so the two lists must have the same count.
            if (dependentVariables.Count != independentVariablesList.Count)
            {
                throw new ArgumentException("Number of dependent variables and and number of lists of indepndent variables must be identical");
            }

            IsBalanced = forceBalancedPanel;
            int length = dependentVariables.Count;
            if (forceBalancedPanel)
            {
                // calc intersection of independent variables
                m_seriesIntersections = ArrayEx.Repeat(new SeriesIntersection(independentVariablesList.SelectMany(x => x).Concat(dependentVariables), calendar, rangeStart, rangeStop, true), length);
                IsBalanced = true;
                return;
            }

            {
                m_seriesIntersections = dependentVariables.Zip(independentVariablesList, (dependentVariable, independentVariables) => new SeriesIntersection(independentVariables.Concat(new[] { dependentVariable }), calendar, rangeStart, rangeStop, true)).ToList();
                // With no equations the zipped list is empty and First throws
                // InvalidOperationException.
                var first = m_seriesIntersections.First();
                IsBalanced = m_seriesIntersections.Skip(1).All(x => x.Equals(first));
            }
        }

        /// <summary>
        /// true if balanced
        /// </summary>
        public bool IsBalanced { get; }

        /// <summary>
        /// gets all the series
        /// </summary>
        public IEnumerable<ObservationValueCollection> GetSeries(IEnumerable<Vector> vectors)
        {
            // The method runs lazily as results are enumerated. Zip stops at the shorter sequence,
            // so vectors beyond the number of intersections are ignored.
            foreach (var tuple in vectors.Zip(m_seriesIntersections, Tuple.Create))
            {
                var vector = tuple.Item1;
                var intersection = tuple.Item2;
                yield return intersection.GetValues(vector);
            }
        }
    }
}
