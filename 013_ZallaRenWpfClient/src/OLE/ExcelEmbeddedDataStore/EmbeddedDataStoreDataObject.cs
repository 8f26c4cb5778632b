using System;
using System.Windows;
using System.Xml.Linq;
using ZallaRen.Common.Logging;
using ZallaRen.WpfClient.Documents;

namespace ZallaRen.WpfClient.OLE.ExcelEmbeddedDataStore
{
	/// <summary>
	/// A document's data set on the clipboard: the definition's XML, in the form an embedded data
	/// store keeps as its Data (root element <see cref="IEmbeddedData.XmlRootName"/>, unformatted),
	/// under the store name of a linked or a copied document data set.
	/// </summary>
	public sealed class EmbeddedDataStoreDataObject : IDataObject
	{
		private readonly DataObject m_data = new();

		public EmbeddedDataStoreDataObject(IDocumentDataStoreDefinition definition, ILogger logger)
		{
			var root = new XElement(definition.XmlRootName);
			definition.SaveToXml(root);
			var format = definition.IsLinked ? WellKnownOleDataStoreNames.LinkedDocumentDataStoreName : WellKnownOleDataStoreNames.DocumentDataStoreName;
			logger.LogDebug($"Copying data set of '{definition.DocumentName}' as {format}.");
			m_data.SetData(format, new XDocument(root).ToString(SaveOptions.DisableFormatting));
		}

		public object GetData(string format) => m_data.GetData(format);
		public object GetData(Type format) => m_data.GetData(format);
		public object GetData(string format, bool autoConvert) => m_data.GetData(format, autoConvert);
		public bool GetDataPresent(string format) => m_data.GetDataPresent(format);
		public bool GetDataPresent(Type format) => m_data.GetDataPresent(format);
		public bool GetDataPresent(string format, bool autoConvert) => m_data.GetDataPresent(format, autoConvert);
		public string[] GetFormats() => m_data.GetFormats();
		public string[] GetFormats(bool autoConvert) => m_data.GetFormats(autoConvert);
		public void SetData(object data) => m_data.SetData(data);
		public void SetData(string format, object data) => m_data.SetData(format, data);
		public void SetData(Type format, object data) => m_data.SetData(format, data);
		public void SetData(string format, object data, bool autoConvert) => m_data.SetData(format, data, autoConvert);

		/// <summary>
		/// The name a data set shows for the document it comes from: the document's name, which is
		/// its file name once it has one.
		/// </summary>
		public static string GetDocumentName(IDocument document) => document.Name ?? document.DocumentType;
	}
}
