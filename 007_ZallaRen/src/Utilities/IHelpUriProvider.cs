/*
 * Turns a help topic string into a Uri, with the address format left to implementations.
 */
using System;

namespace ZallaRen.Utilities
{
    public interface IHelpUriProvider
    {
        Uri ConstructUri(string topic);
    }
}
