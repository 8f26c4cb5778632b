/*
 * Presents one channel of a lag analysis as an editable view model, built on a signed Length from
 * the base class. A positive Length means lag, a negative one means lead, and zero means no lag.
 * Method and LeadOrLagLength are two views of that one number, and each writes back into it. The
 * OnPropertyChanged override re-raises the dependent names when Length changes, so the editor
 * stays consistent. The explicit IListChannel members map the interface onto the base-class list
 * state.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using ZallaRen.AnalyticsProperties.Analyses.Lag;
using ZallaRen.WpfClient.ViewModels;
using ZallaRen.AnalyticsProperties;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;

namespace Belnetor.MainApp.Documents
{
    /// <summary>
    /// Supplies both the standard channel view contract and list-channel behaviour over the
    /// inherited lag channel settings.
    /// </summary>
    public sealed class LagChannelViewProperties : LagChannelProperties, IStandardChannelView, IListChannel
    {
        /// <summary>
        /// Holds the channel's identifier within the analysis. It is stored as given, with no
        /// checks here.
        /// </summary>
        public string AnalysisChannelId { get; set; }

        private string m_description;

        public string Description
        {
            get { return m_description; }
            set { UpdateProperty(ref m_description, value,nameof(Description)); }
        }

        private bool m_hasInputError;

        public bool HasInputError
        {
            get { return m_hasInputError; }
            set { UpdateProperty(ref m_hasInputError, value, nameof(HasInputError)); }
        }

        /// <summary>
        /// Holds the child channels when this channel stands for a list. The collection is created
        /// once and only its contents change.
        /// </summary>
        public ObservableCollection<IListChannel> ListChannels { get; } = new ObservableCollection<IListChannel>();

        /// <summary>
        /// Is false while Length is 0 (method None), so the length editor can be disabled when
        /// there is nothing to set.
        /// </summary>
        public bool CanDoLeadOrLagLengthSettings
        {
            get { return Length != 0; }
        }

        /// <summary>
        /// Gives the size of the shift as the absolute value of Length; the sign, and so the
        /// direction, is left to Method.
        /// </summary>
        public int LeadOrLagLength
        {
            get { return Math.Abs(Length); }
            set
            {
                // Writing 0 is accepted silently only when Length is already 0, so a reset that
                // comes with method None does not throw.
                if (value == 0)
                {
                    if (Length == 0)
                        return;
                }
                if (value <= 0)
                    throw new ArgumentOutOfRangeException(nameof(value), value, "The lead or lag length must be greater than zero");
                // Keeps the current direction: with Length = -3 (lead), writing 5 gives -5. When
                // Length is 0, the else branch applies, so writing 2 gives -2, which is a lead.
                if (Length > 0)
                    Length = value;
                else
                    Length = -value;
            }
        }

        /// <summary>
        /// Lists the choices the editor shows for Method, each with a label and a tooltip text.
        /// </summary>
        private static readonly ValueDescription<LagMethod>[] Methods = new[]
            {
                ValueDescription.Create(LagMethod.None, "None", "Do not lag the series"),
                ValueDescription.Create(LagMethod.Lead, "Lead", "Move the values in the series a number of observations backward in time"),
                ValueDescription.Create(LagMethod.Lag, "Lag", "Move the values in the series a number of observations forward in time")
            };

        public LagMethod Method
        {
            get
            {
                // Works from the sign of Length: 0 gives None, a negative value gives Lead, and a
                // positive value gives Lag.
                if (Length == 0)
                    return LagMethod.None;
                if (Length <= 0)
                    return LagMethod.Lead;
                return LagMethod.Lag;
            }
            set
            {
                // Each branch returns early if the sign already matches, so no notification is
                // raised. Otherwise it sets or flips the sign and keeps the size: Length = 4
                // switched to Lead becomes -4, and switching from None starts at a size of 1.
                switch (value)
                {
                    case LagMethod.None:
                        if (Length == 0)
                            return;
                        Length = 0;
                        break;
                    case LagMethod.Lead:
                        if (Length < 0)
                            return;
                        if (Length == 0)
                            Length = -1;
                        else
                            Length = -Length;
                        break;
                    case LagMethod.Lag:
                        if (Length > 0)
                            return;
                        if (Length == 0)
                            Length = 1;
                        else
                            Length = -Length;
                        break;
                    default:
                        // Any value outside the three known members is rejected.
                        throw new ArgumentOutOfRangeException(nameof(value));
                }
                OnPropertyChanged("Method");
            }
        }

        /// <summary>
        /// For the editor only
        /// </summary>
        public static IEnumerable<ValueDescription<LagMethod>> LagMethods
        {
            // Returns the static Methods table through the Wrap extension.
            get { return Methods.Wrap(); }
        }

        private string m_frequency;

        /// <summary>
        /// The MetaProperty attribute tags this property with the name "Frequency".
        /// </summary>
        [MetaProperty("Frequency")]
        public string Frequency
        {
            get { return m_frequency; }
            set { UpdateProperty(ref m_frequency, value, nameof(Frequency)); }
        }

        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            // Every view property here is derived from Length, so a change to Length raises all
            // three dependent names. Otherwise bindings would show stale values.
            if (e.PropertyName == nameof(Length))
            {
                OnPropertyChanged(nameof(CanDoLeadOrLagLengthSettings));
                OnPropertyChanged(nameof(LeadOrLagLength));
                OnPropertyChanged(nameof(Method));
            }
        }

        /// <summary>
        /// The IListChannel members are implemented explicitly and only pass through to the
        /// inherited members of the same name.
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

        /// <summary>
        /// Read-only through the interface, even though the other list members can be set.
        /// </summary>
        bool IListChannel.LoadPropertiesFromList { get { return base.LoadPropertiesFromList; } }

        string IListChannel.SortString
        {
            get { return base.SortString; }
            set{ base.SortString = value; }
        }
    }
}
