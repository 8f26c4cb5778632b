/*
 * Immutable record holding an invitee's email and full name, compared by value.
 */
namespace ZallaRen.ClientContract.Publish;

public record InviteInfo(string Email, string FullName);

