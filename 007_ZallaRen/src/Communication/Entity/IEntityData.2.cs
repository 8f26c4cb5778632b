using System.Xml.Linq;
using ZallaRen.Common.Entities;

namespace ZallaRen.Communication.Entity
{
	/// <summary>
	/// Represents an entity in the context of the loading procedure that retrieved data from the server.
	/// </summary>
	public interface IEntityData : IEntity, IEntityContent
	{
		/// <summary>
		/// The raw XML the entity was built from, kept so values can be read again later.
		/// </summary>
		XContainer Payload { get; }

		/// <summary>
		/// Null when the entity has no persistent server-side id.
		/// </summary>
		int? ServerId { get; }
	}
}
