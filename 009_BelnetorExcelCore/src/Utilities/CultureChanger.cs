using System;
using System.Globalization;
using System.Threading;

namespace Belnetor.Excel.Core.Utilities
{
    /// <summary>
    /// Switches the calling thread to the culture of the given locale id while Excel is called
    /// (the add-in uses 1033, so that Excel reads numbers and dates in the form the add-in writes
    /// them); the culture the thread had when the changer was made is the default system culture.
    /// </summary>
    public sealed class CultureChanger : ICultureChanger
    {
        private readonly CultureInfo m_culture;

        public CultureChanger(int lcid)
        {
            m_culture = CultureInfo.GetCultureInfo(lcid);
            DefaultSystemCulture = Thread.CurrentThread.CurrentCulture;
        }

        public CultureInfo DefaultSystemCulture { get; }

        public IDisposable ChangeCulture()
        {
            return new Restorer(m_culture);
        }

        /// <summary>
        /// Sets the culture on the thread that creates it and puts the previous one back on dispose.
        /// </summary>
        private sealed class Restorer : IDisposable
        {
            private readonly Thread m_thread = Thread.CurrentThread;
            private readonly CultureInfo m_previous;

            public Restorer(CultureInfo culture)
            {
                m_previous = m_thread.CurrentCulture;
                m_thread.CurrentCulture = culture;
            }

            public void Dispose()
            {
                m_thread.CurrentCulture = m_previous;
            }
        }
    }
}
