/*
 * Runs a batch of calculation tasks for one embedded data item, then stores that item's settings
 * in an OLE object on the sheet. The public PerformTasks creates the object on first use and
 * updates it on later calls. It then shows the progress dialog over the tasks queued in the entity
 * data store and serializes the embedded data into the object's data store. OleObject is kept
 * between calls, and the store's task list is emptied after every run, so each call sees only the
 * tasks queued since the previous one.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Linq;
using Belnetor.Excel.Core.EmbeddedDataStore;
using Belnetor.Excel.Core.Facades;
using Belnetor.Excel.Core.Utilities;
using Belnetor.Excel.EmbeddedDataStore;
using Belnetor.Excel.Modules.SelectSeriesBrowser;
using ZallaRen;
using ZallaRen.Common;
using ZallaRen.UsageStatistics;
using ZallaRen.WpfClient.OLE.ExcelEmbeddedDataStore;

namespace Belnetor.Excel.Modules.Overview
{
    public sealed class TaskPerformer
    {
        private readonly IEntityDataStore m_dataStore;
        private readonly IExcelApplicationFacade m_excelApplicationFacade;
        private readonly IResolver m_resolver;
        private readonly IUsageCounter m_usageCounter;
        private readonly ICultureChanger m_cultureChanger;
        private readonly IErrorSink m_errorSink;

        public TaskPerformer(ICultureChanger cultureChanger, IResolver resolver, IUsageCounter usageCounter, IExcelApplicationFacade excelApplicationFacade, IEntityDataStore dataStore, IErrorSink errorSink)
        {
            m_cultureChanger = cultureChanger;
            m_resolver = resolver;
            m_usageCounter = usageCounter;
            m_excelApplicationFacade = excelApplicationFacade;
            m_dataStore = dataStore;
            m_errorSink = errorSink;
        }

        public IOleObjectFacade OleObject { get; set; }

        /// <summary>
        /// Returns true only when the progress dialog returns true; a null or false result, or a
        /// UserErrorException, gives false. The culture change wraps the whole run. The finally
        /// block restores screen updating and clears the task list even when the dialog throws, but
        /// the data is then not embedded.
        /// </summary>
        public bool PerformTasks(IEmbeddedData embeddedData, IExcelWindowFacade window)
        {
            bool value = false;
            try
            {
                using (m_cultureChanger.ChangeCulture())
                {
                    if (OleObject == null)
                    {
                        OleObject = m_dataStore.CreateDataStore(embeddedData, window);
                    }
                    else
                    {
                        m_dataStore.UpdateDataStore(OleObject, embeddedData);
                    }
                    try
                    {
                        m_excelApplicationFacade.AddWorkbookIfMissing();
                        m_excelApplicationFacade.ScreenUpdating = false;
                        bool? dialogResult = PerformTasks(embeddedData, window, m_dataStore.Tasks);
                        if (dialogResult.HasValue)
                        {
                            value = dialogResult.Value;
                        }
                        // Runs whatever the dialog returned, as long as it returned normally.
                        EmbeddDataToOleObject(embeddedData);
                    }
                    finally
                    {
                        m_excelApplicationFacade.ScreenUpdating = true;
                        m_dataStore.Tasks.Clear();
                    }
                }
            }
            catch (UserErrorException e)
            {
                m_errorSink.ReportUserError(e);
            }
            return value;
        }

        /// <summary>
        /// Does nothing when the OLE object has no data store, and the name fields are then left
        /// unset. Otherwise the data is saved under a root element named by XmlRootName and stored
        /// as one unformatted XML string.
        /// </summary>
        private void EmbeddDataToOleObject(IEmbeddedData embeddedData)
        {
            IEmbeddedDataStore dataStore = OleObject.DataStore;
            if (dataStore != null)
            {
                embeddedData.DataStoreName = OleObject.Name;
                embeddedData.DataStoreSheetName = OleObject.Parent.Name;
                XDocument xDocument = new XDocument();
                xDocument.Add(new XElement(embeddedData.XmlRootName));
                embeddedData.SaveToXml(xDocument.Root);
                dataStore.Data = xDocument.ToString(SaveOptions.DisableFormatting);
            }
        }

        /// <summary>
        /// Counts one use per call before the dialog opens; a DataStoreType of Chart gives the key
        /// Excel.Chart.Add. The tasks are then copied into a newly resolved collection, and the
        /// dialog's nullable result is returned unchanged.
        /// </summary>
        private bool? PerformTasks(IEmbeddedData embeddedData, IExcelWindowFacade window, IEnumerable<CalculationTask> tasks)
        {
            m_usageCounter.Increment(string.Format(CultureInfo.InvariantCulture, "Excel.{0}.Add", embeddedData.DataStoreType));
            CalculationTaskCollection calculationTaskCollection = m_resolver.Resolve<CalculationTaskCollection>();
            foreach (CalculationTask task in tasks)
            {
                calculationTaskCollection.Add(task);
            }
            return m_resolver.Resolve<ICalculationProgressController>().ShowDialog(calculationTaskCollection, window);
        }
    }
}
