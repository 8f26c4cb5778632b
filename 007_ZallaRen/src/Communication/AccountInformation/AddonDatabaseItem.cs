namespace ZallaRen.Communication.AccountInformation
{
	/// <summary>
	/// The add-on datasets of the account information endpoint: classifications holding package
	/// groups, which hold the packages themselves.
	/// </summary>
	public sealed class AddonDatabaseItem
	{
		public Classification[] Classifications { get; set; } = System.Array.Empty<Classification>();
	}

	/// <summary>
	/// A top level group of add-on datasets.
	/// </summary>
	public sealed class Classification
	{
		public string Id { get; set; }
		public string Name { get; set; }
		public string Header { get; set; }
		public int Position { get; set; }
		public PackageClassification[] Items { get; set; }
		public string Url { get; set; }
		public string Icon { get; set; }
		public string InfoForClients { get; set; }
		public IndicatorIcon Indicator { get; set; }
	}

	/// <summary>
	/// A group of packages within a classification.
	/// </summary>
	public sealed class PackageClassification
	{
		public string Id { get; set; }
		public string Name { get; set; }
		public string Header { get; set; }
		public int Position { get; set; }
		public Package[] Items { get; set; }
		public string Info { get; set; }
		public string Url { get; set; }
		public string Icon { get; set; }
		public string InfoForClients { get; set; }
		public IndicatorIcon Indicator { get; set; }
	}

	/// <summary>
	/// An add-on dataset; Active when the account owns it.
	/// </summary>
	public sealed class Package
	{
		public bool Active { get; set; }
	}
}
