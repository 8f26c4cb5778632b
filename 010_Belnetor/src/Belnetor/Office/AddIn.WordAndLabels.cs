// Ignore Spelling: Quanovel

using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;
using Belnetor.Office.Extensibility;
using Microsoft.Office.Core;
using Constants = Microsoft.Office.Interop.Excel.Constants;
using MS = Microsoft.Office.Interop;

namespace Belnetor.Office
{
    public sealed partial class AddIn
    {
        /// <summary>
        /// A null label means no refresh is running, so the default caption is shown. Each of the
        /// two refresh buttons shows its own label while PowerPoint slides are refreshed.
        /// </summary>
        public string OnGetLabel(IRibbonControl control)
        {
            if (control.Id == "MBRefreshAndCheckButton")
            {
                return m_checkLabel ?? "Refresh and check";
            }
            return m_refreshLabel ?? "Refresh charts";
        }

        void InitializeWord()
        {
            try
            {
                // Host versions below 12 have no ribbon and get a command bar menu instead. For
                // example, "11.0" parses to 11 with NumberStyles.Any and the invariant culture; a
                // version string that fails to parse falls to the message box.
                if (int.Parse(WordApplication.Version, NumberStyles.Any, CultureInfo.InvariantCulture) < 12)
                {
                    this.CreateNoneRibbonMenu(WordApplication.CommandBars);
                }
                // Auto-protect re-protects the embedded objects on every selection change.
                WordApplication.WindowSelectionChange += WordApplication_WindowSelectionChange;
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message, "Error in Quanovel office add-in");
            }
        }
    }
}
