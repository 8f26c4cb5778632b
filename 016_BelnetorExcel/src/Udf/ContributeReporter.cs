/*
 * Sends a contribution to a list of servers. SendData loads the user name and password from the
 * connector configuration and the server list from the contribute configuration. It has the
 * formatter turn the data and credentials into an XML element, then hands that element to
 * PostData. PostData tries the servers in list order and stops at the first one whose response
 * body is exactly "OK". Failures on earlier servers are swallowed, and only the last server's
 * failure reaches the caller.
 */
using ZallaRen;
using ZallaRen.Common.Logging;
using ZallaRen.Communication;
using ZallaRen.Settings2;
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace Belnetor.Excel.Udf
{
    using ZallaRen.Communication.Download;

    public sealed class ContributeReporter : IContributeReporter
    {
        private readonly ILogger m_logger;
        private readonly IContributionFormatter m_contributionFormatter;
        private readonly ISettingsRepository m_settingsRepository;
        private readonly IWebConnectorRequestor m_requestor;

        public ContributeReporter(
            ILogger logger,
            ISettingsRepository settingsRepository,
            IWebConnectorRequestor requestor,
            IContributionFormatter contributionFormatter)
        {
            m_logger = logger;
            m_settingsRepository = settingsRepository;
            m_requestor = requestor;
            m_contributionFormatter = contributionFormatter;
        }

        async Task IContributeReporter.SendData(ContributeData data)
        {
            var ccs = await m_settingsRepository.Load<IConnectorConfiguration>().ConfigureAwait(false);
            var username = ccs.UserName;
            var password = ccs.Password;

            var servers = (await m_settingsRepository.Load<IContributeConfiguration>().ConfigureAwait(false)).ServerList;
            // The formatter receives the credentials here, so the user name and password travel
            // inside the XML body rather than as request credentials.
            var postData = m_contributionFormatter.Format(data, username, password);

            await PostData(servers, postData).ConfigureAwait(false);
        }

        /// <summary>
        /// If the server list is empty the loop never runs, and the method completes without error
        /// and without sending anything.
        /// </summary>
        private async Task PostData(IList<string> servers, XNode postData)
        {
            // Post data to first succeeding server.
            for (int i = 0; i < servers.Count; ++i)
            {
                var server = servers[i];

                try
                {
                    using (var response = await m_requestor.SendRequestAsync(new Uri(server), null, XmlRequestData.PostAcceptPlain(postData), SendRequestOptions.None, null, null, CancellationToken.None).ConfigureAwait(false))
                    {
                        using (var reader = new System.IO.StreamReader(response.ResponseStream()))
                        {
                            var result = await reader.ReadToEndAsync().ConfigureAwait(false);
                            // The comparison is ordinal and exact, so a body such as "ok" or "OK"
                            // followed by a newline counts as a rejection and moves on to the next
                            // server.
                            if (result.Equals("OK", StringComparison.Ordinal))
                            {
                                break;
                            }

                            m_logger.LogError("Not OK returned from server, this was returned: " + result);
                            // This exception is caught by the catch below, so a rejected response
                            // is treated the same as a transport failure: try the next server, or
                            // rethrow if this was the last one.
                            throw new WebException("Response from sever is not OK");
                        }
                    }
                }
                catch (Exception)
                {
                    // With three servers, failures at indexes 0 and 1 are ignored and the loop
                    // continues. A failure at index 2 is rethrown with its original stack, whether
                    // it came from the request or from the "not OK" check.
                    if (i == servers.Count - 1)
                    {
                        // if last request, throw
                        throw;
                    }
                }
            }
        }
    }
}
