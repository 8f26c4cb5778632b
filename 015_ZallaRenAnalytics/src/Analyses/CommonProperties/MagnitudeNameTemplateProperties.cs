/*
 * Maps a power-of-ten exponent to the word shown for that scale, such as 6 to "million", for
 * exponents in steps of three from -24 to 24. Each word is kept in a field initialised to its
 * English default, exposed as an editable ManuscriptProperty, and wrapped again by a virtual
 * Actual* property. GetNameForScale reads only the Actual* wrappers, so a subclass can override
 * one wrapper to change the returned name without changing the stored value. Exponents outside the
 * named set are handed to NumericalUtilities.GetScaleName.
 */
using ZallaRen.Common;
namespace ZallaRen.Analytics.Analyses.CommonProperties
{
    using System;

    using ZallaRen.Analytics.Document;
    using ZallaRen.Utilities;

    [ManuscriptGenerator]
    public class MagnitudeNameTemplateProperties 
        : PropertyChangedBase, IScaleMagnitudeNameProvider
    {
        /// <summary>
        /// Example: scale 6 reads ActualMillionName, which returns MillionName, "million" by
        /// default, and scale -3 gives "thousandth". Scale 0 gives an empty string, so an unscaled
        /// value gets no word. An exponent that is not one of the seventeen listed cases, such as 4
        /// or 27, takes the default branch.
        /// </summary>
        public string GetNameForScale(int scale)
        {
            string name;
            switch (scale)
            {
                // The negative cases cover fractional scales from 10^-24 up to 10^-3, one case for
                // every third exponent.
                case -24: name = ActualSeptillionthName; break;
                case -21: name = ActualSextillionthName; break;
                case -18: name = ActualQuintillionthName; break;
                case -15: name = ActualQuadrillionthName; break;
                case -12: name = ActualTrillionthName; break;
                case -9: name = ActualBillionthName; break;
                case -6: name = ActualMillionthName; break;
                case -3: name = ActualThousandthName; break;
                // Zero means no scaling, so the name is deliberately empty rather than a word.
                case 0:
                    name = String.Empty;
                    break;
                case 3:
                    name = ActualThousandName;
                    break;
                case 6:
                    name = ActualMillionName;
                    break;
                case 9:
                    name = ActualBillionName;
                    break;
                case 12:
                    name = ActualTrillionName;
                    break;
                case 15:
                    name = ActualQuadrillionName;
                    break;
                case 18:
                    name = ActualQuintillionName;
                    break;
                case 21:
                    name = ActualSextillionName;
                    break;
                case 24:
                    name = ActualSeptillionName;
                    break;
                // Covers both exponents inside the range that are not multiples of three, such as
                // 2, and exponents beyond ±24, such as 27 or -30.
                default:
                    name = NumericalUtilities.GetScaleName(scale);
                    break;
            }
            return name;
        }

        /// <summary>
        /// Each property and field pair below follows the same pattern: the field initialiser
        /// repeats the attribute's Default, so a fresh instance already matches the saved default,
        /// and the setter writes through UpdateProperty.
        /// </summary>
        [ManuscriptProperty(
            "The name to display for septillionth (10**-24) scale factor",
            Default = "septillionth")]
        public string SeptillionthName
        {
            get => m_septillionthName;
            set => this.UpdateProperty(ref m_septillionthName, value);
        }

        /// <summary>
        /// The field is declared after its property; declaration order has no effect on the initial
        /// value.
        /// </summary>
        private string m_septillionthName = "septillionth";

        [ManuscriptProperty(
            "The name to display for sextillionth (10**-21) scale factor",
            Default = "sextillionth")]
        public string SextillionthName
        {
            get => m_sextillionthName;
            set => this.UpdateProperty(ref m_sextillionthName, value);
        }

        private string m_sextillionthName = "sextillionth";

        [ManuscriptProperty(
            "The name to display for quintillionth (10**-18) scale factor",
            Default = "quintillionth")]
        public string QuintillionthName
        {
            get => m_quintillionthName;
            set => this.UpdateProperty(ref m_quintillionthName, value);
        }

        private string m_quintillionthName = "quintillionth";

        [ManuscriptProperty(
            "The name to display for quadrillionth (10**-15) scale factor",
            Default = "quadrillionth")]
        public string QuadrillionthName
        {
            get => m_quadrillionthName;
            set => this.UpdateProperty(ref m_quadrillionthName, value);
        }

        private string m_quadrillionthName = "quadrillionth";

        /// <summary>
        /// The blank line between the attribute and the property does not detach the attribute; it
        /// still applies to TrillionName.
        /// </summary>
        [ManuscriptProperty(
            "The name to display for trillionth (10**-12) scale factor",
            Default = "trillionth")]

        public string TrillionthName
        {
            get => m_trillionthName;
            set => this.UpdateProperty(ref m_trillionthName, value);
        }

        private string m_trillionthName = "trillionth";

        [ManuscriptProperty(
            "The name to display for billionth (10**-9) scale factor",
            Default = "billionth")]
        public string BillionthName
        {
            get => m_billionthName;
            set => this.UpdateProperty(ref m_billionthName, value);
        }

        private string m_billionthName = "billionth";

        [ManuscriptProperty(
            "The name to display for millionth (10**-6) scale factor",
            Default = "millionth")]
        public string MillionthName
        {
            get => m_millionthName;
            set => this.UpdateProperty(ref m_millionthName, value);
        }

        private string m_millionthName = "millionth";

        [ManuscriptProperty(
            "The name to display for thousandth (10**-3) scale factor",
            Default = "thousandth")]
        public string ThousandthName
        {
            get => m_thousandthName;
            set => this.UpdateProperty(ref m_thousandthName, value);
        }

        private string m_thousandthName = "thousandth";

        /// <summary>
        /// The positive scales follow the same pattern, with 10^3 up to 10^24 mapped to the
        /// thousand through septillion properties.
        /// </summary>
        [ManuscriptProperty(
            "The name to display for thousand (10**3) scale factor",
            Default = "thousand")]
        public string ThousandName
        {
            get => m_thousandName;
            set => this.UpdateProperty(ref m_thousandName, value);
        }

        private string m_thousandName = "thousand";

        [ManuscriptProperty(
            "The name to display for million (10**6) scale factor",
            Default = "million")]
        public string MillionName
        {
            get => m_millionName;
            set => this.UpdateProperty(ref m_millionName, value);
        }

        private string m_millionName = "million";

        [ManuscriptProperty(
            "The name to display for billion (10**9) scale factor",
            Default = "billion")]
        public string BillionName
        {
            get => m_billionName;
            set => this.UpdateProperty(ref m_billionName, value);
        }

        private string m_billionName = "billion";

        [ManuscriptProperty(
            "The name to display for trillion (10**12) scale factor",
            Default = "trillion")]
        public string TrillionName
        {
            get => m_trillionName;
            set => this.UpdateProperty(ref m_trillionName, value);
        }

        private string m_trillionName = "trillion";

        [ManuscriptProperty(
            "The name to display for quadrillion (10**15) scale factor",
            Default = "quadrillion")]
        public string QuadrillionName
        {
            get => m_quadrillionName;
            set => this.UpdateProperty(ref m_quadrillionName, value);
        }

        private string m_quadrillionName = "quadrillion";

        [ManuscriptProperty(
            "The name to display for quintillion (10**18) scale factor",
            Default = "quintillion")]
        public string QuintillionName
        {
            get => m_quintillionName;
            set => this.UpdateProperty(ref m_quintillionName, value);
        }

        private string m_quintillionName = "quintillion";

        [ManuscriptProperty(
            "The name to display for sextillion (10**21) scale factor",
            Default = "sextillion")]
        public string SextillionName
        {
            get => m_sextillionName;
            set => this.UpdateProperty(ref m_sextillionName, value);
        }

        private string m_sextillionName = "sextillion";

        [ManuscriptProperty(
            "The name to display for septillion (10**24) scale factor",
            Default = "septillion")]
        public string SeptillionName
        {
            get => m_septillionName;
            set => this.UpdateProperty(ref m_septillionName, value);
        }

        private string m_septillionName = "septillion";

        /// <summary>
        /// The Actual* properties are virtual pass-throughs: get reads the matching stored property
        /// and set writes it, so assigning through a wrapper goes through the same UpdateProperty
        /// path. They are the only members GetNameForScale consults.
        /// </summary>
        public virtual string ActualSeptillionthName
        {
            get => SeptillionthName;
            set => SeptillionthName = value;
        }


        public virtual string ActualSextillionthName
        {
            get => SextillionthName;
            set => SextillionthName = value;
        }

        public virtual string ActualQuintillionthName
        {
            get => QuintillionthName;
            set => QuintillionthName = value;
        }

        public virtual string ActualQuadrillionthName
        {
            get => QuadrillionthName;
            set => QuadrillionthName = value;
        }

        public virtual string ActualTrillionthName
        {
            get => TrillionthName;
            set => TrillionthName = value;
        }

        public virtual string ActualBillionthName
        {
            get => BillionthName;
            set => BillionthName = value;
        }

        public virtual string ActualMillionthName
        {
            get => MillionthName;
            set => MillionthName = value;
        }

        public virtual string ActualThousandthName
        {
            get => ThousandthName;
            set => ThousandthName = value;
        }

        /// <summary>
        /// From here on, the wrappers cover the positive scales and are used by the cases 3 through
        /// 24.
        /// </summary>
        public virtual string ActualThousandName
        {
            get => ThousandName;
            set => ThousandName = value;
        }

        public virtual string ActualMillionName
        {
            get => MillionName;
            set => MillionName = value;
        }

        public virtual string ActualBillionName
        {
            get => BillionName;
            set => BillionName = value;
        }

        public virtual string ActualTrillionName
        {
            get => TrillionName;
            set => TrillionName = value;
        }

        public virtual string ActualQuadrillionName
        {
            get => QuadrillionName;
            set => QuadrillionName = value;
        }

        public virtual string ActualQuintillionName
        {
            get => QuintillionName;
            set => QuintillionName = value;
        }

        public virtual string ActualSextillionName
        {
            get => SextillionName;
            set => SextillionName = value;
        }

        public virtual string ActualSeptillionName
        {
            get => SeptillionName;
            set => SeptillionName = value;
        }
    }
}
