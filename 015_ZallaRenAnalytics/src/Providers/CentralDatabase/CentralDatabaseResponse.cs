/*
 * Holds one central database reply for a series: its primary name, the server's message, and a
 * status worked out from that message. The constructor or LoadFromXml fills it; LoadFromXml needs
 * an element with a primname attribute.
 */
using System;
using System.Xml.Linq;
using ZallaRen.Common.Extensions;
using ZallaRen.Communication;
using Unity;

namespace ZallaRen.Analytics.Providers.CentralDatabase
{
    public partial class CentralDatabaseResponse : IXmlLoadSave
    {
        private const string OkToken = "OK";

        [InjectionConstructor]
        public CentralDatabaseResponse()
        {
        }

        public CentralDatabaseResponse(string primaryName, string serverMessage)
        {
            PrimaryName = primaryName;
            ServerMessage = serverMessage;
            ResponseType = InterpretResponse(serverMessage);
        }

        public string PrimaryName { get; private set; }

        public string ServerMessage { get; private set; }

        public CentralDatabaseResponseType ResponseType { get; private set; }

        public virtual void LoadFromXml(XElement document)
        {
            PrimaryName = (string)document.AttributeOrThrow("primname");
            // The text is trimmed, so a reply such as ' OK ' with surrounding whitespace is still
            // read as Ok.
            ServerMessage = document.Value.Trim();
            ResponseType = InterpretResponse(ServerMessage);
        }

        /// <summary>
        /// A response only comes from the server; it is never written.
        /// </summary>
        public void SaveToXml(XElement document)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Null gives ServerError, exactly 'OK' gives Ok, and anything else gives UserError,
        /// including 'ok' and the empty string. The OK check reads the ServerMessage property, so
        /// both callers assign it first.
        /// </summary>
        private CentralDatabaseResponseType InterpretResponse(string serverMessage)
        {
            if (serverMessage == null)
            {
                return CentralDatabaseResponseType.ServerError;
            }

            if (OkToken.Equals(ServerMessage, StringComparison.Ordinal))
            {
                return CentralDatabaseResponseType.Ok;
            }

            return CentralDatabaseResponseType.UserError;
        }
    }
}
