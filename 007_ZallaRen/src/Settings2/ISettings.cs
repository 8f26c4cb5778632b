/*
 * Declares a settings object whose state is handed over through Initialize and read back through
 * get-only properties. OriginalValues has no matching Initialize parameter, while metadata and
 * isReadOnly are passed in but exposed by no property here.
 */
using ZallaRen.Collections;
using ZallaRen.Common.Collections;

namespace ZallaRen.Settings2
{
  public interface ISettings
  {
    IImmutableMap<string, object> Values
    {
      get;
    }

    IImmutableMap<string, object> ReadOnlyValues
    {
      get;
    }

    bool HasAllReadOnlyValues
    {
      get;
    }

    IImmutableMap<string, object> OriginalValues
    {
      get;
    }

    SettingsSourceContext Context
    {
      get;
    }

    string RegistrationName
    {
      get;
    }

    void Initialize(ISettingsMetadata metadata, IImmutableMap<string, object> values, IImmutableMap<string, object> readOnlyValues, bool isReadOnly, SettingsSourceContext context, bool hasAllReadOnlyValues, string registrationName);
  }
}
