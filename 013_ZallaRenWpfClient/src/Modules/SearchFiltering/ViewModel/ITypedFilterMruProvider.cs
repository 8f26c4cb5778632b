/*
 * A most-recently-used list of filter option view models. Initialize takes a value and a
 * description and returns an ITypedFilterMruProvider, so calls can chain. AddMru and RemoveMru
 * edit the list by Mri.
 */
using log4net;

using System.Collections.Generic;

using ZallaRen.Common;

namespace ZallaRen.WpfClient.Modules.SearchFiltering.ViewModel
{
    public interface ITypedFilterMruProvider
    {
        IEnumerable<BaseSearchFilterOptionViewModel> MruList { get; }
        bool HasMruList { get; }
        ITypedFilterMruProvider Initialize(string value, string description);

        void RemoveMru(Mri mru);
        void AddMru(Mri mru);
    }
}
