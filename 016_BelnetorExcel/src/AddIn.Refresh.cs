using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using Belnetor.Excel.Core.Facades;
using Belnetor.Excel.Core.Modules.InHouse;
using Belnetor.Excel.Utilities;
using ZallaRen.WpfClient.OLE.ExcelEmbeddedDataStore;
using ZallaRen.WpfClient.Utilities;
using Microsoft.Office.Interop.Excel;
using Unity;
using Range = Microsoft.Office.Interop.Excel.Range;

namespace Belnetor.Excel
{
    /// <summary>
    /// The refresh of the embedded objects that the commands, the ribbon and the embedded data stores
    /// themselves ask for: a data store is recalculated through the entity data store (which queues
    /// its calculation task), an embedded Quanovel chart is refreshed through its verbs.
    /// </summary>
    public sealed partial class AddIn
    {
        /// <summary>
        /// The ProgId of the embedded Quanovel charts, as the Office add-in refreshes them.
        /// </summary>
        private const string EmbeddedChartProgId = "Garderen.garderen";

        /// <summary>
        /// A null range uploads every in-house template of the workbook, a range the templates in it.
        /// </summary>
        private void LoadInHouseDataHelper(Range range)
        {
            using(EnableErrors())
            {
                if(!EnsurePrerequisite())
                {
                    return;
                }

                var loader = Container.Resolve<IInHouseLoaderController>();
                using(m_cultureChanger.ChangeCulture())
                {
                    if(range == null)
                    {
                        loader.LoadAllExcelData();
                        m_usageCounter.Increment("Excel.InHouse.Upload");
                    }
                    else
                    {
                        loader.LoadSelectedExcelData(range);
                        m_usageCounter.Increment("Excel.InHouse.UploadSelected");
                    }
                }
            }
        }

        /// <summary>
        /// An embedded data store asks, by its name, to be refreshed.
        /// </summary>
        private void UpdateSelectionHelper(string objectName, IExcelWindowFacade window)
        {
            using(EnableErrors())
            {
                if(EnsurePrerequisite())
                {
                    var oleObject = GetOleObjectFromObjectName(objectName, window);
                    if(oleObject != null)
                    {
                        using(m_cultureChanger.ChangeCulture())
                        {
                            RefreshOleObjects(new[] { oleObject }, false, false);
                        }

                        ShowTaskProgressDialog(window);
                    }
                }
            }
        }

        /// <summary>
        /// Refreshes the first embedded object of the selection, or with allInSelection every one in
        /// it, and shows the progress of the calculations that they queued.
        /// </summary>
        private void RefreshSelectedDataSetHelper(IExcelWindowFacade window, bool onlyNewObjects, bool allInSelection)
        {
            using(EnableErrors())
            {
                if(EnsurePrerequisite())
                {
                    var oleObjects = GetOleObjectFromSelection();
                    if(oleObjects == null || oleObjects.Count == 0)
                    {
                        return;
                    }

                    using(m_cultureChanger.ChangeCulture())
                    {
                        RefreshOleObjects(allInSelection ? oleObjects : oleObjects.Take(1), onlyNewObjects, true);
                    }

                    ShowTaskProgressDialog(window);
                }
            }
        }

        /// <summary>
        /// The embedded objects that the selection holds: a selected object itself, or those whose
        /// top left cell lies in the selected cells. Null without a workbook or with another kind of
        /// selection.
        /// </summary>
        private IList<OLEObject> GetOleObjectFromSelection()
        {
            using(m_cultureChanger.ChangeCulture())
            {
                if(ApplicationObject.Workbooks.Count == 0)
                {
                    return null;
                }

                object selection = ApplicationObject.Selection;
                if(selection is OLEObject selectedObject)
                {
                    return new[] { selectedObject };
                }

                if(selection is Range selectedRange && selectedRange.Worksheet.OLEObjects() is IEnumerable oleObjects)
                {
                    return oleObjects.Cast<OLEObject>()
                        .Where(oleObject => ApplicationObject.Intersect(oleObject.TopLeftCell, selectedRange, Type.Missing) != null)
                        .ToList();
                }

                return null;
            }
        }

        /// <summary>
        /// Recalculates the data stores among the objects (with onlyNewObjects only those just
        /// copied into the sheet) and, with refreshCharts, refreshes the embedded charts. True when a
        /// chart was refreshed: its verbs activate it, so the caller activates its window again.
        /// </summary>
        private bool RefreshOleObjects(IEnumerable<OLEObject> oleObjects, bool onlyNewObjects, bool refreshCharts)
        {
            bool firstVerb = true;
            bool chartRefreshed = false;
            foreach(var oleObject in oleObjects.ToList())
            {
                if(IsEmbeddedChart(oleObject))
                {
                    if(refreshCharts && !onlyNewObjects)
                    {
                        chartRefreshed |= RefreshEmbeddedChart(ref firstVerb, oleObject, false);
                    }
                }
                else if(GetDataStore(oleObject) is IEmbeddedDataStore dataStore
                        && (!onlyNewObjects || dataStore.JustCopied)
                        && ValidateAndIncrementDataStoreUsage(dataStore))
                {
                    m_entityDataStore.UpdateDataStore(new OleObjectFacade(oleObject), null);
                }
            }

            return chartRefreshed;
        }

        /// <summary>
        /// Refreshes every chart and data store among the objects and counts those that hold
        /// discontinued series: a chart tells it through the registry after its checking verb, a
        /// data store is evaluated against the series catalog (which marks it).
        /// </summary>
        private CheckDiscontinuedResult RefreshOleObjectsAndCheckDiscontinuedSeries(IEnumerable<OLEObject> oleObjects)
        {
            bool firstVerb = true;
            int inCharts = 0;
            int inDataSets = 0;
            var evaluator = Container.Resolve<DataStoreDefinitionDiscontinuedEvaluator>();
            foreach(var oleObject in oleObjects.ToList())
            {
                if(IsEmbeddedChart(oleObject))
                {
                    RefreshEmbeddedChart(ref firstVerb, oleObject, true);
                    if(CheckAnyDiscontinued())
                    {
                        inCharts++;
                    }
                }
                else if(GetDataStore(oleObject) is IEmbeddedDataStore dataStore && ValidateAndIncrementDataStoreUsage(dataStore))
                {
                    var facade = new OleObjectFacade(oleObject);
                    m_entityDataStore.UpdateDataStore(facade, null);
                    var evaluation = evaluator.Evaluate(facade, dataStore, CancellationToken.None);
                    WaitWithDispatcher.Wait(evaluation);
                    if(evaluation.Result)
                    {
                        inDataSets++;
                    }
                }
            }

            return new CheckDiscontinuedResult(inCharts + inDataSets > 0, inCharts + inDataSets, inCharts, inDataSets);
        }

        /// <summary>
        /// Objects that are no embedded ones, or whose ProgId cannot be read (pictures, controls),
        /// are no charts.
        /// </summary>
        private static bool IsEmbeddedChart(OLEObject oleObject)
        {
            try
            {
                return (XlOLEType)oleObject.OLEType == XlOLEType.xlOLEEmbed && oleObject.progID == EmbeddedChartProgId;
            }
            catch(COMException)
            {
                return false;
            }
        }

        private static IEmbeddedDataStore GetDataStore(OLEObject oleObject)
        {
            try
            {
                return oleObject.Object as IEmbeddedDataStore;
            }
            catch(COMException)
            {
                return null;
            }
        }
    }
}
