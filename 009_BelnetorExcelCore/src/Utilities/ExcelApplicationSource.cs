/*
 * Inserts embedded data-store OLE objects into Excel sheets and picks unused sheet names, using
 * the interop Application held in ExcelApplication, which must be set before any interface member
 * is called. Both CreateOleDataStore overloads place the object through CreateStandardShape. They
 * turn one COM error code into a UserErrorException for the user and rethrow other COM errors
 * unchanged. The window-based overload first makes sure a workbook exists. It then adds a new last
 * worksheet or uses the window's active cell.
 */
using System;
using System.Runtime.InteropServices;
using Belnetor.Excel.Core.Facades;
using ZallaRen.Common;
using ZallaRen.Common.Logging;
using Microsoft.Office.Interop.Excel;
using Range = Microsoft.Office.Interop.Excel.Range;

namespace Belnetor.Excel.Core.Utilities;

public sealed class ExcelApplicationSource : IExcelApplicationSource
{
    /// <summary>
    /// The ProgID passed to AddOLEObject as the class of every inserted object.
    /// </summary>
    private const string DataStoreClass = "Garderen.EmbeddedDataStore";

    public Application ExcelApplication { get; set; }

    Application IExcelApplicationSource.ExcelApplication => ExcelApplication;

    _OLEObject IExcelApplicationSource.CreateOleDataStore(ILogger logger, IExcelWindowFacade window, bool newTarget)
    {
        logger.LogDebug($"Creating ole data store newTarget={newTarget}");

        CreateWorkbookIfMissing(logger);
        Range target;
        _Worksheet worksheet;
        if (newTarget)
        {
            // Sheets.Add, with After set to the last worksheet and a count of 1, appends one
            // worksheet at the end, and the object then goes at its cell A1.
            var sheetCount = ExcelApplication.Worksheets.Count;

            worksheet = (_Worksheet)(ExcelApplication.Sheets.Add(Type.Missing, ExcelApplication.Worksheets[sheetCount], 1,
                XlSheetType.xlWorksheet));
            target = worksheet.Cells[1, 1];
        }
        else
        {
            target = window.ActiveCell;
            worksheet = window.ActiveSheet;
        }

        // Stops before any COM insert call when the sheet or the cell is missing, for example when
        // the window has no active sheet.
        if (worksheet == null || target == null)
        {
            throw new UserErrorException("There is no active sheet and the Data set cannot be added");
        }

        try
        {
            var s = CreateStandardShape(worksheet, target);
            return (_OLEObject)s.OLEFormat.Object;
        }
        catch (COMException ex)
        {
            // Only this HRESULT is translated. The longer message about read-only sheets, locked
            // cells and hidden objects is used when the COM message also contains the code text.
            if (ex.ErrorCode == unchecked(((int)0x800A03EC)))
            {
                // Check the sheet for readonly/locked error!
                if (ex.Message.Contains("0x800A03EC"))
                {
                    throw new UserErrorException("There was an error updating the sheet. The most common cause is that the sheet is readonly, is locked for editing or contains locked cells in the data range.\nThis can also happen if the display option for objects in this workbook is set to 'Hide objects' in the Options|Advanced in Excel.", ex);
                }

                throw new UserErrorException("There was an error updating the sheet", ex);
            }

            throw;
        }
    }

    /// <summary>
    /// Adds a blank workbook when none is open, so that there is a sheet for the object. Any
    /// failure, including one while reading the count, becomes a UserErrorException that asks the
    /// user to create a workbook.
    /// </summary>
    private void CreateWorkbookIfMissing(ILogger logger)
    {
        try
        {
            if (ExcelApplication.Workbooks.Count == 0)
            {
                logger.LogDebug("No workbook existing, attempting to create");
                ExcelApplication.Workbooks.Add();
            }
        }
        catch (Exception ex)
        {
            throw new UserErrorException("Unable to create workbook to store data into. Please create a workbook and retry.", ex);
        }
    }

    _OLEObject IExcelApplicationSource.CreateOleDataStore(ILogger logger, Range target)
    {
        logger.LogDebug($"Creating ole data store target Row={target.Row} Column={target.Column}");

        var sheet = target.Worksheet;

        // The argument list is formatted only when debug logging is on, and it mirrors the
        // AddOLEObject call in CreateStandardShape.
        if (logger.IsDebugEnabled)
        {
            logger.LogDebug(FormattableString.Invariant($"Calling AddOLEObject({DataStoreClass}, {Type.Missing}, {Type.Missing}, {false}, {Type.Missing}, {Type.Missing}, {Type.Missing}, {target.Left}, {target.Top}, {100}, {30})"));
        }

        try
        {
            var s = CreateStandardShape(sheet, target);
            return (_OLEObject)s.OLEFormat.Object;
        }
        catch (COMException ex)
        {
            if (ex.ErrorCode == unchecked(((int)0x800A03EC)))
            {
                // Check the sheet for readonly/locked error!
                if (ex.Message.Contains("0x800A03EC"))
                {
                    throw new UserErrorException("There was an error updating the sheet. The most common cause is that the sheet is readonly, is locked for editing or contains locked cells in the data range.\nThis can also happen if the display option for objects in this workbook is set to 'Hide objects' in the Options|Advanced in Excel.", ex);
                }

                throw new UserErrorException("There was an error updating the sheet", ex);
            }

            throw;
        }
    }

    /// <summary>
    /// Inserts the object at the target's top-left corner at 100 by 30 points. It then shrinks the
    /// object to 62.25 by 22.5 when its bottom-right cell lies more than one row below the target.
    /// Example: a target in row 5 gives a limit of 6, so a shape ending in row 7 is shrunk and one
    /// ending in row 6 is kept.
    /// </summary>
    private Shape CreateStandardShape(_Worksheet sheet, Range targetPosition)
    {
        var objectAndClassName = DataStoreClass;
        var shape = sheet.Shapes.AddOLEObject(objectAndClassName, Type.Missing, Type.Missing, false, Type.Missing, Type.Missing, Type.Missing, targetPosition.Left, targetPosition.Top, 100, 30);

        var targetRow = targetPosition.Row + 1;

        if (shape.BottomRightCell.Row > targetRow)
        {
            shape.Height = 22.5f;
            shape.Width = 62.25f;
        }

        return shape;
    }
        
    string IExcelApplicationSource.FindNextValidSheetName(string sheetName)
    {
        var nextValidCopyNumber = 0;
        var nextValidSheetName = sheetName;

        var sheetNames = new System.Collections.Generic.List<string>();
        // Worksheets and chart sheets share one name space, so the names of both are collected.
        foreach (object sheet in ExcelApplication.Sheets)
        {
            if (sheet is _Worksheet ws)
            {
                sheetNames.Add(ws.Name);
            }
            else if (sheet is _Chart chart)
            {
                sheetNames.Add(chart.Name);
            }
        }
        // Appends _1, _2 and so on until the name is not taken. Example: with "Data" and "Data_1"
        // taken, "Data" yields "Data_2", and a free name is returned unchanged.
        while (sheetNames.Contains(nextValidSheetName))
        {
            nextValidCopyNumber++;
            nextValidSheetName = sheetName + "_" + nextValidCopyNumber;
        }
        return nextValidSheetName;
    }
}
