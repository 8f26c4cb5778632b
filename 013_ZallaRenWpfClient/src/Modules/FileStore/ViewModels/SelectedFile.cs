/*
 * Pairs a file view model with its chart list and cancellation source, and derives a three-state
 * "all charts selected" flag that per-chart changes can refresh through UpdateGlobalState.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace ZallaRen.WpfClient.Modules.FileStore.ViewModels;

public sealed partial class SelectedFile(FileViewModel file, CancellationTokenSource cts, List<ChartInfo> charts) : ObservableObject
{
    [ObservableProperty]
    FileViewModel? file = file;

    [ObservableProperty]
    List<ChartInfo>? charts = charts;
    public CancellationTokenSource CancellationToken => cts;

    bool m_lockUpdates;

    public bool? GlobalState
    {
        // Null or empty Charts gives false, and a mixed selection gives null.
        get => Charts == null ? false : Charts.All(c => !c.Selected) == true ? false : Charts.All(c => c.Selected) == true ? true : null;
        set
        {
            // Makes UpdateGlobalState do nothing while each chart is being changed.
            m_lockUpdates = true;
            // Setting null clears every chart.
            if (value == null) value = false;
            Charts?.ForEach(c => { c.Selected = value.Value; });
            m_lockUpdates = false;
        }
    }

    public void UpdateGlobalState()
    {
        if (m_lockUpdates) return;
        OnPropertyChanged("GlobalState");
    }
}
