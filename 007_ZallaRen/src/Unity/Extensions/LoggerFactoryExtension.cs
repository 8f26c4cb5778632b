using System;
using log4net;
using Unity.Builder;
using Unity.Extension;
using Unity.Strategies;
using ZallaRen.Common.Logging;
using ZallaRen.Logging.Log4Net;

namespace ZallaRen.Unity.Extensions
{
	/// <summary>
	/// Hands each class that takes an ILogger a logger named after that class, unless ILogger is
	/// registered otherwise.
	/// </summary>
	public sealed class LoggerFactoryExtension : UnityContainerExtension
	{
		protected override void Initialize()
		{
			Context.Strategies.Add(new LoggerStrategy(), UnityBuildStage.PreCreation);
		}

		private sealed class LoggerStrategy : BuilderStrategy
		{
			public override void PreBuildUp(ref BuilderContext context)
			{
				if (context.Type == typeof(ILogger) && context.Existing == null)
				{
					context.Existing = new LoggerAdapter(LogManager.GetLogger("log4net-default-repository", context.DeclaringType ?? typeof(object)));
					context.BuildComplete = true;
				}
			}
		}
	}
}
