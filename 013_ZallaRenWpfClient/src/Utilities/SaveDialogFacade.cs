/*
 * Adapts a Win32 SaveFileDialog to the save and generic file dialog interfaces. Property accessors
 * forward straight to a dialog that is created lazily on first use, while filters are collected in
 * a separate list that callers fill through Filter. Only when ShowDialog runs are those filters
 * flattened into the dialog's pipe-separated Filter string, after which the injected modal host
 * displays the dialog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.SDK.Samples.VistaBridge.Library;
using Microsoft.Win32;

namespace ZallaRen.WpfClient.Utilities
{
    public sealed class SaveDialogFacade : ISaveDialogFacade, IFileDialogFacade
    {
        private readonly IModalDialogHost m_dialogHost;
        /// <summary>
        /// Lazy delays building the dialog until a property or ShowDialog first reads Value, and
        /// every later access reuses that same instance.
        /// </summary>
        private readonly Lazy<SaveFileDialog> m_dialog = new Lazy<SaveFileDialog>(() => new SaveFileDialog());
        /// <summary>
        /// Handed out as-is through Filter, so additions made by callers only reach the dialog when
        /// ShowDialog next rebuilds the filter string.
        /// </summary>
        private readonly IList<DialogFilter> m_filters = new List<DialogFilter>();

        public SaveDialogFacade(IModalDialogHost dialogHost)
        {
            m_dialogHost = dialogHost;
        }

        bool IFileDialogFacade.AddExtension
        {
            get => m_dialog.Value.AddExtension;
            set => m_dialog.Value.AddExtension = value;
        }

        IList<DialogFilter> IFileDialogFacade.Filter => m_filters;

        string IFileDialogFacade.DefaultExtension
        {
            get => m_dialog.Value.DefaultExt;
            set => m_dialog.Value.DefaultExt = value;
        }

        string IFileDialogFacade.Title
        {
            get => m_dialog.Value.Title;
            set => m_dialog.Value.Title = value;
        }

        string IFileDialogFacade.InitialDirectory
        {
            get => m_dialog.Value.InitialDirectory;
            set => m_dialog.Value.InitialDirectory = value;
        }

        string IFileDialogFacade.DefaultDirectory
        {
            // There is no WPF equivalent to this property.
            get => string.Empty;
            // There is no WPF equivalent to this property.
            set { }
        }

        string IFileDialogFacade.FileName
        {
            get => m_dialog.Value.FileName;
            set => m_dialog.Value.FileName = value;
        }

        bool ISaveDialogFacade.OverwritePrompt
        {
            get => m_dialog.Value.OverwritePrompt;
            set => m_dialog.Value.OverwritePrompt = value;
        }

        bool IFileDialogFacade.ShowDialog()
        {
            // The filter string is in the following format expected by WPF:
            //   filterName1 | filterExtensions1 | filterName2 | filterExtensions2
            m_dialog.Value.Filter = string.Join("|", m_filters.Select(filter =>
                $"{filter}|{GetDisplayExtensionList(filter.Extensions)}"
                ).ToArray());

            // A null result from the host is reported as false, the same as a cancelled dialog.
            return m_dialogHost.ShowDialog(m_dialog.Value) ?? false;
        }

        private static string GetDisplayExtensionList(IEnumerable<string> extensions)
        {
            var extensionList = new System.Text.StringBuilder();

            foreach (string extension in extensions)
            {
                // Writing the separator only once something is already appended keeps it between
                // entries, e.g. "png", "jpg" gives "*.png;*.jpg", and no extensions gives an empty
                // string.
                if (extensionList.Length > 0)
                    extensionList.Append(';');

                extensionList.Append("*.");
                extensionList.Append(extension);
            }

            return extensionList.ToString();
        }
    }
}
