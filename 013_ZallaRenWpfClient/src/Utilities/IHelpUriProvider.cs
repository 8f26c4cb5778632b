/*
 * Builds a Uri for a help topic given as a string.
 */
using System;

namespace ZallaRen.WpfClient.Utilities
{
    public interface IHelpUriProvider
    {
        Uri ConstructUri( string topic );
    }
}
