/*
 * Builds display titles for Excel output channels after dropping blank channels. Hidden mode
 * returns an empty common title and no channel titles. Long mode asks the title generator for one
 * full title per channel. Any other mode asks it once for a common title plus one unique title per
 * channel. Optional suffixes add the list description in brackets and the analysis description,
 * and with list view on the result also carries list container names. Every generator call blocks
 * on its task through .Result.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Belnetor.Excel.Core.EmbeddedDataStore.OutputFormatters;
using ZallaRen.Common.Entities;
using ZallaRen.Communication.Entity;
using Belnetor.Excel.Core.EmbeddedDataStore;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.WpfClient.OLE.ExcelEmbeddedDataStore;

namespace Belnetor.Excel.EmbeddedDataStore
{
    public static class ChannelTitleHelper
    {
        /// <summary>
        /// Defaults to including the analysis description, with list view off.
        /// </summary>
        public static TitleGeneratorResult GenerateTitlesForChannels(ITitleGenerator titleGenerator, IEnumerable<IExcelOutputChannel> channels, TitleMode titleMode)
        {
            return GenerateTitlesForChannels(titleGenerator, channels, titleMode, true, false);
        }

        /// <summary>
        /// Same as the full overload, with list view off.
        /// </summary>
        public static TitleGeneratorResult GenerateTitlesForChannels(ITitleGenerator titleGenerator, IEnumerable<IExcelOutputChannel> channels, TitleMode titleMode, bool includeAnalysisDescription)
        {
            return GenerateTitlesForChannels(titleGenerator, channels, titleMode, includeAnalysisDescription, false);
        }

        public static TitleGeneratorResult GenerateTitlesForChannels(ITitleGenerator titleGenerator, IEnumerable<IExcelOutputChannel> outputChannels, TitleMode titleMode,
                                                                     bool includeAnalysisDescription, bool enableListView)
        {
            // Blank channels are removed before any mode runs, so each title lines up with a
            // non-blank channel only.
            var channels = outputChannels.Where(a => !a.IsBlank).ToArray();
            var titles = new List<string>();
            if (titleMode == TitleMode.Hidden)
            {
                return new TitleGeneratorResult(string.Empty, titles);
            }
            // In Long mode each channel gets its own full title and there is no common title.
            if (titleMode == TitleMode.Long)
            {
                foreach (var channel in channels)
                {
                    var metaAttributeCollection = channel.MetaAttributes;
                    string title;
                    // A channel with neither a series nor meta attributes still gets an empty
                    // title, which keeps one title per channel.
                    if (channel.Series != null || metaAttributeCollection != null)
                    {
                        // .Result blocks the calling thread until the generator finishes.
                        title = titleGenerator.GetTitleForEntity("TimeSeries", channel.MetaAttributes).Result;

                        if (channel.List != null)
                        {
                            title += string.Format(CultureInfo.CurrentCulture, " [{0}]", channel.List.Description);
                        }

                        if (includeAnalysisDescription)
                        {
                            var analysisDescription = CustomTitleGenerator.GetAnalysisDescription(metaAttributeCollection);
                            title += analysisDescription;
                        }
                    }
                    else
                    {
                        title = string.Empty;
                    }

                    titles.Add(title);
                }
                return new TitleGeneratorResult(string.Empty, titles);
            }

            var metaAttributes = new List<MetaAttributeCollection>();
            var listChannelCalculationResults = new List<ReadOnlyListChannelCalculationResult>();
            var listContainerNames = new List<string>();
            string previousListContainerName = null;


            foreach (var channel in channels)
            {
                // A container name is set only on the first channel of a run with the same list
                // description; later ones get an empty string. For lists A, A, B, A the names are
                // "A", "", "B", "A". A channel with no list also gets "" and does not reset the
                // run, so A, none, A gives "A", "", "".
                var listContainerName = string.Empty;
                if (channel.List != null)
                {
                    var name = channel.List.Description;
                    if (name != previousListContainerName)
                    {
                        listContainerName = name;
                    }

                    previousListContainerName = name;
                }

                if (channel.Series != null)
                {
                    // Channels without a series get an empty collection, so the three lists stay
                    // aligned with the channels by index. Unlike Long mode, only the series is
                    // checked here.
                    metaAttributes.Add(channel.MetaAttributes);
                }
                else
                {
                    metaAttributes.Add(new MetaAttributeCollection());
                }
              
                listChannelCalculationResults.Add(channel.List);
                listContainerNames.Add(listContainerName);
            }

            var titlesResult =
                titleGenerator.GetCommonAndUniqueTitlesForEntities("TimeSeries", metaAttributes).Result;
            if (titlesResult != null && includeAnalysisDescription)
            {
                var uniqueTitles = titlesResult.UniqueTitles;
                // Index i reads listChannelCalculationResults and metaAttributes, so this relies
                // on the generator returning one unique title per entity passed in.
                for (int i = 0; i < uniqueTitles.Count; i++)
                {
                    // With list view on, the bracketed list description is left off, because the
                    // list names travel as container names instead.
                    if (listChannelCalculationResults[i] != null && !enableListView)
                    {
                        uniqueTitles[i] += string.Format(CultureInfo.CurrentCulture, " [{0}]", listChannelCalculationResults[i].Description);
                    }

                    uniqueTitles[i] += CustomTitleGenerator.GetAnalysisDescription(metaAttributes[i]);
                }
                // previousListContainerName holds the last list description seen, so this needs at
                // least one listed channel with a non-empty description.
                if (enableListView && listContainerNames.Any() && !string.IsNullOrEmpty(previousListContainerName))
                {
                    return new MultipleCommonTitleGeneratorResult(titlesResult.CommonTitle, uniqueTitles, listContainerNames);
                }
                return new TitleGeneratorResult(titlesResult.CommonTitle, uniqueTitles);
            }
            // On this path the unique titles pass through unchanged, with no list or analysis
            // suffix.
            if (titlesResult != null && enableListView && listContainerNames.Any() && !string.IsNullOrEmpty(previousListContainerName))
            {
                return new MultipleCommonTitleGeneratorResult(titlesResult.CommonTitle, titlesResult.UniqueTitles, listContainerNames);
            }

            // May be null when the generator returns null.
            return titlesResult;
        }
    }
}
