/*
 * The four error cases that SaveAccessSettings can report.
 */
namespace ZallaRen.ClientContract.Publish;

public enum SaveAccessSettingsError
{
    EmptyAccessList,
    MaximumEmailAddresses,
    EmptyInvitedEmailList,
    MustBePublishedToBePublic
}
