/*
 * Loads a list tooltip lazily. Reading ToolTip starts an asynchronous load through the provider
 * for the stored file and returns whatever is cached, which is null until the load ends. The
 * setter then raises a change notification, so the binding reads again and gets the loaded
 * tooltip.
 */
using System;
using System.Threading.Tasks;
using ZallaRen.AnalyticsProperties;
using ZallaRen.Common;
using ZallaRen.Utilities.Async;
using ZallaRen.WpfClient.ViewModels;

namespace Belnetor.MainApp.Modules.MyListsActivity.ViewModels
{
    public class MyListToolTipWrapper : PropertyChangedBase
    {
        private readonly MyListToolTipProvider m_myListToolTipProvider;
        private readonly Mri m_file;
        private MyListToolTip m_toolTip;

        public InProgressFlagViewModel IsLoading { get; } = new InProgressFlagViewModel();

        public MyListToolTipWrapper(MyListToolTipProvider myListToolTipProvider, Mri file)
        {
            this.m_myListToolTipProvider = myListToolTipProvider;
            this.m_file = file;
        }

        public MyListToolTip ToolTip
        {
            get
            {
                // The load yields at its first await, so the current, possibly null, value is
                // returned at once.
                LoadToolTip();
                return this.m_toolTip;
            }

            set => this.UpdateProperty(ref this.m_toolTip, value);
        }

        private async void LoadToolTip()
        {
            TaskUtilities.VerifyAccess();
            try
            {

                // A null claim means the loading flag is already held, so overlapping reads start
                // no second load. The claim is disposed when the try block exits, after the
                // awaited load.
                using var isLoading = this.IsLoading.TryClaim();
                if (isLoading == null || m_toolTip != null)
                {
                    return;
                }

                // ConfigureAwait(true) resumes on the captured context, so the setter runs on the
                // thread that VerifyAccess checked.
                var tooltip = await this.m_myListToolTipProvider.LoadToolTip(this.m_file).ConfigureAwait(true);
                this.ToolTip = tooltip;
            }
            catch (Exception)
            {
            }
        }
    }
}
