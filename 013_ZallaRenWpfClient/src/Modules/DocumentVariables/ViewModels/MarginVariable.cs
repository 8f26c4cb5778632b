/*
 * A document variable holding a margin as four separate doubles (left, top, right, bottom), each
 * zero until set. Matching rebuilds a WPF Thickness from the four fields and compares it with the
 * argument. ValueFromField returns a single side chosen by its property name.
 */
using System.Windows;
using ZallaRen.Analytics.Document;

namespace ZallaRen.WpfClient.Modules.DocumentVariables.ViewModels
{
    public class MarginVariable : DocumentVariable
    {
        private double m_left;

        [ManuscriptProperty("Left")]
        public double Left
        {
            get
            {
                return m_left;
            }
            set
            {
                UpdateProperty(ref m_left, value);
                
            }
        }

        private double m_top;

        [ManuscriptProperty("Top")]
        public double Top
        {
            get
            {
                return m_top;
            }
            set
            {
                UpdateProperty(ref m_top, value);
                
            }
        }

        private double m_right;

        [ManuscriptProperty("Right")]
        public double Right
        {
            get
            {
                return m_right;
            }
            set
            {
                UpdateProperty(ref m_right, value);
                
            }
        }

        private double m_bottom;

        [ManuscriptProperty("Bottom")]
        public double Bottom
        {
            get
            {
                return m_bottom;
            }
            set
            {
                UpdateProperty(ref m_bottom, value);
            }
        }

        /// <summary>
        /// A null or non-Thickness argument gives false. All four sides must equal exactly, as
        /// doubles.
        /// </summary>
        public override bool Matches(object o)
        {
            // The nullable cast yields null instead of throwing when o is null or is not a boxed
            // Thickness, so the HasValue check below covers both cases.
            var thicknessO = o as Thickness?;
            // The Thickness constructor takes left, top, right, bottom in that order, which
            // matches the fields passed here.
            var thickness = new Thickness(m_left, m_top, m_right, m_bottom);
            var fRetVal = thicknessO.HasValue && thicknessO.Value == thickness;
            return fRetVal;
        }

        public override VariableType InstanceType => VariableType.Margin;

        public override string TypeName
        {
            get { return "Margin"; }
        }

        public override object ValueFromField(System.Type type, string field)
        {
            // Each side is returned on its own. An unknown field name gives null, and the
            // requested type is not consulted.
            return field switch
            {
                nameof(Left) => Left,
                nameof(Top) => Top,
                nameof(Right) => Right,
                nameof(Bottom) => Bottom,
                _ => null
            };
        }
    }
}
