namespace ZallaRen.WpfClient.Modules.Binder
{
	/// <summary>
	/// What the binder window lets its user do in the program that registers it.
	/// </summary>
	public interface IBinderWindowConfiguration
	{
		bool CanBeUsedToSavePresentations { get; }

		bool CanAddPresentationParts { get; }

		bool CanEditPageLayout { get; }

		bool CanEditPageOrChartTexts { get; }
	}
}
