/*
 * A document variable describing a font through six settings: family, size, style, weight, stretch
 * and unit. Each is stored through UpdateProperty and declared with a ManuscriptProperty
 * attribute. Matching compares only the family. ValueFromField returns one setting chosen by its
 * property name, so callers read the font field by field rather than as one object.
 */
using System.Windows;
using System.Windows.Media;
using ZallaRen.Analytics;
using ZallaRen.Analytics.Document;

namespace ZallaRen.WpfClient.Modules.DocumentVariables.ViewModels
{
    public class FontVariable : DocumentVariable
    {
        /// <summary>
        /// Most starting values mirror the Default in the attribute that follows them: Arial, size
        /// 8, Normal style, Normal weight, Medium stretch.
        /// </summary>
        private FontFamily m_family = new FontFamily("Arial");
        [ManuscriptProperty("Family", Default = "Arial")]
        public FontFamily Family
        {
            get
            {
                return m_family;
            }
            set
            {
                UpdateProperty(ref m_family, value);
            }
        }

        private double m_size = 8;

        [ManuscriptProperty("Size", Default = 8d)]
        public double Size
        {
            get
            {
                return m_size;
            }
            set
            {
                UpdateProperty(ref m_size, value);
            }
        }

        private FontStyle m_style = FontStyles.Normal;

        [ManuscriptProperty("Style", Default = "Normal")]
        public FontStyle Style
        {
            get
            {
                return m_style;
            }
            set
            {
                UpdateProperty(ref m_style, value);
            }
        }

        private FontWeight m_weight = FontWeights.Normal;

        [ManuscriptProperty("Weight", Default = "Normal")]
        public FontWeight Weight
        {
            get
            {
                return m_weight;
            }
            set
            {
                UpdateProperty(ref m_weight, value);
            }
        }

        private FontStretch m_stretch = FontStretches.Medium;

        [ManuscriptProperty("Stretch", Default = "Medium")]
        public FontStretch Stretch
        {
            get
            {
                return m_stretch;
            }
            set
            {
                UpdateProperty(ref m_stretch, value);
            }
        }

        /// <summary>
        /// There is no initializer, so a new instance holds FontUnit's zero value until the
        /// property is set.
        /// </summary>
        private FontUnit m_unit;

        [ManuscriptProperty("Unit", Default = FontUnit.Point)]
        public FontUnit Unit
        {
            get { return m_unit; }
            set { UpdateProperty(ref m_unit, value); }
        }

        public override string TypeName
        {
            get { return "Font"; }
        }

        /// <summary>
        /// Only the family takes part in matching; size, style, weight, stretch and unit are
        /// ignored. Any argument that is not a FontFamily does not match.
        /// </summary>
        public override bool Matches(object o)
        {
            return o is FontFamily familyO && Family.Equals(familyO);
        }

        public override VariableType InstanceType => VariableType.Font;

        public override object ValueFromField(System.Type type, string field)
        {
            // Keys are the property names via nameof, so renaming a property changes the accepted
            // field name. An unknown field gives null, and the requested type is not used.
            return field switch
            {
                nameof(Family) => Family,
                nameof(Size) => Size,
                nameof(Style) => Style,
                nameof(Weight) => Weight,
                nameof(Stretch) => Stretch,
                nameof(Unit) => Unit,
                _ => null
            };
        }
    }
}
