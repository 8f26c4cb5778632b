/*
 * Collects the series and calendar settings of a COM series request. AddSeries creates one
 * SeriesExpression per name and appends it under LockObject, and AddedSeries returns a copy taken
 * under the same lock. Start and end dates are held as PointInTime values and converted to and
 * from COM variants by the two static helpers.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using ZallaRen;
using ZallaRen.Common;
using ZallaRen.Common.Entities;

namespace Belnetor.ComApi
{
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComDefaultInterface(typeof(ISeriesRequest))]
    [Guid("234454F6-3C6A-4BC5-9C1C-6BFBCAE8EBD8")]
    public sealed class SeriesRequest : ISeriesRequest
    {
        ISeriesExpression ISeriesRequest.AddSeries(string name)
        {
            if (string.IsNullOrWhiteSpace(name))
            {
                throw new ArgumentNullException(nameof(name), "No name was specified");
            }
            
            // Names are lowered with the invariant culture, so "GDP" and "gdp" give the same
            // expression name; duplicates are not merged, and each call appends a new expression.
            ISeriesExpression expression = new SeriesExpression(name.ToLowerInvariant());
            lock (LockObject)
            {
                Expressions.Add(expression);
            }

            return expression;
        }

        ISeriesExpression[] ISeriesRequest.AddedSeries
        {
            get
            {
                lock (LockObject)
                {
                    // The returned copy lets callers iterate while other threads add series.
                    return Expressions.ToArray();
                }
            }
        }

        SeriesFrequency ISeriesRequest.Frequency { get; set; }

        CalendarMergeMode ISeriesRequest.CalendarMergeMode { get; set; }

        SeriesWeekdays ISeriesRequest.Weekdays { get; set; }

        string ISeriesRequest.Currency { get; set; }

        public CalendarDateMode StartDateMode { get; set; }

        object ISeriesRequest.StartDate { get=> GetPointInTimeAsVariant(StartPoint); set=>StartPoint = PointInTimeFromVariant(value); }
        public PointInTime StartPoint { get; private set; }

        public CalendarDateMode EndDateMode { get; set; }

        object ISeriesRequest.EndDate { get=> GetPointInTimeAsVariant(EndPoint); set=>EndPoint = PointInTimeFromVariant(value); }
        public PointInTime EndPoint { get; private set; }

        /// <summary>
        /// Empty becomes null, a point with a date becomes that DateTime, and any other point
        /// becomes its invariant string, which PointInTimeFromVariant parses back.
        /// </summary>
        private static object GetPointInTimeAsVariant(PointInTime p)
        {
            if (p.IsEmpty)
                return null;
            // return real date if this is a date only instance
            if (p.HasDate)
                return p.Date;

            return p.ToInvariantString();
        }

        private static PointInTime PointInTimeFromVariant(object p)
        {
            if (p == null)
            {
                return PointInTime.Empty;
            }

            switch (p)
            {
                case string str:
                    return PointInTime.FromInvariantString(str);
                case DateTime dateTime:
                    return new PointInTime(dateTime);
                // A double is a MATLAB serial date, and NaN means no date, as null does; any other
                // type, such as a boxed int, throws ArgumentException.
                case double d:
                {
                    if (double.IsNaN(d))
                    {
                        return PointInTime.Empty;
                    }

                    return new PointInTime(Database.FromMatlabDate(d));
                }
                default:
                    throw new ArgumentException("Unhandled datatype " + p.GetType());
            }
        }

        /// <summary>
        /// Code that reads Expressions should hold this lock, as AddSeries and AddedSeries do.
        /// </summary>
        internal object LockObject { get; } = new object();

        internal List<ISeriesExpression> Expressions { get; } = new List<ISeriesExpression>();
    }
}
