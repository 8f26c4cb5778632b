namespace ZallaRen.AnalyticsProperties.Analyses.PrincipalComponent;

public partial class PrincipalComponentModels;
