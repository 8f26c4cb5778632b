/*
 * Lets the user pick a file, filtered to .txt and .tsv or all files, and reads it into rows of
 * cells for the custom weight import. ImportFile takes a new dialog from the factory and
 * configures it. On confirmation it reads the file line by line, splitting each non-empty line on
 * StringConstants.TabSeparator. It returns null when the dialog is cancelled, the path is empty or
 * opening fails, after reporting the failure.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ZallaRen.Common;
using ZallaRen.Utilities;
using ZallaRen.WpfClient.Utilities;

namespace Belnetor.MainApp.Documents
{
    public sealed class IndexBuilderImportFileHandler : IIndexBuilderImportFileHandler
    {
        private readonly IErrorSink m_errorSink;
        private readonly IFileAccessor m_fileAccessor;
        private readonly Func<IOpenDialogFacade> m_openDialogFacade;

        public IndexBuilderImportFileHandler(
            IErrorSink errorSink,
            IFileAccessor fileAccessor,
            Func<IOpenDialogFacade> openDialogFacade)
        {
            m_errorSink = errorSink;
            m_fileAccessor = fileAccessor;
            m_openDialogFacade = openDialogFacade;
        }

        private static void ConfigureOpenFileDialog(IOpenDialogFacade openDialogFacade)
        {
            openDialogFacade.Filter.Add(new DialogFilter("Import documents", "*.txt;*.tsv"));
            openDialogFacade.Filter.Add(new DialogFilter("All files", "*.*"));
            openDialogFacade.Title = "Open";
            openDialogFacade.ValidateNames = true;
        }

        IndexBuilderCustomWeightImportDefinition IIndexBuilderImportFileHandler.ImportFile()
        {
            var openDialogFacade = m_openDialogFacade();
            ConfigureOpenFileDialog(openDialogFacade);
            // Cancelling returns null, so callers must check for null before reading HasContent.
            if (!openDialogFacade.ShowDialog())
                return null;

            var filePath = openDialogFacade.FileName;
            if (string.IsNullOrEmpty(filePath))
                return null;
            
            // Blank lines are skipped, so each stored row has at least one cell. A file of only
            // blank lines still yields a definition, with HasContent false.
            IList<IList<string>> content = new List<IList<string>>();

            try
            {
                using (var stream = m_fileAccessor.Open(filePath, true, true))
                using (var reader = new StreamReader(stream))
                    while (!reader.EndOfStream)
                    {
                        var line = reader.ReadLine();
                        if (string.IsNullOrEmpty(line))
                            continue;

                        content.Add(line.Split(StringConstants.TabSeparator));
                    }

                return new IndexBuilderCustomWeightImportDefinition(content);
            }
            catch (SharingIOException e)
            {
                m_errorSink.ReportUserError(e, "Unable to open file, it seems to be locked for reading by another user or application.");
                return null;
            }
            catch (IOException e)
            {
                m_errorSink.ReportError(e, "Unable to open file.");
                return null;
            }
        }
    }
}
