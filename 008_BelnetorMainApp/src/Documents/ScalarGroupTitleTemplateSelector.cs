/*
 * Picks the template for an item in a scalar group title. ScalarViewProperties instances get
 * ScalarAnalysisTemplate, and anything else, including null, gets ScalarGroupTemplate; both
 * templates are assigned from outside.
 */
using System.Windows;
using System.Windows.Controls;

namespace Belnetor.MainApp.Documents
{
    public sealed class ScalarGroupTitleTemplateSelector : DataTemplateSelector
    {
        public DataTemplate ScalarGroupTemplate { get; set; }
        public DataTemplate ScalarAnalysisTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (item is ScalarViewProperties)
            {
                return ScalarAnalysisTemplate;
            }
            else
            {
                return ScalarGroupTemplate;
            }
        }
     }
}
