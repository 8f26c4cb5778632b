/*
 * Lists entity states; the numeric values are fixed and not consecutive.
 */
namespace ZallaRen.Communication.Entity
{
public enum EntityState
{
	Active = 0,
	Disabled = 1,
	Discontinued = 4
}
}
