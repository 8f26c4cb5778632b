/*
 * Holds a document's calculated series and exposes the ManuscriptDataModel behind them, converting
 * to XML and loading from ManuscriptLoadData. Series and entity lookups run against a
 * CalculationResultSnapshot and return a nullable value paired with a nullable user-friendly error
 * message. WaitForCalculations lets a caller await pending calculations for a context before such
 * lookups.
 */
using System.Threading.Tasks;
using ZallaRen.Analytics.Analyses;
using ZallaRen.Analytics.Document;
using ZallaRen.Common.Entities;
using System.Xml.Linq;

namespace ZallaRen.Analytics.CalculatedSeries
{
    public interface ICalculatedSeriesDataModel
    {
        bool HasAnyCalculatedSeriesInManuscriptProperties();
        Task<XDocument> SaveToXmlDocument(string seriesPrefix);
        void LoadFromData(CalculatedSeriesDataModel.ManuscriptLoadData data, string documentName);
        Task WaitForCalculations(CalculationContext calculationContext);
        (Series? Series, string? UserFriendlyErrorMessage) GetCalculatedSeries(string name, CalculationResultSnapshot snapshot);
        (IEntity? Entity, string? UserFriendlyErrorMessage) GetEntity(string name, CalculationResultSnapshot snapshot);
        IEntity GetStoredEntity(string name);
        void RemoveSeries(string name);
        string DocumentName { get; set; }
        int NumberOfSeries { get; }
        ManuscriptDataModel ManuscriptDataModel { get; }
        /// <summary>
        /// Compares against the same ManuscriptLoadData type that LoadFromData accepts.
        /// </summary>
        bool IsManuscriptLoadDataEqual(CalculatedSeriesDataModel.ManuscriptLoadData data);
    }
}
