/*
 * Builds a settings source from a resolver and reports whether it is read-only.
 */
namespace ZallaRen.Settings2
{
    public interface ISourceConfiguration
    {
        bool IsReadOnly { get; }

        ISettingsSource CreateSource(IResolver resolver);
    }
}
