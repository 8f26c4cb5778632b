/*
 * Wraps an Excel Names collection so names can be added for a range facade and looked up as
 * INameFacade objects, each exposing the name's text, the range it refers to, and deletion.
 */
using Microsoft.Office.Interop.Excel;

namespace Belnetor.Excel.Core.Facades
{
    public sealed class ExcelNamesFacade : IExcelNamesFacade
    {
        /// <summary>
        /// Type.Missing is passed for every optional argument of Names.Add so Excel applies its
        /// defaults.
        /// </summary>
        private static readonly object Missing = System.Type.Missing;
        private readonly Names m_names;

        public ExcelNamesFacade(Names names)
        {
            m_names = names;
        }

        void IExcelNamesFacade.Add(string name, IExcelRangeFacade rangeFacade)
        {
            // The range's underlying COM object is given as the RefersTo argument.
            m_names.Add(name, rangeFacade.ComObject, Missing, Missing, Missing, Missing, Missing, Missing, Missing, Missing, Missing);
        }

        INameFacade IExcelNamesFacade.Item(string identifier)
        {
            return new ExcelName(m_names.Item(identifier));
        }

        private sealed class ExcelName : INameFacade
        {
            private readonly Name m_name;

            public ExcelName(Name name)
            {
                m_name = name;
            }

            string INameFacade.Name => m_name.Name;

            IExcelRangeFacade INameFacade.RefersToRange => new ExcelRangeFacade(m_name.RefersToRange);

            void INameFacade.Delete()
            {
                m_name.Delete();
            }
        }
    }
}
