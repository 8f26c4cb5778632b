/*
 * Supplies one numeric value from a security's series to an Excel RTD cell. The cache expression
 * has the form "sec:{securityId}:{type}". The element at index 3, when present, picks the point in
 * time, and the default is "last".
 */
using System;
using System.Globalization;
using Belnetor.Excel.Core;
using ZallaRen.Common.Entities;

namespace Belnetor.Excel.Rtd
{
    internal class SecurityRtdRequest : RtdRequest
    {
        private readonly object m_pointInTime;

        public SecurityRtdRequest(Array parameters, int topicId, string securityId, string type)
            : base(topicId, string.Format(CultureInfo.CurrentCulture, "sec:{0}:{1}", securityId, type))
        {
            m_pointInTime = parameters.Length >= 4 ? parameters.GetValue(3) : "last";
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

                // A NaN value shows #N/A. An ArgumentException while reading the point in time
                // shows #VALUE! instead.
                Value = double.IsNaN(value) ? CvErr(CvErrEnum.ErrNA) : value;
            }
            catch (ArgumentException)
            {
                Value = CvErr(CvErrEnum.ErrValue);
            }
        }
    }
}
