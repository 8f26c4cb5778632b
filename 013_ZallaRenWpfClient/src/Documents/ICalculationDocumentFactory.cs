namespace ZallaRen.WpfClient.Documents
{
	/// <summary>
	/// The kind of document that a calculation of a program makes for a manuscript, and the
	/// activity it opens under.
	/// </summary>
	public interface ICalculationDocumentFactory
	{
		IFileDocument Create(IDocumentFactory factory);

		string DocumentTypeName { get; }

		string PrimaryDocumentActivity { get; }
	}
}
