namespace ZallaRen.DataSeries
{
    /// <summary>
    /// A currency as the currency lists show it: its code (null for "no currency"), name,
    /// description and the group it is listed under.
    /// </summary>
    public class ExchangeRateCurrencyInformation
    {
        public ExchangeRateCurrencyInformation(string? code, string name, string description, string group)
        {
            Code = code;
            Name = name;
            Description = description;
            Group = group;
        }

        public string? Code { get; }

        public string Name { get; }

        public string Description { get; }

        public string Group { get; }
    }
}
