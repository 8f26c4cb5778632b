/*
 * Builds the dependency container on construction and then answers EViews calls by resolving
 * services from it. The constructor's BuildUp call runs Initialize, which stores the logger and
 * resolver that every later method relies on. Shutdown releases the container and bootstrapper
 * once. Later calls find the field null and do nothing.
 */
using System;
using Belnetor.EViews.Modules.MemorySettings;
using ZallaRen;
using ZallaRen.Common.Logging;
using ZallaRen.WpfClient.Infrastructure;
using EViewsEdx;
using Unity;
using IDatabase = EViewsEdx.IDatabase;

namespace Belnetor.EViews
{
    /// <summary>
    /// The running add-in inside EViews: it runs the bootstrapper (which signs in on first use of a
    /// database) and hands out the database, the attributes and the settings dialog.
    /// </summary>
    internal sealed class AddIn
    {
        private EViewsBootstrapper? m_bootstrapper;
        private ILogger m_logger = null!;
        private IResolver m_resolver = null!;

        public AddIn()
        {
            m_bootstrapper = new EViewsBootstrapper();
            m_bootstrapper.Run();
            // BuildUp calls Initialize because of its InjectionMethod attribute. Until this line
            // the logger and resolver fields are still null.
            m_bootstrapper.Container.BuildUp(this);
        }

        [InjectionMethod]
        public void Initialize(ILogger logger, IResolver resolver)
        {
            m_logger = logger;
            m_resolver = resolver;
        }

        public object GetAttributes()
        {
            // EViews receives the builder's ToString text, not the builder object itself.
            return m_resolver.Resolve<EViewsAttributesBuilder>().ToString();
        }

        public IDatabase OpenDb(string databaseId, OpenCreateMode ocMode, ReadWriteMode rwMode, string server, string username, string password)
        {
            m_logger.LogDebug($"OpenDb '{databaseId}'");
            // Only databaseId is used, and only for the log line. The mode, server and credential
            // arguments do not change which database object is returned.
            return m_resolver.Resolve<QuanovelDatabase>();
        }

        public void ShowSettings()
        {
            m_resolver.Resolve<ISettingsController>().ShowSettings();
        }

        public void Shutdown()
        {
            try
            {
                if (m_bootstrapper != null)
                {
                    m_logger.LogInfo("Shutting down bootstrapper.");
                    m_bootstrapper.Container.Dispose();
                    m_bootstrapper.Dispose();
                    m_bootstrapper = null;
                }
            }
            catch (Exception ex)
            {
                // Closing never throws to EViews.
                m_logger.LogError(ex, "Unable to shutdown bootstrapper.");
            }
        }
    }
}
