using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using ZallaRen.AnalyticsProperties;
using ZallaRen;
using ZallaRen.Utilities;
using ZallaRen.AnalyticsProperties.Analyses.VectorAutoregression;

namespace Belnetor.MainApp.Documents
{
    /// <summary>
    /// One row of the lag grid, pairing a channel with the correlated channel in m_parent; it also
    /// validates that at least one endogenous lag is ticked.
    /// </summary>
    public sealed class VectorAutoregressionLagChannelViewProperties : ZallaRen.AnalyticsProperties.PropertyChangedBase, IWeakEventListener, IDataErrorInfo
    {
        private readonly VectorAutoregressionChannelViewProperties m_channel;
        private readonly VectorAutoregressionChannelViewProperties m_parent;
        /// <summary>
        /// Claimed while this row writes a lag, so that the change echoed back from the model does
        /// not raise the indexer a second time.
        /// </summary>
        private readonly InProgressFlag m_isDoingInternalUpdates = new InProgressFlag();
        private IEnumerable<VectorAutoregressionLagChannelViewProperties> m_lagGroup;
        private int m_maximumEndogenousLags;
        private VectorAutoregressionLagChannelViewProperties m_equation;

        /// <summary>
        /// Model which is used to describe a row or channel in the lag grid.
        /// </summary>
        /// <param name="parent">the correlated analysis, which is x or y depending on lag type</param>
        /// <param name="channel">the description of this element in the lag grid</param>
        /// <param name="isVariable">true if this is a variable in the model, otherwise it is an equation in VAR</param>
        public VectorAutoregressionLagChannelViewProperties(VectorAutoregressionChannelViewProperties parent, VectorAutoregressionChannelViewProperties channel, bool isVariable)
        {
            m_parent = parent ?? throw new ArgumentNullException("parent");
            m_channel = channel ?? throw new ArgumentNullException("channel");
            IsVariable = isVariable;
            PropertyChangedEventManager.AddListener(channel, this, string.Empty);

            // Without a series there are no lag lists to watch, and the row only reads defaults.
            if (m_channel.Series != null)
            {
                m_channel.RegisterLagChangeHandler(definition =>
                {
                    if (m_isDoingInternalUpdates.IsClaimed)
                    {
                        return;
                    }
                    // "Item[]" refreshes every indexer binding in the row.
                    OnPropertyChanged("Item[]");
                });

                VectorAutoregressionSeriesDefinition series = m_channel.Series;
                series.EndogenousLags.Lags.CollectionChanged += (sender, args) =>
                {
                    if (m_isDoingInternalUpdates.IsClaimed)
                    {
                        return;
                    }
                    OnPropertyChanged("Item[]");
                };

                series.ExogenousLags.Lags.CollectionChanged += (sender, args) =>
                {
                    if (m_isDoingInternalUpdates.IsClaimed)
                    {
                        return;
                    }
                    OnPropertyChanged("Item[]");
                };

            }
        }

        public bool IsMatch(VectorAutoregressionChannelViewProperties parent, VectorAutoregressionChannelViewProperties child, bool isVariable)
        {
            return m_channel == child && m_parent == parent && IsVariable == isVariable;
        }

        /// <summary>
        /// determintes if this element is a variable in the model (typically in a right side channel)
        /// </summary>
        public bool IsVariable { get; }

        /// <summary>
        /// Returns of there is an input error to display, test to know when the gui should be decorated
        /// </summary>
        public bool HasInputError
        {
            get
            {
                return m_channel.HasInputError;
            }
        }

        public string Description
        {
            get
            {
                return GetDescription(m_channel);
            }
        }

        private string GetDescription(VectorAutoregressionChannelViewProperties channel)
        {
            if (IsVariable)
            {
                if (!string.IsNullOrEmpty(channel.SeriesCustomVariableName))
                {
                    return channel.SeriesCustomVariableName;
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(channel.SeriesCustomEquationName))
                {
                    return channel.SeriesCustomEquationName;
                }
            }

            // The fallback uses the same channel that the custom name was read from.
            return channel.Description;
        }

        /// <summary>
        /// Set a lag value
        /// </summary>
        /// <param name="index">Lag index</param>
        /// <param name="value">Value to set; true if lag is checked, false otherwise</param>
        /// <returns>true or false depending on if a lag has been set at the given index for x or y variables</returns>
        public bool this[int index]
        {
            get
            {
                return m_channel.GetSeriesLag(index, m_parent, IsVariable);
            }
            set
            {
                using (m_isDoingInternalUpdates.Claim())
                {
                    m_channel.SetSeriesLag(index, value, m_parent, IsVariable);
                    // Description is raised too, so the validation for the whole group runs again
                    // after a tick changes.
                    OnPropertyChanged("Item[]");
                    OnPropertyChanged("Description");
                }
            }
        }

        public bool CanSetLag
        {
            get
            {
                return IsVariable;
            }
        }

        bool IWeakEventListener.ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
        {
            if (managerType == typeof(PropertyChangedEventManager))
            {
                var args = (PropertyChangedEventArgs)e;
                switch (args.PropertyName)
                {
                    case "SeriesCustomEquationName":
                    case "SeriesCustomVariableName":
                        OnPropertyChanged("Description");
                        break;
                }

                if (args.PropertyName == "IsLagged")
                {
                    OnPropertyChanged("Item[]");
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// required for implementing IDataErrorInfo
        /// </summary>
        public string Error
        {
            get
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns the input error message for the given column, or an empty string if there is none.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                if (columnName == "Description")
                {
                    if (IsVariable)
                    {
                        // A variable row never shows the error itself; it asks its equation row to
                        // validate again instead.
                        m_equation.OnPropertyChanged("Description");
                        return string.Empty;
                    }

                    // The error shows only when no row in the group has any endogenous lag ticked
                    // against this parent.
                    foreach (VectorAutoregressionLagChannelViewProperties lagGroupRow in m_lagGroup)
                    {
                        // at least one endogenous lag must be set, so get the lags for this particular cross correlation
                        var lags = lagGroupRow.m_channel.Series.EndogenousLags.Lags.Where(a => a.CrossChannelId == m_parent.AnalysisChannelId).ToArray();
                        // Validation is skipped while the number of lags differs from the maximum,
                        // for example 3 definitions against a maximum of 4.
                        if (lags.Length != m_maximumEndogenousLags)
                        {
                            return string.Empty; // This is a work around for lag number change. if the lag number changes then do not validate until the lag number changes.
                        }

                        if (lags.Any(a => a.IsLagged))
                        {
                            return string.Empty;
                        }
                    }

                    return "There must be at least one lag defined for " + GetDescription(m_parent);
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Must run before Description is validated, because the indexer walks m_lagGroup and
        /// variable rows call m_equation (an equation row has none).
        /// </summary>
        public void Initialize(IEnumerable<VectorAutoregressionLagChannelViewProperties> lagGroup, int maximumEndogenousLags, VectorAutoregressionLagChannelViewProperties equation = null)
        {
            m_equation = equation;
            m_maximumEndogenousLags = maximumEndogenousLags;
            m_lagGroup = lagGroup;

            // trigger update now that the lag group is set in case an error should trigger, look at implementation of ["Description"] property
            OnPropertyChanged("Item[]");
        }
    }
}
