/*
 * Adapts Prism's logging interface to the application's ILogger by routing each message to the
 * logger method that matches its Prism category. The priority argument is ignored.
 */
using ZallaRen.Logging;
using Prism.Logging;
using System;
using ZallaRen.Common.Logging;

namespace ZallaRen.WpfClient.Composite
{
	public sealed class CompositeLoggerAdapter : ILoggerFacade
	{
		private readonly ILogger m_logger;

		public CompositeLoggerAdapter(ILogger logger)
		{
			m_logger = logger ?? throw new ArgumentNullException(nameof(logger));
		}

		void ILoggerFacade.Log(string message, Category category, Priority priority)
		{
			switch (category)
			{
				case Category.Debug:
					m_logger.LogDebug(message);
					break;
				case Category.Exception:
					m_logger.LogError(message);
					break;
				case Category.Info:
					m_logger.LogInfo(message);
					break;
				case Category.Warn:
					m_logger.LogWarning(message);
					break;
				// A category value outside the four handled members throws rather than being
				// logged or dropped silently.
				default:
					throw new ArgumentOutOfRangeException(nameof(category));
			}
		}
	}
}
