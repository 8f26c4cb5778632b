/*
 * Turns a date request into a single date taken from the delivered Series through
 * PointInTime.GetDate. The point in time defaults to "last", and an ArgumentException becomes
 * #VALUE!.
 */
namespace Belnetor.Excel.Rtd
{
    using System;
    using ZallaRen.Common.Entities;

    internal class DateRtdRequest : RtdRequest
    {
        private readonly object m_pointInTime;

        public DateRtdRequest(Array parameters, int topicId, string expression)
            : base(topicId, expression)
        {
            var pointInTime = "last";
            // Date requests have no type argument, so the optional point in time sits at index 2
            // rather than 3.
            if (parameters.Length >= 3)
            {
                pointInTime = (string)parameters.GetValue(2);
            }

            m_pointInTime = pointInTime;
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
                Value = PointInTime.GetDate(series, m_pointInTime);
            }
            catch (ArgumentException)
            {
                Value = CvErr(Core.CvErrEnum.ErrValue);
            }
        }
    }
}
