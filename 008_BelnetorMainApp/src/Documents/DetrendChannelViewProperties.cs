/*
 * Presents detrend channel settings to the view and keeps the calculation method and the display
 * method consistent. The multiplicative display option is offered only for the linear and
 * exponential trend methods. Changing the method through CurrentMethod runs inside an undo
 * transaction on the document given to the constructor, and an unsupported display method is reset
 * to subtract in the same transaction. OnPropertyChanged re-raises the derived properties whenever
 * CalculationMethod or DisplayMethod changes, and a Frequency observer re-raises IsOrdinal. The
 * IListChannel members pass straight through to the list state held by the base class.
 */
using System.ComponentModel;
using System.Linq;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.Detrend;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;
using ZallaRen.WpfClient.ViewModels;

namespace Belnetor.MainApp.Documents;

public sealed class DetrendChannelViewProperties : DetrendChannelProperties, IStandardChannelView, IListChannel
{
    /// <summary>
    /// Target of the undo transaction that CurrentMethod opens when the method changes.
    /// </summary>
    private readonly IManuscriptDataViewModel m_document;

    public DetrendChannelViewProperties(IManuscriptDataViewModel document)
    {
        this.m_document = document;
        // Registers FrequencyChanged for Frequency by name, so that IsOrdinal, which is derived
        // from Frequency, is re-notified whenever Frequency changes.
        this.Observe(nameof(this.Frequency), this.FrequencyChanged);
    }

    #region IStandardChannelView

    public string AnalysisChannelId { get; set; }

    private string m_description;

    public string Description
    {
        get { return m_description; }
        set { this.UpdateProperty(ref this.m_description, value, nameof(this.Description)); }
    }

    /// <summary>
    /// Any method other than None counts, including Mean, Median, Min and Max.
    /// </summary>
    public bool HasMethod => this.CalculationMethod != DetrendCalculationMethod.None;

    private string m_frequency;

    [MetaProperty(nameof(Frequency))]
    public string Frequency
    {
        get { return this.m_frequency; }
        set { this.UpdateProperty(ref this.m_frequency, value, nameof(this.Frequency)); }
    }

    /// <summary>
    /// A null Frequency yields false without calling WellKnownAttributeNames.IsOrdinal.
    /// </summary>
    public bool IsOrdinal => this.Frequency != null && WellKnownAttributeNames.IsOrdinal(this.Frequency);

    /// <summary>
    /// True only for Trend and ExponentialTrend. These are the same two methods for which
    /// DisplayMethods includes the multiplicative entry.
    /// </summary>
    public bool CanSetDisplayMethod
    {
        get
        {
            if (!this.HasMethod)
            {
                return false;
            }
            return
                this.CalculationMethod == DetrendCalculationMethod.Trend ||
                this.CalculationMethod == DetrendCalculationMethod.ExponentialTrend;
        }
    }

    private bool m_hasInputError;

    public bool HasInputError
    {
        get { return this.m_hasInputError; }
        set { this.UpdateProperty(ref this.m_hasInputError, value, nameof(this.HasInputError)); }
    }

    #endregion

    #region Display methods

    /// <summary>
    /// Offered for every method except the two trend methods, so only subtraction can be chosen.
    /// </summary>
    private static readonly ValueDescription<DisplayMethod>[] DisplayMethodValuesLimited =
        [
            new(DisplayMethod.RemovedAdditive, "Subtract", "Subtract the statistics from the series")
        ];

    private static readonly ValueDescription<DisplayMethod>[] DisplayMethodValuesComplete =
        [
            new(DisplayMethod.RemovedAdditive, "Subtract", "Subtract the statistics from the series"),
            new(DisplayMethod.RemovedMultiplicative, "Multiply", "Divide the series with the statistics")
        ];

    /// <summary>
    /// Chooses between the two static arrays. For example, Mean gets only Subtract, while Trend
    /// gets both Subtract and Multiply. CurrentMethod and the ResultingDisplayMethod setter check
    /// candidate values against this list.
    /// </summary>
    public System.Collections.Generic.IEnumerable<ValueDescription<DisplayMethod>> DisplayMethods
    {
        get
        {
            if (this.CalculationMethod != DetrendCalculationMethod.ExponentialTrend &&
                this.CalculationMethod != DetrendCalculationMethod.Trend)
            {
                return DisplayMethodValuesLimited.Wrap();
            }
            return DisplayMethodValuesComplete.Wrap();
        }
    }

