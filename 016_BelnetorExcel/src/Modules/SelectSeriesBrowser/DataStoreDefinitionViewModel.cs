/*
 * Wraps an IDataStoreDefinition for binding, reading and writing through to it rather than keeping
 * copies of its values. The date, title and selection setters raise a change notice only when the
 * new value differs from the stored one. A weak PropertyChanged subscription on the definition's
 * TitleMode re-raises IsCustomTitles, so the definition does not keep this view model alive. The
 * drag-drop owner members serve the same list as both source and target, finding items by ordinal
 * Id in the definition's Entities. CurrentItem tracks the selected entity, and SelectedIndex is
 * derived from it.
 */
using Belnetor.Excel.Core.EmbeddedDataStore.SeriesData;
using Belnetor.Excel.Core.Utilities;
using Belnetor.Excel.Modules.Common;
using Belnetor.Excel.Core;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using ZallaRen.Common.Entities;
using ZallaRen.WpfClient.Controls;
using ZallaRen.WpfClient.OLE.ExcelEmbeddedDataStore;
using ZallaRen.WpfClient.Utilities;
using CommunityToolkit.Mvvm.ComponentModel;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using ZallaRen.Common.Extensions;
using ZallaRen.WpfClient.ViewModels;

namespace Belnetor.Excel.Modules.SelectSeriesBrowser
{
    public sealed class DataStoreDefinitionViewModel : ViewModelBase, IDataErrorInfo, IWeakEventListener, IDragDropOwner<SeriesCalculationSetting>
    {
        private readonly IDataStoreDefinition m_dataStoreDefinition;
        private SeriesCalculationSetting m_currentItem;

        /// <summary>
        /// One converter is shared by all instances and is used only to format StartDate and
        /// EndDate as text when no cell reference is in use.
        /// </summary>
        private static readonly ZallaRen.Common.Entities.PointInTimeConverter PointInTimeConverter = new ZallaRen.Common.Entities.PointInTimeConverter();

        public ZallaRen.WpfClient.Controls.ICustomPointInTimeHandler CustomPointInTimeHandler { get; } = new Belnetor.Excel.Modules.Common.CellReferenceCustomPointInTimeHandler();

        public DataStoreDefinitionViewModel(Belnetor.Excel.Core.EmbeddedDataStore.SeriesData.IDataStoreDefinition dataStoreDefinition)
        {
            m_dataStoreDefinition = dataStoreDefinition;

            // Only definitions that implement INotifyPropertyChanged are watched; the others never
            // refresh IsCustomTitles.
            var notifier = m_dataStoreDefinition as INotifyPropertyChanged;
            if (notifier != null)
            {
                // nameof here yields "TitleMode", so changes to other properties of the definition
                // never reach ReceiveWeakEvent.
                PropertyChangedEventManager.AddListener(notifier, this, nameof(m_dataStoreDefinition.TitleMode));
            }

            // Both handlers take this view model as their owner, so drags start and end in the
            // same Entities list.
            ColumnsDropSourceHandler = new DragDropData<DataStoreDefinitionViewModel, SeriesCalculationSetting>(this);
            ColumnsDropTargetHandler = new DragDropData<DataStoreDefinitionViewModel, SeriesCalculationSetting>(this);
        }

        /// <summary>
        /// The getter returns the raw cell text when the cell-reference flag is set, and otherwise
        /// the formatted StartDate; the setter passes the text, the handler and the definition to a
        /// static helper and raises no notice itself.
        /// </summary>
        public string StartDateOrReference
        {
            get
            {
                if (m_dataStoreDefinition.UseCellReferenceForStartDate)
                {
                    return m_dataStoreDefinition.StartDateCell;
                }
                // The converter is called with a null type descriptor context and the current
                // culture, and its result is cast to string.
                return (string) PointInTimeConverter.ConvertTo(null, CultureInfo.CurrentCulture, m_dataStoreDefinition.StartDate, typeof(string));
            }
            set
            {
                CellReferenceCustomPointInTimeHandler.SetStartDateOrReference(CustomPointInTimeHandler,
                    m_dataStoreDefinition, value);
            }
        }

