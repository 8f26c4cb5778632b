/*
 * Edits where a data store's output goes on a worksheet: either an automatic position or a fixed
 * cell given as column letters plus row. Initialize must be called after the constructor and
 * before anything else. It loads the stored choice, computes the automatic position from the OLE
 * object or the active cell, and picks the text to show. The IDataErrorInfo indexer checks that
 * text against the application's sheet limits. Save writes the result back, clearing the fixed
 * indices when automatic.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using Belnetor.Excel.Core.Facades;
using ZallaRen.Analytics.Providers.Excel;
using ZallaRen.WpfClient.OLE.ExcelEmbeddedDataStore;
using ZallaRen.WpfClient.ViewModels;

namespace Belnetor.Excel.Modules.Common
{
    public sealed partial class DataStorePositionViewModel : ViewModelBase, IDataErrorInfo
    {
        /// <summary>
        /// Read once at construction; used by both validation and saving.
        /// </summary>
        private readonly int m_maxRows;
        private readonly int m_maxColumns;
        private IOutputDefinition m_outputDefinition;
        private IExcelWindowFacade m_window;

        public DataStorePositionViewModel(IExcelApplicationFacade application)
        {
            application.ThrowIfNull(nameof(application));
            m_maxColumns = application.GetMaximumNumberOfColumns();
            m_maxRows = application.GetMaximumNumberOfRows();
        }

        public DataStorePositionViewModel Initialize(IOutputDefinition outputDefinition, [AllowNull]IOleObjectFacade oleObject, IExcelWindowFacade window, bool isCreate)
        {
            if (outputDefinition == null)
            {
                throw new ArgumentNullException(nameof(outputDefinition));
            }

            m_window = window;
            m_outputDefinition = outputDefinition;
            // With no stored choice, an existing definition defaults to automatic and a new one to
            // fixed. Going through the property raises change notifications.
            IsAutomatic = m_outputDefinition.UseAutomaticPositioning ?? isCreate == false;
            m_automaticPosition = GetAutomaticPosition(oleObject);
            // When creating, the fixed text starts at the automatic cell, so switching to fixed
            // shows the same place.
            if (m_isAutomatic || isCreate)
            {
                m_excelPosition = m_automaticPosition;
            }
            else
            {
                // .Value throws InvalidOperationException if no fixed column is stored; a null row
                // index prints as an empty string.
                m_excelPosition = $"{R1C1Translator.GetColumnLettersFromColumnPosition(m_outputDefinition.FixedColumnIndex.Value)}{m_outputDefinition.FixedRowIndex.ToString()}";
            }

            return this;
        }

        private string GetAutomaticPosition(IOleObjectFacade oleObject)
        {
            if (oleObject != null)
            {
                // The output goes in the object's column, at the row after its StartRow value.
                var row = oleObject.StartRow + 1;
                return $"{R1C1Translator.GetColumnLettersFromColumnPosition(oleObject.StartColumn)}{row.ToString()}";
            }

            var activeCell = m_window.ActiveCell;
            if (activeCell == null)
            {
                // With no active cell, the automatic position falls back to A3.
                return "A3";
            }

            // Two rows below the active cell, e.g. active row 5 gives row 7.
            var activeRow = activeCell.Row + AutomaticRowOffset;
            return $"{R1C1Translator.GetColumnLettersFromColumnPosition(activeCell.Column)}{activeRow.ToString()}";
        }

        private const int AutomaticRowOffset  =2;
        private bool m_isAutomatic;

        public bool IsAutomatic
        {
            get => m_isAutomatic;
            set
            {
                if (value != m_isAutomatic)
                {
                    m_isAutomatic = value;
                    OnPropertyChanged(nameof(IsAutomatic));
                    OnPropertyChanged(nameof(ExcelPosition));
                }
            }
        }

        private string m_automaticPosition;
        private string m_excelPosition;

        public string ExcelPosition
        {
            get
            {
                // In automatic mode the computed position is always shown. Edits still go to
                // m_excelPosition and appear after switching to fixed.
                if(IsAutomatic)
                {
                    return m_automaticPosition;
                }

                return m_excelPosition;
            }
            set
            {
                if (value != m_excelPosition)
                {
                    m_excelPosition = value;
                    OnPropertyChanged(nameof(ExcelPosition));
                }
            }
        }

        public void Save()
        {
            if (IsAutomatic)
            {
                // Clears both indices so no old fixed position remains.
                m_outputDefinition.FixedColumnIndex = m_outputDefinition.FixedRowIndex = null;
                m_outputDefinition.UseAutomaticPositioning = true;
            }
            else
            {
                m_outputDefinition.UseAutomaticPositioning = false;       
                StoreFixedPosition(ExcelPosition);
            }
     
        }

        /// <summary>
        /// A position beyond the sheet limits is dropped without error, leaving the previous
        /// indices in place; the indexer reports those same limits as errors.
        /// </summary>
        private void StoreFixedPosition(string r1c1Position)
        {
            var r1C1Position = R1C1Translator.TranslateFromR1C1(r1c1Position);
            if (r1C1Position.Row > m_maxRows)
            {
                return;
            }

            if (r1C1Position.ColumnNumber > m_maxColumns)
            {
                return;
            }

            m_outputDefinition.FixedRowIndex = r1C1Position.Row;
            m_outputDefinition.FixedColumnIndex = r1C1Position.ColumnNumber;
        }

        /// <summary>
        /// Returns an error message for ExcelPosition, or an empty string when it is valid or for
        /// any other property. It checks that the text parses, then the row bounds, then the column
        /// bounds, and returns the first failure. In automatic mode it validates the automatic
        /// position.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                if (columnName == nameof(ExcelPosition))
                {
                    var r1C1Position = R1C1Translator.TranslateFromR1C1(ExcelPosition);
                    if (!r1C1Position.Success)
                    {
                        return "Expression is not valid.";
                    }

                    if (r1C1Position.Row > m_maxRows)
                    {
                        return $"Row exceeds maximum rows for this version of Excel ({m_maxRows})";
                    }

                    if (r1C1Position.Row < 1)
                    {
                        return "Row should be greater than 0";
                    }

                    if (r1C1Position.ColumnNumber > m_maxColumns)
                    {
                        return $"Column exceeds maximum column for this version of Excel ({R1C1Translator.GetColumnLettersFromColumnPosition(m_maxColumns)})";
                    }

                    if (r1C1Position.ColumnNumber < 1)
                    {
                        return $"Column not supported by this version of Excel ({r1C1Position.ColumnNumber})";
                    }
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// No object-level error is ever reported.
        /// </summary>
        public string Error { get; } = string.Empty;
    }
}
