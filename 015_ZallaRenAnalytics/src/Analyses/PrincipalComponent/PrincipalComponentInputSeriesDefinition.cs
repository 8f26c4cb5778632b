/*
 * Builds the settings tree for principal component analysis. PrincipalComponentProperties holds
 * three analysis-wide flags and a nested PrincipalComponentModels, whose collection holds
 * PrincipalComponentModel entries. Each model generates its own ChannelId and stores its component
 * settings. It also nests a PrincipalComponentInputSeriesDefinitions list that names input series
 * by channel id, each with an IncludeState. The model implements IDataErrorInfo, so a bound editor
 * can ask it for validation text on NumberOfComponent.
 */
using ZallaRen.Utilities;
using System.Collections.ObjectModel;
using ZallaRen.Analytics.Document;
using ZallaRen.AnalyticsProperties.Analyses.PrincipalComponent;

namespace ZallaRen.Analytics.Analyses.PrincipalComponent
{
    /// <summary>
    /// Has no constructor, so ChannelId stays null until a caller or loader assigns it, unlike
    /// PrincipalComponentModel, which generates one.
    /// </summary>
    public sealed class PrincipalComponentInputSeriesDefinition : PropertyChangedBase
    {
        [ManuscriptChannelIdProperty]
        public string ChannelId { get; set; }

        private IncludeState m_isIncluded;
        [ManuscriptProperty("Whether to include a series in the principal component model", Default = IncludeState.Default)]
        public IncludeState IsIncluded
        {
            get { return m_isIncluded; }
            set { UpdateProperty(ref m_isIncluded, value); }
        }

    }

    public class PrincipalComponentInputSeriesDefinitions : PropertyChangedBase
    {
        [ManuscriptChannelsProperty]
        public ObservableCollection<PrincipalComponentInputSeriesDefinition> InputSeries { get; } =
            new ObservableCollection<PrincipalComponentInputSeriesDefinition>();
    }
    
    
    public sealed class PrincipalComponentModel : PropertyChangedBase, System.ComponentModel.IDataErrorInfo
    {
        /// <summary>
        /// Created along with the model and has a public setter, so it can be replaced as a whole;
        /// it is non-null unless explicitly set to null.
        /// </summary>
        [ManuscriptNestedProperty]
        public PrincipalComponentInputSeriesDefinitions Series { get; set; } = new PrincipalComponentInputSeriesDefinitions();

        /// <summary>
        /// NumberOfComponent, UsingCorrelation and Name start at the same values their attributes
        /// declare as defaults.
        /// </summary>
        private int m_numberOfComponent = 3;
        private PrincipalComponentModelType m_modelType = PrincipalComponentModelType.Simple;
        private ComponentDirection m_componentDirection;
        private bool m_usingCorrelation = true;
        private string m_outputSeriesDescription;
        private string m_name = "Model 1";

        
        /// <summary>
        /// Gives every new model an id from CreateChannelPropertiesId; ChannelId keeps a public
        /// setter, so stored data can overwrite it.
        /// </summary>
        public PrincipalComponentModel()
        {
            ChannelId = ManuscriptPropertiesBase.CreateChannelPropertiesId();
        }

        [ManuscriptProperty("The model type.", Default = PrincipalComponentModelType.Default)]
        public PrincipalComponentModelType ModelType
        {
            get { return m_modelType; }
            set { UpdateProperty(ref m_modelType, value); }
        }
        [ManuscriptProperty("The component direction", Default = ComponentDirection.Greatest)]
        public ComponentDirection ComponentDirection
        {
            get { return m_componentDirection; }
            set { UpdateProperty(ref m_componentDirection, value); }
        }
        
        [ManuscriptChannelIdProperty]
        public string ChannelId { get; set; }

        [ManuscriptProperty("Number of components", Default = 3)]
        public int NumberOfComponent
        {
            get { return m_numberOfComponent; }
            set { UpdateProperty(ref m_numberOfComponent, value); }
        }

        [ManuscriptProperty("Output series description", Default = null)]
        public string OutputSeriesDescription
        {
            get { return m_outputSeriesDescription; }
            set { UpdateProperty(ref m_outputSeriesDescription, value); }
        }
        [ManuscriptProperty("Using correlation", Default = true)]
        public bool UsingCorrelation
        {
            get { return m_usingCorrelation; }
            set { UpdateProperty(ref m_usingCorrelation, value); }
        }
        [ManuscriptProperty("The model name", Default = "Model 1")]
        public string Name
        {
            get { return m_name; }
            set { UpdateProperty(ref m_name, value); }
        }

        /// <summary>
        /// Carries no Manuscript attribute, unlike the settings above, and nothing in this class
        /// reads or sets it.
        /// </summary>
        public bool IsNew { get; set; }

        /// <summary>
        /// Always empty, so no error is reported for the object as a whole; validation happens per
        /// property in the indexer.
        /// </summary>
        public string Error
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Checks only NumberOfComponent: a value of 0 or any negative number returns the message,
        /// 1 or more returns empty text, and every other column name returns empty text.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                
                if (columnName == nameof(NumberOfComponent))
                {
                    if (NumberOfComponent < 1)
                    {
                        return "Number of components must be equal or greater than 1";
                    }
                }
                return string.Empty;
            }
        }
    }


    public class PrincipalComponentModels : PropertyChangedBase
    {
        [ManuscriptChannelsProperty]
        public ObservableCollection<PrincipalComponentModel> Models { get; } =
            new ObservableCollection<PrincipalComponentModel>();
    }

    public class PrincipalComponentProperties : PropertyChangedBase
    {
        /// <summary>
        /// The three flags start at their declared defaults: true, true and false.
        /// </summary>
        private bool m_includeNewSeriesAutomatically = true;
        private bool m_noUsedSeriesPassThrough = true;
        private bool m_isLegacy = false;

        [ManuscriptProperty("Do not include series used in calculation in the output", Default = true)]
        public bool NoUsedSeriesPassThrough
        {
            get { return m_noUsedSeriesPassThrough; }
            set { UpdateProperty(ref m_noUsedSeriesPassThrough, value); }
        }
        [ManuscriptProperty("Include new series automatically", Default = true)]
        public bool IncludeNewSeriesAutomatically
        {
            get { return m_includeNewSeriesAutomatically; }
            set { UpdateProperty(ref m_includeNewSeriesAutomatically, value); }
        }

        [ManuscriptProperty("Is legacy", Default = false)]
        public bool IsLegacy
        {
            get { return m_isLegacy; }
            set { UpdateProperty(ref m_isLegacy, value); }
        }
        
        
        /// <summary>
        /// Created with the properties object; replacing it swaps the whole model list at once.
        /// </summary>
        [ManuscriptNestedProperty]
        public PrincipalComponentModels Models { get; set; } = new PrincipalComponentModels();
    }

}
