/*
 * Wraps a lazily created Win32 OpenFileDialog behind IOpenDialogFacade, with a WinForms
 * FolderBrowserDialog used instead when FoldersOnly is set. Most properties pass straight through
 * to the lazy dialog. Filters are kept in a list and turned into the dialog's Filter string only
 * when ShowDialog runs. In folder mode, the chosen path is stored in m_selectedDirectory and
 * returned through FileName.
 */
namespace ZallaRen.WpfClient.Utilities
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using Microsoft.SDK.Samples.VistaBridge.Library;
    using Microsoft.Win32;
    using SWF = System.Windows.Forms;

    public sealed class OpenDialogFacade : IOpenDialogFacade
    {
        private readonly IModalDialogHost m_dialogHost;
        private bool m_foldersOnly;
        private string m_selectedDirectory;
        /// <summary>
        /// The file dialog is created on first property access, so folder-only use still creates it
        /// when Title is read for the description.
        /// </summary>
        private readonly Lazy<OpenFileDialog> m_dialog = new Lazy<OpenFileDialog>(() => new OpenFileDialog());
        private readonly IList<DialogFilter> m_filters = new List<DialogFilter>();

        public OpenDialogFacade(IModalDialogHost dialogHost)
        {
            this.m_dialogHost = dialogHost;
        }

        bool IFileDialogFacade.AddExtension { get => this.m_dialog.Value.AddExtension; set => this.m_dialog.Value.AddExtension = value; }

        IList<DialogFilter> IFileDialogFacade.Filter => this.m_filters;

        string IFileDialogFacade.DefaultExtension { get => this.m_dialog.Value.DefaultExt; set => this.m_dialog.Value.DefaultExt = value; }

        IReadOnlyList<string> IOpenDialogFacade.FileNames => this.m_dialog.Value.FileNames;

        string IFileDialogFacade.Title { get => this.m_dialog.Value.Title; set => this.m_dialog.Value.Title = value; }

        bool IOpenDialogFacade.Multiselect { get => this.m_dialog.Value.Multiselect; set => this.m_dialog.Value.Multiselect = value; }

        bool IOpenDialogFacade.ValidateNames { get => this.m_dialog.Value.ValidateNames; set => this.m_dialog.Value.ValidateNames = value; }

        bool IOpenDialogFacade.FoldersOnly { get => this.m_foldersOnly; set => this.m_foldersOnly = value; }

        string IFileDialogFacade.InitialDirectory { get => this.m_dialog.Value.InitialDirectory; set => this.m_dialog.Value.InitialDirectory = value; }

        /// <summary>
        /// The default directory is not stored: reads return empty and writes are discarded.
        /// </summary>
        string IFileDialogFacade.DefaultDirectory { get => string.Empty; set { } }

        string IFileDialogFacade.FileName
        {
            // In folder mode FileName returns the last folder chosen, or null after a cancel,
            // instead of the file dialog's value.
            get => this.m_foldersOnly ? this.m_selectedDirectory : this.m_dialog.Value.FileName;
            set => this.m_dialog.Value.FileName = value;
        }

        bool IFileDialogFacade.ShowDialog()
        {
            if (this.m_foldersOnly)
            {
                return this.ShowFolderBrowserDialog();
            }

            // Each filter's text is joined to its patterns with "|", and the filters are joined
            // with "|". For extensions txt and log, the patterns are "*.txt;*.log".
            this.m_dialog.Value.Filter = string.Join("|", this.m_filters
                .Select(filter => filter + "|" + GetDisplayExtensionList(filter.Extensions)).ToArray());
            // A null result from the host counts as not confirmed.
            return this.m_dialogHost.ShowDialog(this.m_dialog.Value) ?? false;
        }

        private bool ShowFolderBrowserDialog()
        {
            // The result is cleared first, so a cancelled browse does not return the previous
            // folder.
            this.m_selectedDirectory = null;

            using (var dialog = new SWF.FolderBrowserDialog())
            {
                dialog.Description = this.m_dialog.Value.Title;
                dialog.ShowNewFolderButton = true;

                if (dialog.ShowDialog() == SWF.DialogResult.OK)
                {
                    this.m_selectedDirectory = dialog.SelectedPath;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Each extension becomes "*.ext", separated by ';'. An empty sequence gives an empty
        /// string.
        /// </summary>
        private static string GetDisplayExtensionList(IEnumerable<string> extensions)
        {
            var buffer = new StringBuilder();

            foreach (var extension in extensions)
            {
                if (buffer.Length > 0)
                {
                    buffer.Append(';');
                }

                buffer.Append("*.");
                buffer.Append(extension);
            }

            return buffer.ToString();
        }
    }
}
