/*
 * Supplies a chart template and a bands template asynchronously as TemplateReference values, with
 * a settable template name.
 */
using System.Threading.Tasks;

using ZallaRen.Templates;

namespace ZallaRen.WpfClient.Modules.QualityControl
{
    public interface IQualityChartTemplateSource
    {
        Task<TemplateReference> Template();
        Task<TemplateReference> BandsTemplate();

        string TemplateName { get; set; }
    }
}
