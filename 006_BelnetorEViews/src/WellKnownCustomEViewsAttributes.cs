/*
 * Names of custom EViews attributes. The series converter upper-cases these names before lookup,
 * because its attribute dictionary keys are upper-cased, so the casing written here does not
 * affect matching.
 */
namespace Belnetor.EViews
{
    public static class WellKnownCustomEViewsAttributes
    {
        public const string QuanovelOriginalFrequency= "quanovel_frequency";

        public const string QuanovelRegion = "quanovel_region";
        public const string QuanovelCategory = "quanovel_category";
        public const string QuanovelInHouseDatabase = "quanovel_ihdatabase";
        public const string QuanovelReleaseStage = "quanovel_releasestage";
        public const string QuanovelForecastStartDate = "quanovel_forecaststartdate";
        public const string QuanovelCurrency = "quanovel_currency";
        public const string NextUpdate = "next_update";
    }
}
