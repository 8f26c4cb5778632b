using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.CompilerServices;
using System.Xml;
using System.Xml.Linq;
using System.Xml.XPath;
using ZallaRen.Common;
using ZallaRen.Common.Logging;
using ZallaRen.Communication.Cache;

namespace ZallaRen.Communication.Download
{
    /// <summary>
    /// A download controller for batched XML answers: each item's result is the fragment of the
    /// answer that <see cref="ResultFilter"/> finds for its id ($id bound to
    /// <see cref="GetXmlId"/>), or that <see cref="FragmentIndexFactory"/> indexes under it, loaded
    /// into a result object made by the resolver. Only the fragment is cached.
    /// </summary>
    public abstract class XmlFragmentDownloadController<TResult, TItem> : DownloadController<TResult, XDocument, TItem>
        where TResult : class, IXmlLoadSave
        where TItem : DownloadItemInformation
    {
        private static readonly DownloadedXmlDataTransformer XmlTransformer = new DownloadedXmlDataTransformer();

        private readonly ConditionalWeakTable<XDocument, Dictionary<string, XElement>> m_fragmentIndex = new();

        protected XmlFragmentDownloadController(IWebConnector webConnector, IDataCache cache, IClock clock, IResolver resolver, IErrorSink errorSink, ILogger logger, IForeground foreground)
            : base(webConnector, cache, clock, errorSink, logger, foreground)
        {
            Resolver = resolver;
        }

        protected IResolver Resolver { get; }

        /// <summary>
        /// Finds an item's fragment; $id stands for the item's XML id.
        /// </summary>
        protected abstract XPathExpression ResultFilter { get; }

        /// <summary>
        /// Indexes the fragments of an answer by XML id, built once per answer; null to search
        /// with <see cref="ResultFilter"/> alone.
        /// </summary>
        protected virtual Func<XDocument, Dictionary<string, XElement>> FragmentIndexFactory => null;

        protected virtual string GetXmlId(TItem item) => item.Id;

        protected override IDownloadedDataTransformer<XDocument> DownloadTransformer => XmlTransformer;

        protected override bool StoreInCache => true;

        protected XElement GetXmlFragment(TItem item, XDocument receivedData)
        {
            var id = GetXmlId(item);
            var factory = FragmentIndexFactory;
            if (factory != null && m_fragmentIndex.GetValue(receivedData, doc => factory(doc)).TryGetValue(id, out var indexed))
            {
                return indexed;
            }

            // Cloned because SetContext changes the expression, which all calls share.
            var expression = ResultFilter.Clone();
            expression.SetContext(new XsltIdContext(id));
            return receivedData.CreateNavigator().SelectSingleNode(expression)?.UnderlyingObject as XElement
                ?? throw new DownloadException(string.Format(CultureInfo.InvariantCulture, "Could not find identifier '{0}' in received data", id));
        }

        protected override TResult ProcessItemDownloadResult(TItem id, XDocument receivedData)
        {
            var result = Resolver.Resolve<TResult>();
            result.LoadFromXml(GetXmlFragment(id, receivedData));
            return result;
        }

        protected override void CacheStoreProcessor(TItem id, XDocument receivedData, Stream outputCacheStore)
        {
            using var writer = XmlWriter.Create(outputCacheStore);
            GetXmlFragment(id, receivedData).WriteTo(writer);
        }
    }

    /// <summary>
    /// A download controller for one XML answer per item: the whole answer is the item's result,
    /// loaded into a result object made by the resolver, and cached.
    /// </summary>
    public abstract class XmlItemDownloadController<TResult, TItem> : DownloadController<TResult, XDocument, TItem>
        where TResult : class
        where TItem : DownloadItemInformation
    {
        private static readonly DownloadedXmlDataTransformer XmlTransformer = new DownloadedXmlDataTransformer();

        protected XmlItemDownloadController(IWebConnector webConnector, IDataCache cache, IClock clock, IResolver resolver, IErrorSink errorSink, ILogger logger, IForeground foreground)
            : base(webConnector, cache, clock, errorSink, logger, foreground)
        {
            Resolver = resolver;
        }

        protected IResolver Resolver { get; }

        protected override IDownloadedDataTransformer<XDocument> DownloadTransformer => XmlTransformer;

        protected override bool StoreInCache => true;

        protected override TResult ProcessItemDownloadResult(TItem id, XDocument receivedData)
        {
            var result = Resolver.Resolve<TResult>();
            ((IXmlLoadSave)result).LoadFromXml(receivedData.Root);
            return result;
        }

        protected override void CacheStoreProcessor(TItem id, XDocument receivedData, Stream outputCacheStore)
        {
            receivedData.Save(outputCacheStore);
        }
    }
}
