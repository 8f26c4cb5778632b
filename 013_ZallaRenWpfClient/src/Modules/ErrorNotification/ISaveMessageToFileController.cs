/*
 * Saves an error or feedback message to a file, with additional text, a contact email, error
 * entries, a related entity and an XML document, and reports the outcome as a Boolean.
 */
using System.Collections.Generic;
using System.Xml.Linq;

using ZallaRen.Logging;
using ZallaRen.Common.AntlrHelpers;

namespace ZallaRen.WpfClient.Modules.ErrorNotification {
	public interface ISaveMessageToFileController {
		bool SaveMessage(string additionalInformation, string contactEmail, IEnumerable<ErrorData> errors, Common.Entities.IEntityIdentifier relatedEntity, bool isFeedback, XDocument document);
	}
}
