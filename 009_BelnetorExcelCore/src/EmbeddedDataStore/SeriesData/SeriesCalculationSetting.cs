/*
 * Holds the settings for one data series in a calculation, such as its name, title, revision,
 * vintage usage, and rate-of-change and scale sub-settings, and raises property-change
 * notifications for the bound ones. It reads and writes these settings as XML. Initialize supplies
 * the metadata, attribute source and location downloader that the indexer, flags and location list
 * read from; before that call they return null, false or the placeholder. Reading Locations starts
 * an asynchronous download, and its results are marshalled onto the UI dispatcher. Clone copies
 * values but shares the metadata, the downloader and the location collection.
 */
namespace Belnetor.Excel.Core.EmbeddedDataStore.SeriesData 
{
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Diagnostics.CodeAnalysis;
	using System.Globalization;
	using System.Threading;
	using System.Xml.Linq;
	using ZallaRen.Common.Entities;
	using ZallaRen.Common.Extensions;
	using ZallaRen.Communication;
	using ZallaRen.Communication.Entity;
	using ZallaRen.Communication.EntityLocations;
	using ZallaRen.DataSeries;
	using ZallaRen.WpfClient.ViewModels;
	using Utilities;

    /// <summary>
    /// Data object that contains the presentation settings of a data series
    /// </summary>
    public sealed class SeriesCalculationSetting : ViewModelBase, IXmlLoadSave, IDragDropItem, IPossiblyBlankOutputItem
	{
		private IDictionaryAttributeCollectionSource m_dictionaryAttributeCollectionSource;
		private MetaAttributeCollection m_meta;
		private bool m_hasError;
		private IEntityLocationDownloader m_locationDownloader;

		/// <summary>
		/// The single "Loading..." entry stays visible until PopulateLocations clears it. It is
		/// never replaced if the downloader is null or the download returns no data.
		/// </summary>
		private ObservableCollection<TreePathDefinitionViewModel> m_locations =
            new ObservableCollection<TreePathDefinitionViewModel>
            {
                new TreePathDefinitionViewModel("Loading...",
                    new TreePathDefinition("Loading...", null), null)
            };

		/// <summary>
		/// This is set only by PopulateLocations on the dispatcher. Until it is set, each read of
		/// Locations calls LoadLocations again.
		/// </summary>
		private bool m_locationsLoaded;
		private string m_title = string.Empty;
		private bool m_isBeingCut;
		private Revision? m_revision;
		private RevisionVintageUsage m_revisionVintageUsage;

