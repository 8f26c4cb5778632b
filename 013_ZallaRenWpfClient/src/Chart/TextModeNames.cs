/*
 * Holds fixed lists that pair TextMode values with display labels, one list for each kind of chart
 * text setting. Each public property passes its private array through Wrap on every read instead
 * of handing out the array itself.
 */
using System.Collections.Generic;

namespace ZallaRen.WpfClient.Chart
{
    using System.Windows;

    using ZallaRen.AnalyticsProperties;
    using ZallaRen.AnalyticsProperties.Analyses.Common;
    using ZallaRen.Common.Extensions;

    public static class TextModeNames
    {
        /// <summary>
        /// Title choices with no Custom entry, so only Auto and Hidden can be picked.
        /// </summary>
        private static readonly ValueDescription<TextMode>[] TheTitleModesWithoutCustom =
        {
            new ValueDescription<TextMode>(TextMode.Auto, "Automatic"),
            new ValueDescription<TextMode>(TextMode.Hidden, "Hidden"),
        };

        private static readonly ValueDescription<TextMode>[] TheTitleModes =
        {
            new ValueDescription<TextMode>(TextMode.Auto, "Automatic"),
            new ValueDescription<TextMode>(TextMode.Custom, "Custom"),
            new ValueDescription<TextMode>(TextMode.Hidden, "Hidden"),
        };

        private static readonly ValueDescription<TextMode>[] TheTextModes =
        {
            new ValueDescription<TextMode>(TextMode.Auto, "Default"),
            new ValueDescription<TextMode>(TextMode.Custom, "Custom"),
            new ValueDescription<TextMode>(TextMode.Hidden, "Hidden"),
        };

        /// <summary>
        /// This is the only list that offers TextMode.Macro, placed between Auto and Custom.
        /// </summary>
        private static readonly ValueDescription<TextMode>[] TheCopyrightTextModes =
        {
            new ValueDescription<TextMode>(TextMode.Auto, "Default"),
            new ValueDescription<TextMode>(TextMode.Macro, "Quanovel"),
            new ValueDescription<TextMode>(TextMode.Custom, "Custom"),
            new ValueDescription<TextMode>(TextMode.Hidden, "Hidden"),
        };

        /// <summary>
        /// The other three properties follow the same pattern, each over its own array.
        /// </summary>
        public static IEnumerable<ValueDescription<TextMode>> TitleModesWithoutCustom => TheTitleModesWithoutCustom.Wrap();

        public static IEnumerable<ValueDescription<TextMode>> TitleModes => TheTitleModes.Wrap();

        public static IEnumerable<ValueDescription<TextMode>> TextModes => TheTextModes.Wrap();

        public static IEnumerable<ValueDescription<TextMode>> CopyrightTextModes => TheCopyrightTextModes.Wrap();
    }
}
