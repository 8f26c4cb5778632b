/*
 * Names the kinds of link a value can hold, with None meaning no link.
 */
namespace ZallaRen.Communication.Entity
{
public enum LinkType
{
	None,
	Url,
	Email,
	FilePath,
	ServerDocPath
}
}