		/// <summary>
		/// Each instance gets a new 36-character hyphenated Guid string as Id. Because Id is
		/// get-only, clones receive their own Id rather than the source's.
		/// </summary>
		public SeriesCalculationSetting() 
        {
			RateOfChangeAnalysis = new RateOfChangeAnalysisSetting();
			ScaleSetting = new ScaleAnalysisSetting();
			IncludeAnalysisDescriptionInTitle = true;
			Id = Guid.NewGuid().ToString("D", CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// The downloader may be null, in which case Locations keeps showing only the placeholder
		/// entry.
		/// </summary>
		public void Initialize(MetaAttributeCollection metaAttributeCollection, 
            IDictionaryAttributeCollectionSource dictionaryAttributeCollectionSource, [AllowNull] IEntityLocationDownloader locationDownloader)
		{
			m_locationDownloader = locationDownloader;
			m_meta = metaAttributeCollection;
			m_dictionaryAttributeCollectionSource = dictionaryAttributeCollectionSource;
			RateOfChangeAnalysis.Initialize(metaAttributeCollection);
		}

		public IEnumerable<TreePathDefinitionViewModel> Locations
		{
			get
			{
				if (!m_locationsLoaded)
				{
					LoadLocations();
				}

				return m_locations;
			}
		}

		public bool IsBeingCut
		{
			get => m_isBeingCut;
			set
			{
				if (value != m_isBeingCut)
				{
					m_isBeingCut = value;
					OnPropertyChanged(nameof(IsBeingCut));
				}
			}
		}

		/// <summary>
		/// When Revision is null, rev is null and the concatenation appends nothing, so the result
		/// is just the quoted name. Otherwise the short revision string follows the name inside
		/// braces.
		/// </summary>
		public string ToSeriesExpressionWithRevision()
		{
			string rev = Revision.HasValue ? "{" + Revision.Value.ToShortString() + "}" : null;
			return Identifier.Quote(PrimaryName) + rev;
		}

		/// <summary>
		/// This runs as async void, so callers never wait on it. After ConfigureAwait(false) the
		/// code may continue on a pool thread, so the collection update is posted to the UI
		/// dispatcher through BeginInvoke. The "PrimName" metadata value is preferred over
		/// PrimaryName.
		/// </summary>
		private async void LoadLocations()
		{
			if (m_locationsLoaded || m_locationDownloader == null)
			{
				return;
			}

			if (!m_meta.TryGetFirstValue("PrimName", out string primaryName))
			{
				primaryName = PrimaryName;
			}

            var result = await m_locationDownloader
                .Download(primaryName, CachePreference.DownloadIfExpired)
                .ConfigureAwait(false);

			if (result.Data == null)
			{
				return;
			}

			System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action<object, string>(PopulateLocations), result.Data, primaryName);
		}

		/// <summary>
		/// args is the downloaded collection passed as object through the dispatcher delegate. The
		/// placeholder is cleared first, then view models for each location's roots are appended.
		/// </summary>
		private void PopulateLocations(object args, string primaryName)
		{
			var locations = (EntityLocationDefinitionCollection) args;
			m_locations.Clear();
			
			foreach (var location in locations)
			{
				m_locations.AddRange(TreePathDefinitionViewModel.CreateViewModels(location.Roots, primaryName));
			}

			m_locationsLoaded = true;
		}

		/// <summary>
		/// This method does nothing unless the usage is BaseRevisionOnVintageDate and a source
		/// series is set. It blocks on the asynchronous series calls. Given a date, Revision takes
		/// that vintage's RevisionTimeStamp, or stays unchanged if the stamp is absent; given null,
		/// Revision is cleared.
		/// </summary>
		public void EvaluateVintageFromDate(DateTime? vintage)
		{
			if (RevisionVintageUsage != RevisionVintageUsage.BaseRevisionOnVintageDate || SourceSeries == null)
			{
				return;
			}

			var series = !vintage.HasValue 
				? SourceSeries.GetHead().GetAwaiter().GetResult() 
				: SourceSeries.GetVintage(vintage.Value).GetAwaiter().GetResult();

			if (vintage.HasValue)
			{
				DateTime vintageDate;
				if(series.MetaAttributes.TryGetFirstValue("RevisionTimeStamp", out vintageDate))
				{
					Revision = ZallaRen.Common.Entities.Revision.FromVintage(vintageDate);
				}
			}
			else
			{
				Revision = null;
			}
		}

		public string PrimaryName { get; set; }
        public string AnalysisChannelId { get; set; }

		/// <summary>
		/// This is a plain property with no change notification. When it is true, Title reads
		/// "Blank" and the metadata-based members return null or false.
		/// </summary>
		public bool IsBlank { get; set; }

		public string Title
		{
			get => IsBlank ? "Blank" : m_title;
			set
			{
				if (m_title != value)
				{
					m_title = value;
					OnPropertyChanged(nameof(Title));
				}
			}
		}

		public bool HasError
		{
			get => m_hasError;
			set
			{
				if (m_hasError != value)
				{
					m_hasError = value;
					OnPropertyChanged(nameof(HasError));
				}
			}
		}

		/// <summary>
		/// An attribute name found in the dictionary source is resolved from the first metadata
		/// value into presentation text, and this blocks on the task. Such a name takes precedence
		/// over the special "Revision" key. Unknown names, and known names without a metadata
		/// value, yield null.
		/// </summary>
		public object this[string name]
		{
			get
			{
				if (m_meta == null || IsBlank)
				{
					return null;
				}

				if (m_dictionaryAttributeCollectionSource.AttributeCollection.TryGetValue(name, out var attributeToLookUp))
				{
					if (!m_meta.TryGetFirstValue(name, out object parentReference))
					{
						return null;
					}

					return attributeToLookUp.GetValuePresentationText(parentReference, CancellationToken.None).Result;
				}

				if (name == "Revision")
				{
					return Revision?.ToShortString();
				}

				return null;
			}
		}

		/// <summary>
		/// This is true only when the first EntityState value in the metadata is Discontinued.
		/// </summary>
		public bool IsDiscontinued
		{
			get
			{
				if (m_meta == null || IsBlank)
				{
					return false;
				}

				return m_meta.TryGetFirstValue("EntityState", out EntityState entityState) && entityState == EntityState.Discontinued;
			}
		}

		/// <summary>
		/// True when the series' metadata names alternatives to it (EntityAlternatives).
		/// </summary>
		public bool HasAlternatives => m_meta != null && !IsBlank && m_meta.TryGetValues("EntityAlternatives", out var alternatives) && alternatives.Count > 0;

		public MetaAttributeCollection Meta => m_meta;

		public RateOfChangeAnalysisSetting RateOfChangeAnalysis { get; }
		public ScaleAnalysisSetting ScaleSetting { get; }

		public Revision? Revision
		{
			get => m_revision;
			set => UpdateProperty(ref m_revision, value);
		}

		public bool IncludeAnalysisDescriptionInTitle { get; set; }

		/// <summary>
		/// The metadata, downloader, SourceSeries and the same location collection instance are
		/// shared, so a later population through either object changes both lists. The sub-settings
		/// are copied by value. IsBeingCut, DisplayIndex and AnalysisChannelId are not carried
		/// over.
		/// </summary>
		public SeriesCalculationSetting Clone()
		{
			var cloned = new SeriesCalculationSetting
			{
				m_meta = m_meta,
				IsBlank = IsBlank,
				m_hasError = m_hasError,
				m_title = m_title,
				m_locationDownloader = m_locationDownloader,
				m_dictionaryAttributeCollectionSource = m_dictionaryAttributeCollectionSource,
				m_locationsLoaded = m_locationsLoaded,
				m_locations = m_locations,
				IncludeAnalysisDescriptionInTitle = IncludeAnalysisDescriptionInTitle,
				PrimaryName = PrimaryName,
				Revision = Revision,
				RevisionVintageUsage = RevisionVintageUsage,
				SourceSeries = SourceSeries
			};

			cloned.RateOfChangeAnalysis.CopyFromSetting(RateOfChangeAnalysis);
			cloned.ScaleSetting.CopyFromSetting(ScaleSetting);

			return cloned;
		}

		public ISeriesWithRevisions SourceSeries { get; set; }

		public RevisionVintageUsage RevisionVintageUsage
		{
			get => m_revisionVintageUsage;
			set => UpdateProperty(ref m_revisionVintageUsage, value);
		}

		/// <summary>
		/// An element named "Blank" only marks the item as blank and skips everything else. A
		/// missing IncludeAnalysisDescription defaults to true. An unparsable or absent Rev, or an
		/// absent RevUse, leaves the current value unchanged. A missing Title sets it to null.
		/// </summary>
		public void LoadFromXml(XElement document)
		{
			if (document.Name == "Blank")
			{
				IsBlank = true;
				return;
			}

			PrimaryName = (string) document.Attribute("PrimaryName");
			IncludeAnalysisDescriptionInTitle = (bool?) document.Attribute("IncludeAnalysisDescription") ?? true;
			if(ZallaRen.Common.Entities.Revision.TryParse((string)document.Attribute("Rev"), CultureInfo.InvariantCulture, out Revision? rev))
			{
				Revision = rev;
			}

			if((int?)document.Attribute("RevUse") is { } revUseValue)
			{
				RevisionVintageUsage = (RevisionVintageUsage)revUseValue;
			}

			Title = (string) document.Attribute("Title");
			
			var rocAnalysis = document.Element("Analysis");
			if (rocAnalysis != null)
			{
				RateOfChangeAnalysis.LoadFromXml(rocAnalysis);
			}

			var scaleAnalysis = document.Element("ScaleSettings");
			if (scaleAnalysis != null)
			{
				ScaleSetting.LoadFromXml(scaleAnalysis);
			}
		}

		/// <summary>
		/// Rev is written only when a revision exists. RevUse is written only when it differs from
		/// BaseRevisionOnVintageDate. IncludeAnalysisDescription is written only when false.
		/// PrimaryName and Title must be non-null here because XAttribute rejects null values.
		/// </summary>
		public void SaveToXml(XElement document)
		{
			if (IsBlank)
			{
				document.Add(new XElement("Blank"));
				return;
			}

			var xml = new XElement("Entity");

			if (Revision.HasValue)
			{
				xml.Add(new XAttribute("Rev", Revision.Value.ToString(CultureInfo.InvariantCulture)));
			}

			if (RevisionVintageUsage != RevisionVintageUsage.BaseRevisionOnVintageDate)
			{
				xml.Add(new XAttribute("RevUse", (int)RevisionVintageUsage));
			}

			xml.Add(new XAttribute("PrimaryName", PrimaryName));
			xml.Add(new XAttribute("Title", Title));
			if (!IncludeAnalysisDescriptionInTitle)
			{
				xml.Add(new XAttribute("IncludeAnalysisDescription", false));
			}

			// The sub-settings append their own elements to the entity element. LoadFromXml reads
			// them back from the "Analysis" and "ScaleSettings" children.
			RateOfChangeAnalysis.SaveToXml(xml);
			ScaleSetting.SaveToXml(xml);

			document.Add(xml);
		}

		public int DisplayIndex { get; set; }
		
		public string Id { get; }
	}
}