        public string EndDateOrReference
        {
            get
            {
                if (m_dataStoreDefinition.UseCellReferenceForEndDate)
                {
                    return m_dataStoreDefinition.EndDateCell;
                }
                return (string)PointInTimeConverter.ConvertTo(null, CultureInfo.CurrentCulture, m_dataStoreDefinition.EndDate, typeof(string));
            }
            set
            {
                CellReferenceCustomPointInTimeHandler.SetEndDateOrReference(CustomPointInTimeHandler,
                    m_dataStoreDefinition, value);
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
                // Comparing first keeps the definition from being rewritten, and bindings from
                // being notified, when the same date is set again.
                if (value != m_dataStoreDefinition.StartDate)
                {
                    m_dataStoreDefinition.StartDate = value;
                    this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(this.StartDate)));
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
                    this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(this.AsLink)));
                }
            }
        }

        public bool IsCustomTitles
        {
            get { return m_dataStoreDefinition.TitleMode == TitleMode.Custom; }
        }

        /// <summary>
        /// Any event from PropertyChangedEventManager is treated as a TitleMode change, because
        /// that is the only registration made; returning false tells other managers the event was
        /// not handled.
        /// </summary>
        bool IWeakEventListener.ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
        {
            if (managerType == typeof(PropertyChangedEventManager))
            {
                base.OnPropertyChanged(nameof(IsCustomTitles));
                return true;
            }
            return false;
        }

        /// <summary>
        /// Only entities that are not blank and use Asof vintages are re-evaluated. A null value is
        /// passed on as null. 12:00 at +02:00 is passed as 10:00 UTC.
        /// </summary>
        public void OnVintageChanged(DateTimeOffset? value)
        {
            foreach (var s in m_dataStoreDefinition.Entities)
            {
                if (!s.IsBlank && s.RevisionVintageUsage == RevisionVintageUsage.Asof)
                {
                    s.EvaluateVintageFromDate(value?.UtcDateTime);
                }
            }
        }

        public DataStorePositionViewModel Position { get; set; }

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
                    this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(this.EndDate)));
                }
            }
        }

        public IDataStoreDefinition DataStoreDefinition
        {
            get { return m_dataStoreDefinition; }
        }

        /// <summary>
        /// The IDataErrorInfo members report no error for the object or for any column.
        /// </summary>
        public string Error
        {
            get { return string.Empty; }
        }

        public string this[string columnName]
        {
            get { return string.Empty; }
        }

        public IDropSource ColumnsDropSourceHandler { get; private set; }

        public IDropTarget ColumnsDropTargetHandler { get; private set; }
        /// <summary>
        /// This is a linear scan with ordinal Id matching and returns null when no entity matches;
        /// the cast throws if a matching entity is not a SeriesCalculationSetting.
        /// </summary>
        SeriesCalculationSetting IDragDropOwner<SeriesCalculationSetting>.GetItemById(string id)
        {
            foreach (IDragDropItem item in m_dataStoreDefinition.Entities)
            {
                if (item.Id.Equals(id, StringComparison.Ordinal))
                {
                    return (SeriesCalculationSetting)item;
                }
            }
            return null;
        }

        int IDragDropOwner<SeriesCalculationSetting>.GetTargetIndex(SeriesCalculationSetting target,
            DropInsertLocation location)
        {
            // The drop location is ignored, so the index is always the target's own position in
            // Entities.
            return m_dataStoreDefinition.Entities.IndexOf(a => a.Id.Equals(target.Id, StringComparison.Ordinal));
        }

        ObservableCollection<SeriesCalculationSetting> IDragDropOwner<SeriesCalculationSetting>.Items
        {
            // The cast throws InvalidCastException if the definition's Entities is not an
            // ObservableCollection of SeriesCalculationSetting.
            get { return (ObservableCollection<SeriesCalculationSetting>)m_dataStoreDefinition.Entities; }
        }

        /// <summary>
        /// SelectedIndex is -1 when nothing is selected; otherwise it is looked up in Entities on
        /// every read.
        /// </summary>
        public int SelectedIndex
        {
            get
            {
                if (m_currentItem == null)
                {
                    return -1;
                }
                return m_dataStoreDefinition.Entities.IndexOf(m_currentItem);
            }
        }

        public SeriesCalculationSetting CurrentItem
        {
            get { return m_currentItem; }
            set
            {
                if (value != m_currentItem)
                {
                    m_currentItem = value;
                    OnPropertyChanged("CurrentItem");
                }
            }
        }

        /// <summary>
        /// Every source and target pair is accepted.
        /// </summary>
        bool IDragDropOwner<SeriesCalculationSetting>.IsValidTarget(SeriesCalculationSetting source, SeriesCalculationSetting target)
        {
            return true;
        }

        void IDragDropOwner<SeriesCalculationSetting>.OnDropped(SeriesCalculationSetting source)
        {
        }
    }
}
