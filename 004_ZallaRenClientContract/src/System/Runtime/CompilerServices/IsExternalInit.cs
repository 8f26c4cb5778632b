/*
 * Lets C# records and init accessors compile on targets that lack this type.
 */
namespace System.Runtime.CompilerServices;

internal class IsExternalInit
{ }
