/*
 * Imports custom channel weights from rows of text cells into the index builder. AddCustomWeights
 * picks a path by the builder's Method. Constant weights are written straight to each channel's
 * Weight. Otherwise each row becomes or updates a CustomWeightViewDefinition for one date.
 * Channels are matched by name or by position in a SortString-ordered list of visible channels,
 * and any list member given a weight is flagged custom. Both paths return whether a weight was
 * applied.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ZallaRen.AnalyticsProperties.Analyses.IndexBuilder;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;

namespace Belnetor.MainApp.Documents
{
    public class IndexBuilderChannelHelper
    {
        private readonly IIndexBuilderChannelProperties m_indexBuilder;
        private readonly IErrorSink m_errorSink;

        public IndexBuilderChannelHelper(IIndexBuilderChannelProperties indexBuilder, IErrorSink errorSink)
        {
            m_indexBuilder = indexBuilder;
            m_errorSink = errorSink;
        }

        /// <summary>
        /// Any exception from either path is caught and the method returns true. The user sees the
        /// error only when neither cellDate nor cellIndex is given; otherwise it is dropped
        /// silently.
        /// </summary>
        public bool AddCustomWeights(IList<IList<string>> importContent, DateTime? cellDate, int? cellIndex)
        {
            try
            {
                return m_indexBuilder.Method == IndexBuilderMethod.IndexConstantWeights
                    ? ImportConstantWeights(importContent)
                    : ImportChannelWeights(importContent, cellDate, cellIndex);
            }
            catch (Exception exception)
            {
                if (!cellDate.HasValue && !cellIndex.HasValue)
                    m_errorSink.ReportUserError(exception, "There is an error in the import file.");
               

                return true;
            }
        }

        /// <summary>
        /// Rows with two or more cells are read as name/weight pairs, and rows with a bad number or
        /// an unknown name are skipped. If no row has a second cell, the first cells are read as
        /// weights in channel order.
        /// </summary>
        private bool ImportConstantWeights(IEnumerable<IList<string>> importContent)
        {
            var result = false;

            if (importContent.Any(row => row.Count > 1))
            {
                foreach (var row in importContent.Where(row => row.Count > 1))
                    if (double.TryParse(row[1], NumberStyles.Any, CultureInfo.CurrentCulture, out var weight))
                    {
                        var c = m_indexBuilder.GetChannelByName(row[0].Trim());
                        if (c != null)
                        {
                            // A list member given its own weight is flagged custom, since clearing
                            // that flag resets its weights to the list value.
                            if (!c.IsList && c.ListId != null && !c.IsCustom)
                                c.IsCustom = true;

                            c.Weight = weight;
                            result = true;
                        }
                    }
            }
            else
                foreach (var (c, weight) in m_indexBuilder.VisibleChannels.OrderBy(c => c.SortString).SelectMany(c => !c.IsList
                                     ? c.Yield()
                                     : c.ListChannels.Cast<IndexBuilderChannelViewProperties>().OrderBy(i => i.SortString)).Where(c => !(c.IsList)).Zip(
                             importContent.Where(row => row.Count > 0).Select(row => double.TryParse(row[0], NumberStyles.Any, CultureInfo.CurrentCulture, out var dbl) ? dbl : (double?)null)
                             .WhereNotNull(), (c, weight) => (c, weight)))
                {
                    if (!c.IsList && c.ListId != null && !c.IsCustom)
                        c.IsCustom = true;

                    c.Weight = weight;
                    result = true;
                }

            return result;
        }

        public bool ImportChannelWeights(IList<IList<string>> importContent, DateTime? cellDate, int? cellIndex)
        {
            var importHadWeights = false;
            var headerRow = IndexBuilderViewProperties.GetImportHeader(importContent);
            // Order for dated rows: an expanded list is replaced by its members, and a collapsed
            // list stays one entry.
            var visibleChannelsListExpanded =
                m_indexBuilder.VisibleChannels.OrderBy(c => c.SortString)
                    .SelectMany(c => !c.IsList || !c.IsExpanded
                        ? c.Yield()
                        : c.ListChannels.Cast<IndexBuilderChannelViewProperties>().OrderBy(i => i.SortString))
                    .ToList();
            // Order for undated rows: every list entry is followed by all its members.
            var visibleChannelsListNotExpanded =
                m_indexBuilder.VisibleChannels.OrderBy(c => c.SortString)
                    .SelectMany(c => !c.IsList
                        ? c.Yield()
                        : c.Yield().Concat(c.ListChannels.Cast<IndexBuilderChannelViewProperties>().OrderBy(i => i.SortString)))
                    .ToList();

            foreach (var row in importContent)
            {
                if (row.Count == 0)
                    continue;

                bool hasExplicitDate;

                // A row is dated only if its first cell parses as a date and more cells follow;
                // the time is dropped so the StartTime lookup matches whole days.
                if (DateTime.TryParse(row[0]?.Trim(), CultureInfo.CurrentCulture, DateTimeStyles.None, out var date) &&
                    row.Count > 1)
                {
                    date = date.Date;
                    hasExplicitDate = true;
                }
                else
                {
                    // Rows whose first cell is neither such a date nor a number are skipped.
                    if (!double.TryParse(row[0]?.Trim(), NumberStyles.Any, CultureInfo.CurrentCulture, out _))
                    {
                        continue;
                    }
                    else if (!cellDate.HasValue)
                    {
                        // The row goes to the first day from today with no definition yet. New
                        // definitions are added at the end of their row, so successive undated
                        // rows land on successive free days.
                        var startDate = 0;
                        do
                        {
                            date = DateTime.Now.Date.AddDays(startDate++);
                        } while (m_indexBuilder.CustomWeightProperties.CustomWeights.FirstOrDefault(w => w.StartTime == date) != null);
                    }
                    else
                    {
                        date = cellDate.Value;
                    }
                   
                    hasExplicitDate = false;
                }

                // A date without a definition gets a new one, flagged importOnly and added after
                // its cells are set. Creating it already counts as imported weights.
                var weightsDefinition = (CustomWeightViewDefinition)m_indexBuilder.CustomWeightProperties.CustomWeights.FirstOrDefault(w => w.StartTime == date);
                var importOnly = false;
                if (weightsDefinition == null)
                {
                    importHadWeights = true;
                    importOnly = true;
                    weightsDefinition = new CustomWeightViewDefinition(m_indexBuilder) { StartTime = date };
                }

                // Cells start after the date cell when there is one; a non-numeric cell becomes
                // weight 0.
                for (var i = hasExplicitDate ? 1 : 0; i < row.Count; i++)
                {
                    if (!double.TryParse(row[i]?.Trim(), NumberStyles.Any, CultureInfo.CurrentCulture, out var weight))
                        weight = 0.0;

                    IndexBuilderChannelViewProperties importChannel;
                    if (headerRow != null && i<headerRow.Count)
                    {
                        importChannel = m_indexBuilder.GetChannelByName(headerRow[i]);
                        
                    }
                    else
                    {
                        var list = hasExplicitDate ? visibleChannelsListExpanded : visibleChannelsListNotExpanded;
                        

                        if (i > list.Count)
                            break;

                        int offset;
                        // Undated rows without cellIndex map column 0 to channel 0. Dated rows
                        // shift by -1, so column 1 is channel 0, and cellIndex is ignored. With
                        // cellIndex n ≥ 1, column 0 maps to channel n-1. Example: cellIndex 3,
                        // undated, column 2 gives idx 4.
                        if (!cellIndex.HasValue && !hasExplicitDate)
                            offset = 0;
                        else if (!cellIndex.HasValue || hasExplicitDate)
                            offset = -1;
                        else if (cellIndex.Value < 1)
                            offset = cellIndex.Value;
                        else
                            offset = cellIndex.Value - 1;
                        
                        var idx = i + offset;
                        // The row stops once the index passes the list end. A negative index, only
                        // possible with cellIndex below zero, is clamped to the first channel.
                        if (Math.Max(idx, 0) >= list.Count)
                            break;
                        importChannel = list[idx < 0 ? 0 : idx];
                    }

                    if (importChannel != null)
                    {
                        weightsDefinition.SetWeight(importChannel, weight);

                        if (!importChannel.IsList && importChannel.ListId != null && !importChannel.IsCustom)
                            importChannel.IsCustom = true;

                        importHadWeights = true;
                    }
                    else
                    {
                        weightsDefinition.SetWeight(importChannel, weight);
                    }
                }

                if (importOnly)
                    m_indexBuilder.CustomWeightProperties.CustomWeights.Add(weightsDefinition);
            }

            // The info message is shown only for a whole-file import that had rows but no usable
            // weights.
            if (cellIndex == null && cellDate == null && !importHadWeights && importContent.Count > 0)
                m_errorSink.ReportInfo("Found no usable weights.");
            
            return importHadWeights;
        }
    }
}
