namespace ZallaRen.WpfClient.Infrastructure
{
	/// <summary>
	/// Whether the user cancelled an operation (a save, a close). The other names stand for the
	/// same two answers, as the callers write them.
	/// </summary>
	public enum CancelResult
	{
		None = 0,
		Cancel = 1,

		Ok = None,
		Success = None,
		DoNothing = None,
		DoNotCancel = None,
		Cancelled = Cancel,
	}
}
