namespace ZallaRen.WpfClient.Modules.TimeChartCopySpecial
{
	/// <summary>
	/// Shows the chart's copy special dialog, a new one each time; null when it is cancelled.
	/// </summary>
	public sealed class TimeChartCopySpecialController : ITimeChartCopySpecialController
	{
		private readonly IResolver m_resolver;
		private readonly IModalDialogHost m_dialogHost;

		public TimeChartCopySpecialController(IResolver resolver, IModalDialogHost dialogHost)
		{
			m_resolver = resolver;
			m_dialogHost = dialogHost;
		}

		public TimeChartCopySpecialInstruction? GetCopySpecialInstruction(TimeChartCopySpecialControllerArgs args)
		{
			var dialog = m_resolver.Resolve<TimeChartCopySpecialViewModel>();
			dialog.Initialize(args);
			return m_dialogHost.ShowDialog(dialog) == true ? dialog.Result : null;
		}
	}
}
