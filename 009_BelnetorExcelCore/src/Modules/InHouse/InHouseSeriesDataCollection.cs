/*
 * Holds series data items in insertion order, exposing only adding, counting and enumeration.
 */
using System.Collections.Generic;

namespace Belnetor.Excel.Core.Modules.InHouse
{
    public sealed class InHouseSeriesDataCollection : IEnumerable<InHouseSeriesData>
    {
        /// <summary>
        /// Both enumerators return this list's enumerator, so an Add during a foreach makes the
        /// next step throw.
        /// </summary>
        private readonly List<InHouseSeriesData> m_inhousedata = new List<InHouseSeriesData>();

        public void Add(InHouseSeriesData inHouseData)
        {
            m_inhousedata.Add(inHouseData);
        }

        public int Count => m_inhousedata.Count;

        IEnumerator<InHouseSeriesData> IEnumerable<InHouseSeriesData>.GetEnumerator()
        {
            return m_inhousedata.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return m_inhousedata.GetEnumerator();
        }
    }
}
