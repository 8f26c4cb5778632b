using System.Collections.Generic;
using System.Linq;
using ZallaRen.Utilities;
using ZallaRen.WpfClient.Modules.ChartSize;

namespace ZallaRen.WpfClient.Modules.TimeChartCopySpecial
{
    /// <summary>
    /// The saved copy-special templates that the charts and main menus offer; those that copy as a
    /// link are left out where the document cannot be linked.
    /// </summary>
    public sealed class TimeChartCopySpecialTemplateProvider : PropertyChangedBase
    {
        private readonly IChartSizeOptionFavoriteSettings m_settings;

        public TimeChartCopySpecialTemplateProvider(IChartSizeOptionFavoriteSettings settings)
        {
            m_settings = settings;
        }

        public IEnumerable<ChartSizeOptionsFavorite> Templates => m_settings.Options;

        public IEnumerable<ChartSizeOptionsFavorite> TemplatesWithoutLinks => m_settings.Options.Where(o => !o.CopyAsLink);

        public bool HasTemplates => Templates.Any();

        public bool HasTemplatesWithoutLinks => TemplatesWithoutLinks.Any();
    }
}