    public DisplayMethod ResultingDisplayMethod
    {
        get
        {
            // Only the value that is read is adjusted; the stored DisplayMethod is left as it is.
            // For example, Median combined with a stored RemovedMultiplicative reads as
            // RemovedAdditive.
            if (this.CalculationMethod != DetrendCalculationMethod.ExponentialTrend &&
                this.CalculationMethod != DetrendCalculationMethod.Trend &&
                this.DisplayMethod == DisplayMethod.RemovedMultiplicative)
            {
                // Not supported. Set to subtract
                return DisplayMethod.RemovedAdditive;
            }
            return this.DisplayMethod;
        }
        set
        {
            // Values missing from DisplayMethods are ignored without error. For example, setting
            // Multiply while the method is Mean leaves DisplayMethod unchanged.
            if (this.DisplayMethods.Any(a => a.Value == value))
            {
                this.DisplayMethod = value;
            }
        }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Single static list shared by all instances, pairing each calculation method with its label.
    /// </summary>
    private static readonly ValueDescription<DetrendCalculationMethod>[] Methods =
        [
            new(DetrendCalculationMethod.None, "None"),
            new(DetrendCalculationMethod.Mean, "Mean"),
            new(DetrendCalculationMethod.Median, "Median"),
            new(DetrendCalculationMethod.Min, "Min"),
            new(DetrendCalculationMethod.Max, "Max"),
            new(DetrendCalculationMethod.Trend, "Linear trend"),
            new(DetrendCalculationMethod.ExponentialTrend, "Exponential trend")
        ];

    public static System.Collections.Generic.IEnumerable<ValueDescription<DetrendCalculationMethod>> DetrendMethods
    {
        get { return Methods.Wrap(); }
    }

    public DetrendCalculationMethod CurrentMethod
    {
        get { return this.CalculationMethod; }
        set
        {
            var current = this.CurrentMethod;
            // The early return means no undo transaction is opened when the method stays the same.
            if (value == current)
            {
                return;
            }

            // The method change and any display-method reset share this one transaction. If an
            // exception occurs before Commit, the using statement disposes the transaction without
            // committing it.
            using var undo = new ManuscriptViewModelUndoTransaction(this.m_document, "Change of method");
            this.CalculationMethod = value;
            // DisplayMethods already reflects the new method at this point. For example, switching
            // from Trend with Multiply to Mean finds no match, so DisplayMethod is set to
            // Subtract.
            if (this.DisplayMethods.All(a => a.Value != this.DisplayMethod))
            {
                this.DisplayMethod = DisplayMethod.RemovedAdditive;
            }
            undo.Commit();
        }
    }

    #endregion

    public System.Collections.ObjectModel.ObservableCollection<IListChannel> ListChannels { get; } = [];

    /// <summary>
    /// Each explicit IListChannel member forwards to the base-class member of the same name.
    /// </summary>
    bool IListChannel.IsList
    {
        get { return base.IsList; }
        set { base.IsList = value; }
    }

    string IListChannel.ListId
    {
        get { return base.ListId; }
        set { base.ListId = value; }
    }

    bool IListChannel.IsExpanded
    {
        get { return base.IsExpanded; }
        set { base.IsExpanded = value; }
    }

    bool IListChannel.IsCustom
    {
        get { return base.IsCustom; }
        set { base.IsCustom = value; }
    }

    bool IListChannel.LoadPropertiesFromList => base.LoadPropertiesFromList;

    string IListChannel.SortString
    {
        get { return this.SortString; }
        set { this.SortString = value; }
    }

    protected override void OnPropertyChanged(PropertyChangedEventArgs e)
    {
        // The base call comes first, so the notification for the changed property goes out before
        // the derived ones.
        base.OnPropertyChanged(e);
        // Each of these five properties reads CalculationMethod, so their bindings must be
        // refreshed when it changes.
        if (e.PropertyName == nameof(CalculationMethod))
        {
            this.OnPropertyChanged(nameof(this.HasMethod));
            this.OnPropertyChanged(nameof(this.DisplayMethods));
            this.OnPropertyChanged(nameof(this.ResultingDisplayMethod));
            this.OnPropertyChanged(nameof(this.CurrentMethod));
            this.OnPropertyChanged(nameof(this.CanSetDisplayMethod));
        }

        // ResultingDisplayMethod also depends on DisplayMethod, so it is re-raised here as well.
        if (e.PropertyName == nameof(DisplayMethod))
        {
            this.OnPropertyChanged(nameof(this.ResultingDisplayMethod));
        }
    }

    private void FrequencyChanged()
    {
        this.OnPropertyChanged(nameof(this.IsOrdinal));
    }
}
