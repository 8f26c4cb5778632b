/*
 * Extends the account role source with a readiness flag and notification.
 */
namespace Belnetor.Excel {
	public interface IAccountRoleSourceFacade : ZallaRen.AccountSettings.IAccountRoleSource {
		bool IsReady { get; }
		void NotifyReady();
	}
}
