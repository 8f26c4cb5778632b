using System.Diagnostics.CodeAnalysis;

namespace ZallaRen.ClientContract.Publish;

/// <summary>
/// An access list with description from the service.
/// </summary>
/// <param name="Id"></param>
/// <param name="Description"></param>
public sealed record AccessList(Guid Id, string Description)
{
}
