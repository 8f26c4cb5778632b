/*
 * Exposes an overview data store definition to the dialog's bindings. Most properties read and
 * write the definition directly and raise a change notification only when the value actually
 * differs. Initialize must run before any property is read, because it sets the definition,
 * prepares the position view model and creates the save command. The save command copies the
 * chosen output options into the shared output settings. The paste command handles pasted cell
 * references for the start and end dates, and the string date properties show either a formatted
 * date or the stored reference.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Input;
using Belnetor.Excel.Core.Facades;
using Belnetor.Excel.Core.Modules.OutputSettings;
using Belnetor.Excel.EmbeddedDataStore.Overview;
using Belnetor.Excel.Modules.Common;
using Belnetor.Excel.Modules.SelectSeriesBrowser;
using ZallaRen.AnalyticsProperties;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.Settings2;
using ZallaRen.WpfClient.Controls;
using ZallaRen.WpfClient.Modules.ExcelProvider;
using ZallaRen.WpfClient.OLE.ExcelEmbeddedDataStore;
using Prism.Commands;

namespace Belnetor.Excel.Modules.Overview.ViewModel
{
    public sealed class OverviewDataStoreDefinitionViewModel : OutputSetting, IDataErrorInfo
    {
        /// <summary>
        /// Choices offered by ApplicableTitleModes; each pairs a mode with a short name and a
        /// description.
        /// </summary>
        private static readonly ValueDescription<TitleMode>[] Titlemodes = new ValueDescription<TitleMode>[3]
        {
            new ValueDescription<TitleMode>(TitleMode.Automatic, "Automatic", "The common text for the series will be excluded from the title"),
            new ValueDescription<TitleMode>(TitleMode.Long, "Long", "The complete title will be used"),
            new ValueDescription<TitleMode>(TitleMode.Hidden, "Hidden", "No title will be used")
        };
        /// <summary>
        /// One converter shared by all instances, used only to format dates for display.
        /// </summary>
        private static readonly PointInTimeConverter PointInTimeConverter = new PointInTimeConverter();
        private readonly IOutputSettings m_outputSettings;
        private readonly ISettingsRepository m_settingsRepository;
        private readonly IClipboardConfigurationHandler m_clipboardConfigurationHandler;
        private readonly IErrorSink m_errorSink;
        private IOverviewDataStoreDefinition m_dataStoreDefinition;

        /// <summary>
        /// Set once per instance; the date string setters pass it along when storing a date or a
        /// cell reference.
        /// </summary>
        public ICustomPointInTimeHandler CustomPointInTimeHandler { get; } = new CellReferenceCustomPointInTimeHandler();


        public OverviewDataStoreDefinitionViewModel(IOutputSettings outputSettings, DataStorePositionViewModel positionViewModel, IErrorSink errorSink, IClipboardConfigurationHandler clipboardConfigurationHandler, ISettingsRepository settingsRepository)
        {
            m_outputSettings = outputSettings;
            m_settingsRepository = settingsRepository;
            m_clipboardConfigurationHandler = clipboardConfigurationHandler;
            m_errorSink = errorSink;
            Position = positionViewModel;
            // This command exists from construction on, unlike SaveOutputSettingsCommand, which
            // Initialize creates.
            CellReferencePasteCommand = new DelegateCommand<object>(HandleCellReferencePaste);
        }

        public ICommand CellReferencePasteCommand { get; }

        /// <summary>
        /// Ignores any parameter that is not RoutedEventArgs. An exception from the paste helper is
        /// reported as a user error with a fixed message instead of being passed on to the view.
        /// </summary>
        private void HandleCellReferencePaste(object commandParameter)
        {
            try
            {
                RoutedEventArgs args = commandParameter as RoutedEventArgs;
                if (args == null)
                {
                    return;
                }
                PasteCellReferenceHelper.HandlePaste(m_clipboardConfigurationHandler, m_settingsRepository, args);
            }
            catch (Exception exception)
            {
                m_errorSink.ReportUserError(exception, "Unable to interpret clipboard data");
            }
        }

        public DataStorePositionViewModel Position { get; private set; }

        /// <summary>
        /// Throws on a null definition, but oleObject may be null. The position is set up with
        /// isCreate true before the definition is stored. The save command is created only here, so
        /// bindings to it see null until this call.
        /// </summary>
        public OverviewDataStoreDefinitionViewModel Initialize(IOverviewDataStoreDefinition definition, [AllowNull] IOleObjectFacade oleObject, IExcelWindowFacade window)
        {
            ArgumentNullExceptionEx.ThrowIfNull(definition, "definition");
            Position.Initialize(definition, oleObject, window, isCreate: true);
            m_dataStoreDefinition = definition;
            SaveOutputSettingsCommand = new DelegateCommand<object>(ExecuteSaveOutputSettings);
            return this;
        }

        /// <summary>
        /// Copies the current choices into the shared output settings so they serve as defaults
        /// later; the title mode and dates are not copied. The sheet preference is written only
        /// when the definition allows choosing a target; otherwise the earlier preference stays.
        /// </summary>
        private void ExecuteSaveOutputSettings(object obj)
        {
            m_outputSettings.MissingValueOutput = ExcelMissingValueOutput;
            m_outputSettings.OutputOrientation = OutputOrientation;
            m_outputSettings.PeriodDateType = PeriodDateType;
            m_outputSettings.OutputOrder = OutputOrder;
            m_outputSettings.TitleAsLink = AsLink;
            if (CanSelectTarget)
            {
                m_outputSettings.PreferNewSheet = NewTarget;
            }
        }

        /// <summary>
        /// Returns the stored cell reference text when the definition uses one for the start;
        /// otherwise the shared converter formats the start date in the current culture. Writing
        /// hands the text and the definition to CellReferenceCustomPointInTimeHandler, which
        /// updates the definition.
        /// </summary>
        public string StartDateOrReference
        {
            get
            {
                if (m_dataStoreDefinition.UseCellReferenceForStartDate)
                {
                    return m_dataStoreDefinition.StartDateCell;
                }
                return (string)PointInTimeConverter.ConvertTo(null, System.Globalization.CultureInfo.CurrentCulture, m_dataStoreDefinition.StartDate, typeof(string));
            }
            set
            {
                CellReferenceCustomPointInTimeHandler.SetStartDateOrReference(CustomPointInTimeHandler, m_dataStoreDefinition, value);
            }
        }

        /// <summary>
        /// Mirrors StartDateOrReference for the end date and reads EndDateCell when the end uses a
        /// cell reference.
        /// </summary>
        public string EndDateOrReference
        {
            get
            {
                if (m_dataStoreDefinition.UseCellReferenceForEndDate)
                {
                    return m_dataStoreDefinition.EndDateCell;
                }
                return (string)PointInTimeConverter.ConvertTo(null, System.Globalization.CultureInfo.CurrentCulture, m_dataStoreDefinition.EndDate, typeof(string));
            }
            set
            {
                CellReferenceCustomPointInTimeHandler.SetEndDateOrReference(CustomPointInTimeHandler, m_dataStoreDefinition, value);
            }
        }

        public ICommand SaveOutputSettingsCommand { get; private set; }

        /// <summary>
        /// IDataErrorInfo is answered with no errors: both the object-level error and every
        /// per-column error are empty, so bindings never show validation failures from this class.
        /// </summary>
        public string Error
        {
            get
            {
                return string.Empty;
            }
        }

        public string this[string columnName]
        {
            get
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Dates write straight through to the definition; PointInTime's inequality operator
        /// decides whether a value is new, so an equal value raises no notification.
        /// </summary>
        public PointInTime EndDate
        {
            get
            {
                return m_dataStoreDefinition.EndDate;
            }
            set
            {
                if (value != m_dataStoreDefinition.EndDate)
                {
                    m_dataStoreDefinition.EndDate = value;
                    OnPropertyChanged("EndDate");
                }
            }
        }

        public PointInTime StartDate
        {
            get
            {
                return m_dataStoreDefinition.StartDate;
            }
            set
            {
                if (value != m_dataStoreDefinition.StartDate)
                {
                    m_dataStoreDefinition.StartDate = value;
                    OnPropertyChanged("StartDate");
                }
            }
        }

        /// <summary>
        /// A change is ignored, with no notification, when the definition does not allow choosing a
        /// target, so the value stays whatever the definition holds.
        /// </summary>
        public bool NewTarget
        {
            get
            {
                return m_dataStoreDefinition.NewTarget;
            }
            set
            {
                if (value != m_dataStoreDefinition.NewTarget && m_dataStoreDefinition.CanSelectTarget)
                {
                    m_dataStoreDefinition.NewTarget = value;
                    OnPropertyChanged("NewTarget");
                }
            }
        }

        public ExcelOutputOrientation OutputOrientation
        {
            get
            {
                return m_dataStoreDefinition.OutputOrientation;
            }
            set
            {
                if (value != m_dataStoreDefinition.OutputOrientation)
                {
                    m_dataStoreDefinition.OutputOrientation = value;
                    OnPropertyChanged("OutputOrientation");
                }
            }
        }

        public ExcelMissingValueOutput ExcelMissingValueOutput
        {
            get
            {
                return m_dataStoreDefinition.ExcelMissingValueOutput;
            }
            set
            {
                if (value != m_dataStoreDefinition.ExcelMissingValueOutput)
                {
                    m_dataStoreDefinition.ExcelMissingValueOutput = value;
                    OnPropertyChanged("ExcelMissingValueOutput");
                }
            }
        }

        public TitleMode TitleMode
        {
            get
            {
                return m_dataStoreDefinition.TitleMode;
            }
            set
            {
                if (value != m_dataStoreDefinition.TitleMode)
                {
                    m_dataStoreDefinition.TitleMode = value;
                    OnPropertyChanged("TitleMode");
                }
            }
        }

        public bool AsLink
        {
            get
            {
                return m_dataStoreDefinition.TitlesAsLink;
            }
            set
            {
                if (value != m_dataStoreDefinition.TitlesAsLink)
                {
                    m_dataStoreDefinition.TitlesAsLink = value;
                    OnPropertyChanged("AsLink");
                }
            }
        }

        /// <summary>
        /// Read-only pass-through; it gates both the NewTarget setter and the sheet preference
        /// written by the save command.
        /// </summary>
        public bool CanSelectTarget
        {
            get
            {
                return m_dataStoreDefinition.CanSelectTarget;
            }
        }

        public ExcelOutputOrder OutputOrder
        {
            get
            {
                return m_dataStoreDefinition.OutputOrder;
            }
            set
            {
                if (value != m_dataStoreDefinition.OutputOrder)
                {
                    // Unlike the other settings, order and period date type change through setter
                    // methods on the definition rather than by plain assignment.
                    m_dataStoreDefinition.SetOutputOrder(value);
                    OnPropertyChanged("OutputOrder");
                }
            }
        }

        public ExcelPeriodDateType PeriodDateType
        {
            get
            {
                return m_dataStoreDefinition.PeriodDateType;
            }
            set
            {
                if (value != m_dataStoreDefinition.PeriodDateType)
                {
                    m_dataStoreDefinition.SetPeriodDateType(value);
                    OnPropertyChanged("PeriodDateType");
                }
            }
        }

        /// <summary>
        /// Each read calls Wrap again on the shared list of available output orders.
        /// </summary>
        public System.Collections.Generic.IEnumerable<ValueDescription<ExcelOutputOrder>> ExcelOrderOptions
        {
            get
            {
                return Belnetor.Excel.Modules.Common.CommonExcelValueDescriptions.AvailableOutputOrders.Wrap();
            }
        }

        public System.Collections.Generic.IEnumerable<ValueDescription<ExcelPeriodDateType>> ExcelPeriodDateTypes
        {
            get
            {
                return Belnetor.Excel.Modules.Common.CommonExcelValueDescriptions.AvailablePeriodDates.Wrap();
            }
        }

        /// <summary>
        /// Offers the three modes from Titlemodes in the order Automatic, Long, Hidden.
        /// </summary>
        public System.Collections.Generic.IEnumerable<ValueDescription<TitleMode>> ApplicableTitleModes
        {
            get
            {
                return Titlemodes.Wrap();
            }
        }
    }
}
