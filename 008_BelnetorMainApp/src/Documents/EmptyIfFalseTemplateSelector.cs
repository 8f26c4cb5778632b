/*
 * Chooses a WPF data template from a bool property of the bound item, read by reflection: true
 * gives Template, and anything else gives an empty template.
 */
using System.Windows;
using System.Windows.Controls;

namespace Belnetor.MainApp.Documents
{
    public class EmptyIfFalseTemplateSelector : DataTemplateSelector
    {
        public DataTemplate Template { get; set; }
        public string PropertyName { get; set; }

        private DataTemplate EmptyTemplate { get; } = new DataTemplate();

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            bool condition = false;

            // A null item, a missing property or a non-bool value all leave condition false, so
            // the empty template is returned.
            object value = item?.GetType().GetProperty(PropertyName)?.GetValue(item);

            if (value is bool)
            {
                condition = (bool)value;
            }
            
            if (condition)
            {
                return Template;
            }

            return EmptyTemplate;
        }
    }
}
