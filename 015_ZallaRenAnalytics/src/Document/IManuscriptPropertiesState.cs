/*
 * Tracks unsaved properties and receives a notice when setting them is done.
 */
namespace ZallaRen.Analytics.Document
{
    public interface IManuscriptPropertiesState
    {
        bool HasUnsavedProperties { get; set; }
        void DoneSettingPropertiesFromSet();
    }
}
