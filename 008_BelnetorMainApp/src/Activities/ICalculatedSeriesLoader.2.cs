/*
 * Loads calculated-series file documents. Open and LoadAutoSave return the document at once
 * together with a Task that finishes loading it, while ReloadFromFile refills an existing
 * document.
 */
using ZallaRen;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.SeriesCalculator;
using ZallaRen.WpfClient.Documents;
using Belnetor.MainApp.Documents;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace Belnetor.MainApp.Activities
{
    public interface ICalculatedSeriesLoader
    {
        (IFileDocument document, Task load) Open(Mri path, CancellationToken cancellationToken);
        
        Task ReloadFromFile(Mri path, IFileDocument document, CancellationToken cancellationToken);

        (IFileDocument document, Task load) LoadAutoSave(XElement document, Mri path);
    }
}
