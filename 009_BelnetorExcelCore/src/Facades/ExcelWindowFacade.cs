/*
 * Gives access to the Excel window the user is working in, found either from an embedded object's
 * client site or from a ribbon control's context, with the application source as the fallback.
 * ActiveSheet and ActiveCell read from that window when one was found, and otherwise from the
 * application's active sheet and cell. Dispose releases each COM reference the facade holds and
 * then forces a full garbage collection.
 */
using Belnetor.Excel.Core.Extensibility;
using Belnetor.Excel.Core.Facades;
using Belnetor.Excel.Core.Utilities;

using Microsoft.Office.Interop.Excel;
using Range = Microsoft.Office.Interop.Excel.Range;

using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace Belnetor.Excel.Core.Facades
{
    public sealed class ExcelWindowFacade : IExcelWindowFacade, IDisposable
    {
        private readonly Window m_window;
        private readonly IExcelApplicationSource m_applicationSource;
        private readonly _Worksheet m_sheet;
        private readonly object m_clientSite;
        private readonly IRibbonControl m_ribbonControl;

        /// <summary>Initializes a new instance of the <see cref="ExcelWindowFacade" /> class.</summary>
        /// <param name="applicationSource">The application source.</param>
        public ExcelWindowFacade([DisallowNull]IExcelApplicationSource applicationSource)
        {
            m_applicationSource = applicationSource ?? throw new ArgumentNullException(nameof(applicationSource));
        }

        public ExcelWindowFacade([DisallowNull]IExcelApplicationSource applicationSource, object clientSite)
            :this(applicationSource)
        {
            m_clientSite = clientSite;
            // ActiveSheet is read late-bound through dynamic; if the result is not a worksheet,
            // m_sheet stays null and no window is taken.
            m_sheet = ((dynamic)clientSite).ActiveSheet as _Worksheet;
            var app = m_sheet?.Application;
            if (app != null)
            {
                m_window = m_sheet.Application.ActiveWindow;
                // The application reference read into app is released once the active window has
                // been obtained.
                Marshal.ReleaseComObject(app);
            }
        }

        public ExcelWindowFacade([DisallowNull] IExcelApplicationSource applicationSource, [DisallowNull] IRibbonControl ribbonControl)
             : this(applicationSource)
        {
            m_ribbonControl = ribbonControl ?? throw new ArgumentNullException(nameof(ribbonControl));
            // If the ribbon context is not a Window, m_window stays null and the application
            // source answers ActiveSheet and ActiveCell.
            m_window = ribbonControl.Context as Window;
        }

        public _Worksheet ActiveSheet
        {
            get
            {
                if (m_window != null)
                {
                    return m_window.ActiveSheet;
                }
                else
                {
                    return m_applicationSource.ExcelApplication.ActiveSheet;
                }
            }
        }

        public _Application ExcelApplication => m_applicationSource.ExcelApplication;

        public Range ActiveCell
        {
            get
            {
                if (m_window != null)
                {
                    return m_window.ActiveCell;
                }
                else
                {
                    return m_applicationSource.ExcelApplication.ActiveCell;
                }
            }
        }

        public void Dispose()
        {
            if (m_window != null)
            {
                Marshal.ReleaseComObject(m_window);
            }

            if (m_sheet != null)
            {
                Marshal.ReleaseComObject(m_sheet);
            }

            if (m_clientSite != null)
            {
                Marshal.ReleaseComObject(m_clientSite);
            }

            if (m_ribbonControl != null)
            {
                Marshal.ReleaseComObject(m_ribbonControl);
            }

            // A blocking collection of every generation runs after the releases, so wrappers no
            // longer referenced are collected at once.
            GC.Collect(GC.MaxGeneration, GCCollectionMode.Forced);
        }
    }
}
