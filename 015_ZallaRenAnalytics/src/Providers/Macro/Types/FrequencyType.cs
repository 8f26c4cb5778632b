/*
 * Registers SeriesCalendarFrequency as a comparable macro type in the System namespace and marks
 * it as the attribute type named Frequency.
 */
using ZallaRen.Common.Entities;

namespace ZallaRen.Analytics.Providers.Macro.Types
{
    public class FrequencyType : ComparableDotNetType<SeriesCalendarFrequency>, IAttributeType
    {
        #region Public Constructors

        public FrequencyType() : base("System", "AttributeTypes.Frequency")
        {
        }

        #endregion

        #region Public Properties

        public string AttributeName => "Frequency";

        #endregion
    }
}
