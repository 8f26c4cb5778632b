/*
 * Declares two contracts. One builds and exposes a manuscript data model from a data store
 * definition. The other creates a calculation task for an embedded OLE object using a resolver.
 */
using Belnetor.Excel.Core.EmbeddedDataStore.SeriesData;
using Belnetor.Excel.Core.Facades;
using ZallaRen;
using ZallaRen.Analytics.Document;

namespace Belnetor.Excel.Core.EmbeddedDataStore
{
    public interface ICalculationManager
    {
        void InitializeManuscriptDataModel(IDataStoreDefinition dataStoreDefinition);
        ManuscriptDataModel ManuscriptDataModel { get; }
    }

    public interface ICalculationTaskProvider
    {
        CalculationTask CreateTask(IOleObjectFacade oleObject, IResolver resolver);
    }
}
