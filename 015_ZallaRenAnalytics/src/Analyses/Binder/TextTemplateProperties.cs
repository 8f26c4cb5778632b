/*
 * Holds a text block's fixed height, which starts as NaN. The setter validates its input itself
 * instead of using UpdateProperty.
 */
namespace ZallaRen.Analytics.Analyses.Binder
{
    using ZallaRen.Analytics.Document;
    using ZallaRen.Utilities;
    using System;

    public class TextTemplateProperties : PropertyChangedBase
    {

        private double m_height = Double.NaN;

        [ManuscriptProperty("Fixed height", Default = double.NaN)]
        public double Height
        {
            get
            {
                return m_height;
            }
            set
            {
                // The check and the notification run only when the value differs by IsEqualValue,
                // so setting an unchanged value neither throws nor notifies.
                if (!m_height.IsEqualValue(value))
                {
                    // Because a comparison with NaN is false, NaN passes this check. So 0 and -5
                    // throw, while NaN is accepted and restores the default.
                    if (value <= 0)
                    {
                        throw new ArgumentOutOfRangeException("value", value, "Must be greater than zero.");
                    }

                    m_height = value;
                    OnPropertyChanged("Height");
                }
            }
        }
    }
}
