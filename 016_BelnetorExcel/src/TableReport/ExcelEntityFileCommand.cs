namespace Belnetor.Excel.TableReport
{
    using System;
    using System.Collections.Generic;
    using ZallaRen.Browse.Actions;
    using ZallaRen.Common;
    using ZallaRen.Common.Entities;
    using ZallaRen.Communication;
    using ZallaRen.ExcelEntityFiles;
    using ZallaRen.WpfClient.Modules.EntityFiles;

    /// <summary>
    /// Action command that downloads a row level report to the client and opens it locally.
    /// </summary>
    public sealed class ExcelEntityFileCommand : IActionCommand
    {
        private readonly IMimeTypeProvider m_excelMimeTypeProvider;
        private readonly IErrorSink m_errorSink;
        private readonly IDownloadExcelEntityFileController m_downloadController;
        private ExcelEntityFileDefinition m_definition;
        private IEnumerable<MetaAttributeCollection> m_metaCollections;

        /// <summary>
        /// Initializes a new instance of the <see cref="ExcelEntityFileCommand"/> class.
        /// </summary>
        /// <param name="downloadBinaryFileController">The file controller.</param>
        /// <param name="excelMimeTypeProvider">The provider of Excel mime type.</param>
        /// <param name="errorSink">The error sink.</param>
        public ExcelEntityFileCommand(IDownloadExcelEntityFileController downloadBinaryFileController, IMimeTypeProvider excelMimeTypeProvider, IErrorSink errorSink)
        {
            m_downloadController = downloadBinaryFileController;
            m_excelMimeTypeProvider = excelMimeTypeProvider;
            m_errorSink = errorSink;
        }

        /// <summary>
        /// Initializes the specified definition.
        /// </summary>
        /// <param name="definition">The definition.</param>
        /// <param name="metaCollections">The meta collections.</param>
        public ExcelEntityFileCommand Initialize(ExcelEntityFileDefinition definition, IEnumerable<MetaAttributeCollection> metaCollections)
        {
            m_metaCollections = metaCollections;
            m_definition = definition;
            return this;
        }

        /// <summary>
        /// Gets the name describing this action.
        /// </summary>
        string IActionCommand.ActionText
        {
            // Text and description come from the definition, so Initialize must be called before
            // the action is shown.
            get { return m_definition.Text; }
        }

        /// <summary>
        /// Gets the description.
        /// </summary>
        /// <value>
        /// The description.
        /// </value>
        string IActionCommand.ActionDescription
        {
            get { return m_definition.Description; }
        }

        /// <summary>
        /// Gets the identifier of the SelectionContext to be used to select which module this action should be grouped under. Can be null.
        /// </summary>
        /// <value>
        /// The action group id.
        /// </value>
        string IActionCommand.GroupId
        {
            get { return "financialstatement"; }
        }

        /// <summary>
        /// Gets the importance of the action, higher value = higher importance.
        /// </summary>
        /// <value>
        /// The importance.
        /// </value>
        int IActionCommand.Importance
        {
            get { return 0; }
        }

        /// <summary>
        /// Gets a value indicating whether this action supports action sources with SupportCreateNew set to <c>true</c>.
        /// </summary>
        /// <value>
        /// <c>true</c> if this action supports actions sources with the <see cref="IActionSource.SupportCreateNew"/> property set to <c>true</c>; otherwise, <c>false</c>.
        /// </value>
        bool IActionCommand.SupportCreateNew
        {
            get { return false; }
        }

        /// <summary>
        /// Executes the action.
        /// </summary>
        /// <param name="target">The target.</param>
        void IActionCommand.Execute(ActionTarget target)
        {
            foreach (MetaAttributeCollection meta in m_metaCollections)
            {
                string fileId;
                // Selections without the file attribute are skipped silently rather than reported.
                if (meta.TryGetFirstValue(m_definition.EntityFileAttribute, out fileId))
                {
                    string mimeType;

                    try
                    {
                        // Only ArgumentException is caught; any other exception from the provider
                        // or the download propagates to the caller.
                        mimeType = m_excelMimeTypeProvider.GetMimeTypeFromFileId(fileId);
                    }
                    catch (ArgumentException e)
                    {
                        // Reporting the error stops the whole loop, so files for later selections
                        // are not downloaded, while ones already started before it are kept.
                        m_errorSink.ReportError(e);
                        return;
                    }

                    // One download per selection carrying the attribute, so a multi-selection can
                    // open several files.
                    m_downloadController.DownloadFile(fileId, mimeType);
                }
            }
        }

        /// <summary>
        /// Determines whether this instance can execute the specified target.
        /// </summary>
        /// <param name="target">The target.</param>
        /// <returns>
        ///   <c>true</c> if this instance can execute the specified target; otherwise, <c>false</c>.
        /// </returns>
        bool IActionCommand.CanExecute(ActionTarget target)
        {
            // Always enabled; a selection without the file attribute simply does nothing on
            // execute.
            return true;
        }

        /// <summary>
        /// Begins the highlight.
        /// </summary>
        /// <param name="target">The target.</param>
        void IActionCommand.BeginHighlight(ActionTarget target)
        {
        }

        /// <summary>
        /// Ends the highlight.
        /// </summary>
        void IActionCommand.EndHighlight()
        {
        }
    }
}
