/*
 * Downloads the Excel entity files that are referenced by a set of metadata attribute collections.
 * Initialize must be called after construction to supply the file definition and the collections;
 * Execute reads both. Each collection that holds the definition's attribute yields a file id. That
 * id is mapped to a MIME type and then passed to the download controller.
 */
using System;
using System.Collections.Generic;
using ZallaRen.Browse.Actions;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Communication;
using ZallaRen.ExcelEntityFiles;
using ZallaRen.UsageStatistics;
using ZallaRen.WpfClient.Modules.EntityFiles;

namespace Belnetor.MainApp.Modules.BrowseActivity.Actions
{
    public sealed class ExcelEntityFileCommand : IActionCommand
    {
        private readonly IErrorSink m_errorSink;
        private readonly IUsageCounter m_usageCounter;
        private readonly IMimeTypeProvider m_excelMimeTypeProvider;
        private readonly IDownloadExcelEntityFileController m_downloadController;
        private ExcelEntityFileDefinition m_definition;
        private IEnumerable<MetaAttributeCollection> m_metaCollections;

        public ExcelEntityFileCommand(IDownloadExcelEntityFileController downloadBinaryFileController, IMimeTypeProvider excelMimeTypeProvider, IErrorSink errorSink, IUsageCounter usageCounter)
        {
            m_downloadController = downloadBinaryFileController;
            m_excelMimeTypeProvider = excelMimeTypeProvider;
            m_errorSink = errorSink;
            m_usageCounter = usageCounter;
        }

        /// <summary>
        /// Returns this so it can be chained straight after construction. Until it is called, the
        /// definition and the collections are null and every member that reads them fails.
        /// </summary>
        public ExcelEntityFileCommand Initialize(ExcelEntityFileDefinition definition, IEnumerable<MetaAttributeCollection> metaCollections)
        {
            m_metaCollections = metaCollections;
            m_definition = definition;
            return this;
        }

        string IActionCommand.ActionText => m_definition.Text;

        string IActionCommand.ActionDescription => m_definition.Description;

        string IActionCommand.GroupId => "financialstatement";

        int IActionCommand.Importance => 0;

        bool IActionCommand.SupportCreateNew => false;

        void IActionCommand.Execute(ActionTarget target)
        {
            // Collections without the attribute are skipped without notice.
            foreach (var attributeCollection in m_metaCollections)
            {
                string fileId;
                if (attributeCollection.TryGetFirstValue(m_definition.EntityFileAttribute, out fileId))
                {
                    string mimeType;
                    try
                    {
                        mimeType = m_excelMimeTypeProvider.GetMimeTypeFromFileId(fileId);
                    }
                    catch (ArgumentException ex)
                    {
                        // A bad file id stops the whole loop: it is reported, and the remaining
                        // collections and the usage counter are skipped. Downloads already started
                        // for earlier collections are not undone.
                        m_errorSink.ReportError(ex);
                        return;
                    }

                    m_downloadController.DownloadFile(fileId, mimeType);
                }
            }

            // The usage counter is reached once per run, even when no collection held a file id.
            m_usageCounter.Increment("MainApp.Actions.ExcelEntityFile");
        }

        bool IActionCommand.CanExecute(ActionTarget target) => true;

        void IActionCommand.BeginHighlight(ActionTarget target)
        {
            // Empty
        }

        void IActionCommand.EndHighlight()
        {
            // Empty
        }
    }
}
