/*
 * Lets modules register activity view models and extra link targets. It also exposes the current
 * activity, switches activities by name and opens links of a given link type.
 */
using ZallaRen.Common;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace ZallaRen.WpfClient.Activities
{
    public interface IActivityRegister
    {

        void RegisterActivity(IActivityViewModel activityViewModel);

        void RegisterLinkTarget(ILinkTarget linkTarget);


        IActivity Current {
            get;
        }

        void Activate(string activity);

        void Open(IReadOnlyCollection<Mri> links, string linkType);
    }
}
