/*
 * Declares loading of file documents from a path or an autosave XML element, each returning the
 * document together with a task, plus reloading an existing document from file.
 */
using Belnetor.MainApp.Documents;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using ZallaRen.Common;
using Belnetor.MainApp.Modules.AnalyticsActivity;
using ZallaRen.WpfClient.Documents;

namespace Belnetor.MainApp.Activities;
public interface ICalculatedSeriesLoader
{
	(IFileDocument, Task) Open(Mri path, CancellationToken cancellationToken);
	Task ReloadFromFile(Mri path, IFileDocument document, CancellationToken cancellationToken);
	(IFileDocument Document, Task LoadTask) LoadAutoSave(XElement document, Mri path);
}
