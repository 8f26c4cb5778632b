/*
 * Turns a company request into one number. The base receives the expression
 * "co:{companyId}:{type}", so the expression is never empty. SetValue takes a single point from
 * the delivered Series through PointInTime.GetValue. A NaN becomes #N/A and an ArgumentException
 * becomes #VALUE!.
 */
namespace Belnetor.Excel.Rtd
{
    using System;
    using System.Globalization;
    using ZallaRen.Common.Entities;

    internal class CompanyRtdRequest : RtdRequest
    {
        private readonly object m_pointInTime;

        public CompanyRtdRequest(Array parameters, int topicId, string companyId, string type)
            : base(topicId, string.Format(CultureInfo.CurrentCulture, "co:{0}:{1}", companyId, type))
        {
            var pointInTime = "last";
            
            // The point in time is the optional fourth element, after the type at index 2, and
            // defaults to "last".
            if (parameters.Length >= 4)
            {
                pointInTime = (string)parameters.GetValue(3);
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
                var value = PointInTime.GetValue(series, m_pointInTime);

                Value = double.IsNaN(value) ? CvErr(Core.CvErrEnum.ErrNA) : (object)value;
            }
            catch (ArgumentException)
            {
                Value = CvErr(Core.CvErrEnum.ErrValue);
            }
        }
    }
}
