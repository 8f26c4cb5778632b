/*
 * Supplies an editable dynamic text item.
 */
namespace ZallaRen.Analytics.DynamicText
{
    public interface IEditableDynamicTextItemSource
    {
        IEditableDynamicTextItem EditableItem { get; }
    }
}
