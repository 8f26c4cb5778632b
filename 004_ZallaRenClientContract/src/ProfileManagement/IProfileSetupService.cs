/*
 * A synchronous, parameterless check that may trigger profile setup and returns nothing.
 */
namespace ZallaRen.ClientContract.ProfileManagement;

public interface IProfileSetupService
{
    void CheckAndTriggerProfileSetup();
}
