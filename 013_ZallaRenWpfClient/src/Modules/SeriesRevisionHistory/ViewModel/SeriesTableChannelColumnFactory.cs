/*
 * Builds Telerik grid columns for table channels, each bound to the row item by an indexer key
 * made from the channel's display index. Cell templates are built once per key, sealed and kept in
 * a static cache of weak references, so columns with the same display index share one template
 * until no column holds it and the scavenging pass drops the dead entry.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Media;
using ZallaRen.WpfClient.Controls;
using ZallaRen.WpfClient.Controls.SeriesGridControl;
using Telerik.Windows.Controls;
using GridViewColumn = Telerik.Windows.Controls.GridViewColumn;

namespace ZallaRen.WpfClient.Modules.SeriesRevisionHistory.ViewModel
{
    public sealed class SeriesTableChannelColumnFactory : IColumnFactory
    {
        public GridViewColumn? CreateColumn(object item)
        {
            // Items that are not channels get no column.
            if (!(item is ITablePresentationChannel channel))
                return null;

            // Display index 2 gives the key "[2]", used both as the indexer binding path and as
            // the cache key.
            var valueColumnName = $"[{channel.DisplayIndex}]";

            var template = ResolveFromCache(valueColumnName);
            if (template == null)
            {
                var textElementFactory = new FrameworkElementFactory(typeof(TextBlock));

                var style = new Style(typeof(TextBlock));
                style.Setters.Add(new Setter(TextBlock.TextProperty, new Binding($"{valueColumnName}.Text")));
                style.Setters.Add(new Setter(TextBlock.TextAlignmentProperty, TextAlignment.Right));


                // Triggers are applied in order, so when a value is both a forecast and an error
                // the later red foreground wins over blue; the revision trigger changes only the
                // background.
                var forecastTrigger = new DataTrigger
                {
                    Binding = new Binding($"{valueColumnName}.{nameof(ITableValuePresentation.IsForecast)}"),
                    Value = true,
                };
                forecastTrigger.Setters.Add(new Setter(TextElement.ForegroundProperty, Brushes.Blue));
                style.Triggers.Add(forecastTrigger);

                var revisionTrigger = new DataTrigger
                {
                    Binding = new Binding($"{valueColumnName}.{nameof(ITableValuePresentation.IsRevision)}"),
                    Value = true,
                };
                var revisionBrush = new SolidColorBrush(Color.FromRgb(227, 218, 213));
                revisionTrigger.Setters.Add(new Setter(TextElement.BackgroundProperty, revisionBrush));
                style.Triggers.Add(revisionTrigger);

                var missingTrigger = new DataTrigger
                {
                    Binding = new Binding($"{valueColumnName}.{nameof(ITableValuePresentation.IsError)}"),
                    Value = true,
                };
                missingTrigger.Setters.Add(new Setter(TextElement.ForegroundProperty, Brushes.Red));
                style.Triggers.Add(missingTrigger);

                textElementFactory.SetValue(FrameworkElement.StyleProperty, style);

                template = new DataTemplate { VisualTree = textElementFactory };
                // Sealing makes the template immutable so several columns can share it.
                template.Seal();
                StoreInCache(valueColumnName, template);
            }

            var column = new GridViewDataColumn
            {
                DataMemberBinding = new Binding(valueColumnName),
                CellTemplate = template,
                Tag = channel,
                SortMemberPath = channel.AnalysisChannelId
            };
            // Visibility follows the channel's IsVisibleInPresentation, bound with the channel as
            // source rather than the row.
            column.SetBinding(GridViewColumn.IsVisibleProperty, new Binding(nameof(channel.IsVisibleInPresentation)) { Source = channel });

            // Runs on every created column to remove entries whose template has been collected.
            ScavangeCache();
            return column;
        }

        /// <summary>
        /// Static, so it is shared by all factory instances; weak references let templates no
        /// column uses be garbage collected.
        /// </summary>
        private static readonly Dictionary<string, System.WeakReference> TemplateCache = new Dictionary<string, System.WeakReference>();

        private static DataTemplate? ResolveFromCache(string key)
        {
            if (TemplateCache.TryGetValue(key, out var value))
            {
                if (value.IsAlive)
                    return (DataTemplate)value.Target;
            }

            return null;
        }

        private static void StoreInCache(string key, DataTemplate value)
        {
            TemplateCache[key] = new System.WeakReference(value);
        }

        private static void ScavangeCache()
        {
            foreach (var pair in TemplateCache.Where(p => !p.Value.IsAlive).Select(p => p.Key).ToList())
            {
                TemplateCache.Remove(pair);
            }
        }
    }
}
