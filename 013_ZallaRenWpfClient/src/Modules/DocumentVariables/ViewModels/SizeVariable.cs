/*
 * A document variable holding a width and a height as doubles, both zero until set. Matching
 * builds a WPF Size from them and compares it with the argument. ValueFromField returns one
 * dimension picked by its property name.
 */
using System.Windows;
using ZallaRen.Analytics.Document;

namespace ZallaRen.WpfClient.Modules.DocumentVariables.ViewModels
{
    public class SizeVariable : DocumentVariable
    {
        private double m_width;

        [ManuscriptProperty("Width")]
        public double Width
        {
            get
            {
                return m_width;
            }
            set
            {
                UpdateProperty(ref m_width, value);
                
            }
        }

        private double m_height;

        [ManuscriptProperty("Height")]
        public double Height
        {
            get
            {
                return m_height;
            }
            set
            {
                UpdateProperty(ref m_height, value);
                
            }
        }

        /// <summary>
        /// A null or non-Size argument gives false. Width and height must both be exactly equal.
        /// </summary>
        public override bool Matches(object o)
        {
            var sizeO = o as Size?;
            // The Size constructor throws ArgumentException if either width or height is negative,
            // so Matches relies on both fields being zero or more.
            var size = new Size(m_width, m_height);
            bool fRetVal = sizeO.HasValue && sizeO.Value == size;
            return fRetVal;
        }

        public override VariableType InstanceType => VariableType.Size;

        public override string TypeName
        {
            get { return "Size"; }
        }

        public override object ValueFromField(System.Type type, string field)
        {
            // An unknown field name gives null, and the requested type plays no part.
            return field switch
            {
                nameof(Width) => Width,
                nameof(Height) => Height,
                _ => null
            };
        }
    }
}
