/*
 * Code-behind for the SVG debug export dialog. Constructing it loads the component defined in its
 * markup.
 */
using ZallaRen;
using ZallaRen.WpfClient.Controls;
using System;

namespace Belnetor.MainApp.DebugToys.SvgDebugExport
{
    public sealed partial class SvgDebugExportDialog
    {
        public SvgDebugExportDialog(IResolver resolver)
        {
            InitializeComponent();
        }

        private void Dialog_Closed(object sender, EventArgs e)
        {
        }
    }
}
