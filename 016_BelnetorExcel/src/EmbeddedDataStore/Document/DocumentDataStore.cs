/*
 * Turns a document data store definition into a calculation task. The formatter is chosen by
 * output series type: a matrix formatter for Matrix and the generic formatter for any other type,
 * each initialized with this definition and the OLE object. The resolved task then gets the OLE
 * object and is initialized with this definition and that formatter.
 */
using Belnetor.Excel.Core.EmbeddedDataStore;
using Belnetor.Excel.Core.EmbeddedDataStore.OutputFormatters;
using Belnetor.Excel.Core.Facades;
using ZallaRen;
using ZallaRen.AnalyticsProperties;
using ZallaRen.WpfClient.OLE.ExcelEmbeddedDataStore;

namespace Belnetor.Excel.EmbeddedDataStore.Document {
    public sealed class DocumentDataStore : DocumentDataStoreDefinition , ICalculationTaskProvider
    {
        public CalculationTask CreateTask(IOleObjectFacade oleObject, IResolver resolver) {
            var formatter = GetFormatterForDocument(oleObject, resolver);

            var task = resolver.Resolve<DocumentCalculationTask>();
            // The task needs the OLE object to save this definition back when the user relinks a
            // moved source document.
            task.OleObject = oleObject;
            task.Initialize(this, formatter);
            return task;
        }

        private ExcelOutputFormatter GetFormatterForDocument(IOleObjectFacade oleObject, IResolver resolver)
        {
            ExcelOutputFormatter formatter;
            if (OutputSeriesType == AnalysisDataCapabilities.Matrix) {
                var matrixOutputFormatter = resolver.Resolve<MatrixOutputFormatter>();
                matrixOutputFormatter.Initialize(this, oleObject);
                formatter = matrixOutputFormatter;
            } else {
                var excelOutputFormatter = resolver.Resolve<GenericExcelOutputFormatter>();
                excelOutputFormatter.Initialize(this, oleObject);
                formatter = excelOutputFormatter;
            }
            return formatter;
        }
    }
}
