/*
 * Converts between ServerSelection values and the three fixed server URLs, so that a round trip
 * through ToUrl and then FromUrl returns Weekly, Daily or Prod unchanged.
 */
using System;

namespace ZallaRen
{
        namespace WindowsClient
        {
            namespace Profile
            {

                public static class ServerSelectionExtensions
                {
                    public const string ProdUrl = "https://app1.service-host.example/app";
                    public const string WeeklyUrl = "https://appt.service-host.example/app";
                    public const string DailyUrl = "https://apps.service-host.example/app";

                    /// <summary>
                    /// Weekly and Daily have their own URLs; Prod and any other value map to
                    /// ProdUrl.
                    /// </summary>
                    public static string ToUrl(this ServerSelection selection)
                    {
                        switch (selection)
                        {
                            case ServerSelection.Weekly:
                                return WeeklyUrl;
                            case ServerSelection.Daily:
                                return DailyUrl;
                            default:
                                return ProdUrl;
                        }
                    }

                    public static ServerSelection FromUrl(this string url)
                    {
                        // All trailing slashes are removed before an exact, case-sensitive
                        // comparison, so DailyUrl followed by "/" gives Daily, while null, a
                        // different letter case or an unknown URL gives Prod.
                        var trimmedUrl = url?.TrimEnd('/');
                        switch (trimmedUrl)
                        {
                            case WeeklyUrl:
                                return ServerSelection.Weekly;
                            case DailyUrl:
                                return ServerSelection.Daily;
                            default:
                                return ServerSelection.Prod;
                        }
                    }
                }

            } // Profile
        } // WindowsClient
} // ZallaRen
