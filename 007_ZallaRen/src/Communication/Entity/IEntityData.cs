using ZallaRen.Common.Entities;
using System.Xml.Linq;

namespace ZallaRen.Communication.Entity
{
/// <summary>
/// Combines the entity and its content with the raw XML payload and an optional server id. Both of
/// these may be null, so callers must check before use.
/// </summary>
public interface IEntityData : IEntity, IEntityContent
{
	/// <summary>
	/// May be <see langword="null"/> for apps that don't need to read it. The framework does read the XML
	/// as part of the <see cref="IEntityContent"/>.
	/// </summary>
	XContainer? Payload { get; }

	/// <summary>
	/// Set to <see langword="null"/> for most Avalonia apps as the server ID is irrelevant. Eikon apps
	/// like Chart Books do read and set the server ID in order to store it in the Pixel Persistence service.
	/// </summary>
	int? ServerId { get; }
}
}
