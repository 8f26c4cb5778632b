namespace ZallaRen.WpfClient.Analyses
{
    public enum CopyrightLogotypeMode
    {
        Quanovel,
        Custom,
        None
    }
}
