/*
 * Maps ServerSelection values to fixed server base URLs and back, and reads a display name from an
 * enum field's Description attribute. Unrecognised input maps to Prod in both directions.
 */
using ZallaRen.WindowsClient.Profile;
using System.ComponentModel;
using System.Reflection;

namespace ZallaRen.WpfClient.Modules.ProfileManagement
{
    public static class ServerSelectionHelper
    {
        public const string ProdUrl = "https://app1.analytics-host.example/app";
        public const string WeeklyUrl = "https://appt.analytics-host.example/app";
        public const string DailyUrl = "https://apps.analytics-host.example/app";

        /// <summary>
        /// Any value other than Weekly or Daily, including undefined numeric values, gives the Prod
        /// URL.
        /// </summary>
        public static string ToUrl(ServerSelection selection)
        {
            return selection switch
            {
                ServerSelection.Weekly => WeeklyUrl,
                ServerSelection.Daily => DailyUrl,
                _ => ProdUrl
            };
        }

        public static string ToDisplayName(ServerSelection selection)
        {
            // For a value with no named field, such as a cast number, GetField returns null and
            // the plain name string is returned.
            FieldInfo field = typeof(ServerSelection).GetField(selection.ToString());
            DescriptionAttribute[] attrs = field?.GetCustomAttributes(typeof(DescriptionAttribute), false) as DescriptionAttribute[];
            if (attrs == null || attrs.Length == 0)
            {
                return selection.ToString();
            }

            return attrs[0].Description;
        }

        public static ServerSelection FromUrl(string url)
        {
            // A trailing slash is trimmed first, so a URL ending in a slash still matches. Null or
            // unmatched URLs fall back to Prod.
            return url?.TrimEnd('/') switch
            {
                WeeklyUrl => ServerSelection.Weekly,
                DailyUrl => ServerSelection.Daily,
                _ => ServerSelection.Prod
            };
        }
    }
}
