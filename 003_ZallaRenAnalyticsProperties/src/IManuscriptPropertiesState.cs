/*
 * Declares an unsaved-properties flag and a call made when setting properties from a set is done.
 */
namespace ZallaRen.AnalyticsProperties
{
    public interface IManuscriptPropertiesState
    {
        bool HasUnsavedProperties { get; set; }

        void DoneSettingPropertiesFromSet();
    }
}
