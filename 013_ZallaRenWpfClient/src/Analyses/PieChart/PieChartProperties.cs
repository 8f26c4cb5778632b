/*
 * Describes the editable configuration of one pie chart on top of the inherited template settings:
 * its size and unit, legend text, eight slice templates, a nested chart template, the series list
 * and the alias/id maps. Most setters hand their backing field to the inherited UpdateProperty.
 * Attributes mark what the manuscript generator reads: plain values, nested property groups, the
 * channel collection, and string Source properties. Each Source property names the property it
 * feeds through VariableTargets.
 */
using ZallaRen.Analytics.Analyses;
using ZallaRen.Analytics.Analyses.CommonProperties;
using ZallaRen.Analytics.Document;
using ZallaRen.Utilities;
using Prism.Mvvm;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using ZallaRen.Common.Enums;

namespace ZallaRen.WpfClient.Analyses.PieChart
{
    [ManuscriptGenerator]
    public class PieChartProperties : PieChartTemplateProperties, IChartPresentation
    {
        /// <summary>
        /// Starts with the same text as the Default declared on DefaultLegendText, so a new
        /// instance already holds the declared default; change both together.
        /// </summary>
        private string m_defaultLegendText = "{s .Label}";

        /// <summary>
        /// A plain auto-property: unlike the other settable properties here, setting it does not
        /// call UpdateProperty.
        /// </summary>
        [PresentationProperty]
        public bool SaveAllProperties { get; set; }

        /// <summary>
        /// The alias-to-id and id-to-alias maps are stored in separate fields. Setting one does not
        /// touch the other, so callers keep them consistent by setting both.
        /// </summary>
        [PresentationProperty]
        public IReadOnlyDictionary<string,string> AliasToIdMap
        {
            get => m_aliasToIdMap;
            set => UpdateProperty(ref m_aliasToIdMap,value);
        }
         private IReadOnlyDictionary<string, string> m_aliasToIdMap;

        [PresentationProperty]
        public IReadOnlyDictionary<string, string> IdToAliasMap
        {
            get => m_idToAliasMap;
            set => UpdateProperty(ref m_idToAliasMap, value);
        }
        private IReadOnlyDictionary<string, string> m_idToAliasMap;
        /// <summary>
        /// Linked to UnitSource below, whose VariableTargets names this property by the string
        /// "Unit".
        /// </summary>
        [ManuscriptProperty("Unit for chart size")]
        public ChartSizeUnit Unit
        {
            get => m_unit;
            set => UpdateProperty(ref m_unit, value);
        }
        private ChartSizeUnit m_unit;
        /// <summary>
        /// Backed by m_userSizeInUnit; because it is a System.Windows.Size struct, it is 0 by 0
        /// until a value is assigned.
        /// </summary>
        [ManuscriptProperty("Presentation size in unit")]
        public Size PresentationSizeInUnit
        {
            get => m_userSizeInUnit;
            set => UpdateProperty(ref m_userSizeInUnit, value);
        }
        private Size m_userSizeInUnit;

        
        [ManuscriptProperty("Default legend text",Default = "{s .Label}")]
        public string DefaultLegendText
        {
            get => m_defaultLegendText;
            set => UpdateProperty(ref m_defaultLegendText, value);
        }
        /// <summary>
        /// There are eight fixed slots of slice templates, each with its own field and each null
        /// until assigned; no collection indexes them.
        /// </summary>
        [ManuscriptNestedProperty]
        public SliceTemplateProperties GraphTemplate1
        {
            get => m_graphTemplate1;
            set => UpdateProperty(ref m_graphTemplate1, value);
        }
        private SliceTemplateProperties m_graphTemplate1;
        [ManuscriptNestedProperty]
        public SliceTemplateProperties GraphTemplate2
        {
            get => m_graphTemplate2;
            set => UpdateProperty(ref m_graphTemplate2, value);
        }
        private SliceTemplateProperties m_graphTemplate2;
        [ManuscriptNestedProperty]
        public SliceTemplateProperties GraphTemplate3
        {
            get => m_graphTemplate3;
            set => UpdateProperty(ref m_graphTemplate3, value);
        }
        private SliceTemplateProperties m_graphTemplate3;
        [ManuscriptNestedProperty]
        public SliceTemplateProperties GraphTemplate4
        {
            get => m_graphTemplate4;
            set => UpdateProperty(ref m_graphTemplate4, value);
        }
        private SliceTemplateProperties m_graphTemplate4;
        [ManuscriptNestedProperty]
        public SliceTemplateProperties GraphTemplate5
        {
            get => m_graphTemplate5;
            set => UpdateProperty(ref m_graphTemplate5, value);
        }
        private SliceTemplateProperties m_graphTemplate5;
        [ManuscriptNestedProperty]
        public SliceTemplateProperties GraphTemplate6
        {
            get => m_graphTemplate6;
            set => UpdateProperty(ref m_graphTemplate6, value);
        }
        private SliceTemplateProperties m_graphTemplate6;
        [ManuscriptNestedProperty]
        public SliceTemplateProperties GraphTemplate7
        {
            get => m_graphTemplate7;
            set => UpdateProperty(ref m_graphTemplate7, value);
        }
        private SliceTemplateProperties m_graphTemplate7;
        [ManuscriptNestedProperty]
        public SliceTemplateProperties GraphTemplate8
        {
            get => m_graphTemplate8;
            set => UpdateProperty(ref m_graphTemplate8, value);
        }
        private SliceTemplateProperties m_graphTemplate8;
        /// <summary>
        /// The class itself derives from PieChartTemplateProperties, but this nested Template is a
        /// separate object in its own field and stays null until set.
        /// </summary>
        [ManuscriptNestedProperty]
        public PieChartTemplateProperties Template
        {
            get => m_template;
            set => UpdateProperty(ref m_template, value);
        }
        private PieChartTemplateProperties m_template;

        /// <summary>
        /// Get-only and created once per instance, so callers add or remove series instead of
        /// replacing the list; the collection's own change events cover those edits.
        /// </summary>
        [ManuscriptChannelsProperty]
        public ObservableCollection<PieSeriesProperties> Series { get; } = new ObservableCollection<PieSeriesProperties>();
        /// <summary>
        /// Each Source property names its target only as a string in VariableTargets, so renaming
        /// the target property requires changing this string to match.
        /// </summary>
        [ManuscriptProperty("Variable source",IsSource = true,VariableTargets = new string[]{ "Unit"})]
        public string UnitSource
        {
            get => m_unitSource;
            set => UpdateProperty(ref m_unitSource, value);
        }
        private string m_unitSource;
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "PresentationSizeInUnit" })]
        public string PresentationSizeInUnitSource
        {
            get => m_presentationSizeInUnitSource;
            set => UpdateProperty(ref m_presentationSizeInUnitSource, value);
        }
        private string m_presentationSizeInUnitSource;
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "DefaultLegendText" })]
        public string DefaultLegendTextSource
        {
            get => m_defaultLegendTextSource;
            set => UpdateProperty(ref m_defaultLegendTextSource, value);
        }
        private string m_defaultLegendTextSource;
    }
}
