/*
 * Supplies one numeric value from the series named by the expression to an Excel RTD cell. The
 * element at index 2 picks the point in time and defaults to "last". A NaN value shows #N/A, and
 * an ArgumentException while reading shows #VALUE!.
 */
using System;
using Belnetor.Excel.Core;
using ZallaRen.Common.Entities;

namespace Belnetor.Excel.Rtd
{
    internal class ValueRtdRequest : RtdRequest
    {
        private readonly object m_pointInTime;

        public ValueRtdRequest(Array parameters, int topicId, string expression) : base(topicId, expression)
        {
            m_pointInTime = parameters.Length >= 3 ? parameters.GetValue(2) : "last";
        }

        public override bool IsText
        {
            get { return false; }
        }

        internal override void SetValue(object entity)
        {
            var series = (Series)entity;

            try
            {
                var value = PointInTime.GetValue(series, m_pointInTime);

                Value = double.IsNaN(value) ? CvErr(CvErrEnum.ErrNA) : value;
            }
            catch (ArgumentException)
            {
                Value = CvErr(CvErrEnum.ErrValue);
            }
        }
    }
}
