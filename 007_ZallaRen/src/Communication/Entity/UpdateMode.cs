/*
 * Chooses between an incremental update and a full update.
 */
namespace ZallaRen.Communication.Entity
{
public enum UpdateMode
{
	Incremental,
	Full
}
}
