/*
 * Presents one series for display. Initialize copies the "Frequency" meta attribute and the
 * calendar start date from a Series, raising change notifications, and returns the same instance
 * so construction and initialization can be chained. Frequency is stored as the raw attribute
 * value and turned into presentation text by the injected attribute collection each time it is
 * read.
 */
using System;
using System.Threading;
using ZallaRen;
using ZallaRen.Common.Entities;
using ZallaRen.Communication.Entity;
using ZallaRen.WpfClient.ViewModels;

namespace Belnetor.EViews.Modules.SeriesBrowser
{
    public sealed class SelectedSeriesViewModel : ViewModelBase
    {
        private readonly IDictionaryAttributeCollectionSource m_attributeCollectionSource;
        private string m_title;
        private string m_frequency;
        private DateTime m_startDate;

        public SelectedSeriesViewModel(IDictionaryAttributeCollectionSource attributeCollectionSource)
        {
            m_attributeCollectionSource = attributeCollectionSource;
        }

        public SelectedSeriesViewModel Initialize(Series series)
        {
            // A null series throws before any property is touched, so a half-initialized model is
            // never left behind.
            ArgumentNullExceptionEx.ThrowIfNull(series, nameof(series));

            // nameof(Frequency) supplies the meta attribute key "Frequency", so renaming the
            // property changes which attribute is read.
            Frequency = series.MetaAttributes.GetFirstValue<string>(nameof(Frequency));
            StartDate = series.Calendar.StartDate;
            // Series is assigned last and, being an auto-property, raises no change notification
            // of its own.
            Series = series;
            return this;
        }

        public Series Series { get; private set; }

        public string Frequency
        {
            // Looks up the "Frequency" entry of the attribute collection on every read and blocks
            // on the presentation-text task through .Result.
            get => m_attributeCollectionSource.AttributeCollection[nameof(Frequency)].GetValuePresentationText(m_frequency, CancellationToken.None).Result;
            private set
            {
                // The setters notify only when the value actually changes, so re-initializing with
                // equal values raises no events.
                if (value != m_frequency)
                {
                    m_frequency = value;
                    OnPropertyChanged();
                }
            }
        }

        public DateTime StartDate
        {
            get => m_startDate;
            private set
            {
                if (value != m_startDate)
                {
                    m_startDate = value;
                    OnPropertyChanged();
                }
            }
        }

        public string Title
        {
            get => m_title;
            set
            {
                if (value != m_title)
                {
                    m_title = value;
                    OnPropertyChanged();
                }
            }
        }
    }
}
