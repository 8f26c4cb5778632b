/*
 * Runs MatrixOutputFormatter against an embedded OLE object that anchors the data store on the
 * sheet. The formatter is initialized with a fixed-position DocumentDataStoreDefinition and the
 * object's facade. Format then writes a 2 × 2 Matrix. The test checks that the values reach the
 * sheet and that cells the user filled just below the output are not overwritten.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Belnetor.Excel.Core.EmbeddedDataStore.OutputFormatters;
using Belnetor.Excel.Core.Facades;
using Belnetor.Excel.Core.Utilities;
using ExcelHost;
using Microsoft.Office.Interop.Excel;
using Xunit;
using ZallaRen;
using ZallaRen.Analytics.Analyses;
using ZallaRen.Communication.Entity;
using ZallaRen.Numerical;
using ZallaRen.UsageStatistics;
using ZallaRen.WpfClient.OLE.ExcelEmbeddedDataStore;

namespace Belnetor.Tests.Excel
{
    /// <summary>
    /// A matrix analysis of a document data set written into the sheet by MatrixOutputFormatter,
    /// on the Excel stand-in.
    /// </summary>
    public class MatrixOutputTests
    {
        [Fact]
        public async Task Each_column_of_values_ends_at_the_matrix_and_keeps_the_cell_below()
        {
            var excel = new ExcelApplication();
            // The class must be registered before AddOLEObject can create an object with this
            // class name.
            excel.RegisterClass("Mbnd.Test", () => new object());
            excel.Workbooks.Add();
            var sheet = (_Worksheet)excel.ActiveSheet;
            var missing = Type.Missing;
            // This object is the data store the formatter is attached to through OleObjectFacade.
            sheet.Shapes.AddOLEObject("Mbnd.Test", missing, missing, missing, missing, missing, missing, 300, 300, 50, 15);
            // User content in the row directly below where the matrix ends.
            sheet.Range["B5:C5"].Value2 = "keep";

            // Automatic positioning is off, so the fixed row and column indexes decide where
            // output goes.
            var definition = new DocumentDataStoreDefinition { IsCreate = true, UseAutomaticPositioning = false, FixedRowIndex = 1, FixedColumnIndex = 1 };
            // CultureChanger with locale 1033 (English, United States).
            var formatter = new MatrixOutputFormatter(ZallaRen.Common.Logging.NullLogger.Instance, new NullUsageCounter(), new CultureChanger(1033), NoForeground.Instance);
            formatter.Initialize(definition, new OleObjectFacade((_OLEObject)sheet.OLEObjects(1)));
            // Two rows of two values. Each inner array is written down a column, so 1 and 2 share
            // column B.
            var matrix = new Matrix(new[] { new[] { 1.0, 2.0 }, new[] { 3.0, 4.0 } });
            // An empty title and automatic title mode. The row names r0 and r1 and column names c0
            // and c1 go along with the matrix.
            await formatter.Format(new TitleGeneratorResult(string.Empty, new List<string>()), new MatrixResult(matrix, false, ["r0", "r1"], ["c0", "c1"], "M"), TitleMode.Automatic, null);

            // Values 1 and 2 in B3:B4, 3 and 4 in C3:C4; the user's cells below them stay.
            Assert.Equal((2.0, 4.0), ((double)sheet.Range["B4"].Value2, (double)sheet.Range["C4"].Value2));
            // The output stops at row 4, and B5:C5 still hold the user's text.
            Assert.Equal(("keep", "keep"), ((string)sheet.Range["B5"].Value2, (string)sheet.Range["C5"].Value2));
        }
    }
}
