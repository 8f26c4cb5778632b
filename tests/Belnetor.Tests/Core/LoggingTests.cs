/*
 * Checks that the non-spamming wrapper around a log4net logger lets a repeated warning through
 * only once, whether its text came from interpolation or from a literal.
 */
using System;
using log4net;
using log4net.Appender;
using log4net.Config;
using Xunit;
using ZallaRen.Logging;
using ZallaRen.Logging.Log4Net;

namespace Belnetor.Tests.Core;

public class LoggingTests
{
    [Fact]
    public void NonSpammingLoggerWritesAnInterpolatedMessageOnce()
    {
        // A repository under a fresh GUID name keeps this memory appender apart from any other
        // test's logging.
        var repository = LogManager.CreateRepository(Guid.NewGuid().ToString());
        var appender = new MemoryAppender();
        BasicConfigurator.Configure(repository, appender);
        var logger = new NonSpammingLogger(new LoggerAdapter(LogManager.GetLogger(repository.Name, typeof(LoggingTests))));

        var series = "usdeur";
        logger.LogWarning($"No data for {series}");
        logger.LogWarning($"No data for {series}");
        logger.LogWarning("No data for usdeur");

        Assert.Single(appender.GetEvents());
    }
}
