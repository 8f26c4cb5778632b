/*
 * Works out where an output block lands on a worksheet and which title rows it has. The
 * constructor first chooses fixed or automatic placement and sets the title flags. It then calls
 * SetIndexPositions, which derives every row and column index from the start cell. All index
 * properties are settled once construction ends, and IsFixedLocation is the only record of which
 * branch ran.
 */
using Belnetor.Excel.Core.Facades;
using ZallaRen;
using ZallaRen.Common;
using ZallaRen.Communication.Entity;
using ZallaRen.WpfClient.OLE.ExcelEmbeddedDataStore;

namespace Belnetor.Excel.Core.EmbeddedDataStore.OutputFormatters
{
    public sealed class ExcelLayoutDefinition
    {
        public ExcelLayoutDefinition(
            IOutputDefinition outputDefinition,
            IOleObjectFacade oleObject,
            TitleMode titleMode,
            TitleGeneratorResult titleGeneratorResult)
        {
            ArgumentNullExceptionEx.ThrowIfNull(outputDefinition, nameof(outputDefinition));
            ArgumentNullExceptionEx.ThrowIfNull(oleObject, nameof(oleObject));

            m_outputDefinition = outputDefinition;

            // A null titleGeneratorResult simply gives false here.
            HasMultipleCommonTitles = titleGeneratorResult is MultipleCommonTitleGeneratorResult;
            
            // Fixed placement needs automatic positioning turned off and both indices present;
            // otherwise the block follows the embedded object's start cell.
            if (outputDefinition.UseAutomaticPositioning == false
                && outputDefinition.FixedColumnIndex != null
                && outputDefinition.FixedRowIndex != null)
            {
                IsFixedLocation = true;
                
                // At a fixed location only Automatic mode prints the common title, and every mode
                // except Hidden prints unique titles.
                PrintCommonTitle = titleMode == TitleMode.Automatic;
                PrintUniqueTitles = titleMode != TitleMode.Hidden;
                    
                var rowIndex = outputDefinition.FixedRowIndex.Value;
                var columnIndex = outputDefinition.FixedColumnIndex.Value;

                // No extra row is skipped at a fixed cell. The automatic branch passes 1 instead,
                // so output starts one row below the object's start row.
                const int RowOffset = 0;

                // Excel indices are 1-based, so zero or negative positions are rejected as user
                // errors.
                if (rowIndex < 1)
                {
                    throw new UserErrorException($"Row {rowIndex} is not valid for Excel, please select a position supported by your version of Excel");
                }

                if (columnIndex < 1)
                {
                    throw new UserErrorException($"Column {columnIndex} is not valid for Excel, please select a position supported by your version of Excel");
                }

                SetIndexPositions(rowIndex, columnIndex, RowOffset);
            }
            else
            {
                PrintCommonTitle = PrintUniqueTitles = true;

                SetIndexPositions(oleObject.StartRow, oleObject.StartColumn, 1);
            }
        }

        public bool HasMultipleCommonTitles { get; }

        public bool IsFixedLocation { get; private set; }

        public bool PrintCommonTitle { get; }

        public bool PrintUniqueTitles { get; }

        public int StartRowIndex { get; private set; }

        public int StartColumnIndex { get; private set; }
        
        public int CommonTitleRowIndex { get; private set; }
        
        public int LabelRowIndex { get; private set; }
        
        public int ValueRowIndex { get; private set; }

        public int UniqueTitleRowIndex { get; private set; }

        public int ValueColumnIndex { get; private set; }
        
        /// <summary>
        /// Each printed title pushes the rows down, and the value column moves right of the title
        /// column. Example for Row orientation at fixed cell row 5, column 3, with Automatic
        /// titles: the common title is on row 5 and the labels on row 6. Values and unique titles
        /// share row 7, and the value column is 4, or 5 with multiple common titles.
        /// </summary>
        private void SetIndexPositions(int rowIndex, int columnIndex, int rowOffset)
        {
            StartRowIndex = rowIndex;
            StartColumnIndex = columnIndex;
    
            if (m_outputDefinition.OutputOrientation == ExcelOutputOrientation.Row)
            {
                CommonTitleRowIndex = rowIndex + rowOffset;
                if (PrintCommonTitle)
                {
                    rowOffset++;
                }

                LabelRowIndex = rowIndex + rowOffset;
                ValueRowIndex = LabelRowIndex + 1;
                UniqueTitleRowIndex = LabelRowIndex + 1;
         
                // With no titles at all, the values start in the start column itself.
                if(PrintCommonTitle == false && PrintUniqueTitles == false)
                {
                    ValueColumnIndex = columnIndex;
                    return;
                }

                ValueColumnIndex = columnIndex + 1;

                if (HasMultipleCommonTitles)
                {
                    ValueColumnIndex++;
                }
                
                return;
            }
            
            // Column orientation stacks the common title, the unique titles, then labels and
            // values on one shared row. Automatic placement at row 10, column 2 gives rows 11, 12
            // and 13 and value column 3.
            CommonTitleRowIndex = rowIndex + rowOffset;
            if (PrintCommonTitle)
            {
                rowOffset++;
            }

            UniqueTitleRowIndex = rowIndex + rowOffset;
            if (PrintUniqueTitles)
            {
                rowOffset++;
            }

            ValueRowIndex = LabelRowIndex = rowIndex + rowOffset;

            if (PrintCommonTitle == false && PrintUniqueTitles == false)
            {
                ValueColumnIndex = columnIndex;
                return;
            }

            ValueColumnIndex = columnIndex + 1;
        }

        private readonly IOutputDefinition m_outputDefinition;
    }
}
