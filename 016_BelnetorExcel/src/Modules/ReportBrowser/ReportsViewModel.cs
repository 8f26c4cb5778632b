/*
 * Holds the reports under construction and the active report. It adds entities to a report chosen
 * in a fixed order: the active report when preferred, then an existing report with the same
 * template source, then a new report added to the store. Reports is a live view of the store's
 * CurrentReports, and PropertyChanged tells bindings when the active report or the list changes.
 */
using ZallaRen.WpfClient.ViewModels;
using Belnetor.Excel.EmbeddedDataStore.Reports;
using ZallaRen.Templates;
using System.Collections.Generic;
using ZallaRen.Communication.Entity;
using ZallaRen.Common.Entities;
using System;

namespace Belnetor.Excel.Modules.ReportBrowser
{
    public sealed class ReportsViewModel : ViewModelBase, IReportDataManager
    {
        private readonly ITitleGenerator m_titleGenerator;

        public IReportsStoreDefinition ReportsDataStore { get; }
        public ReportsViewModel(IReportsStoreDefinition reportsDataStore, ITitleGenerator titleGenerator)
        {
            ReportsDataStore = reportsDataStore;
            m_titleGenerator = titleGenerator;
        }

        public ReportTemplate ActiveReport { get; set; }

        bool IReportDataManager.CanAddToActiveReport(MetaAttributeCollection collection)
        {
            // The meta attributes are not inspected; only the presence of an active report
            // matters.
            return ActiveReport != null;
        }

        void IReportDataManager.AddToReport(IEnumerable<MetaAttributeCollection> metaData, TemplateReference templateReference, bool forceNewReport, bool preferActive)
        {
            ReportTemplate report;
            // Example: with preferActive true and an active report, items go there even if that
            // report's template differs from templateReference; with forceNewReport true and
            // preferActive false, a new report is always created.
            if (preferActive && ActiveReport != null)
            {
                report = ActiveReport;
            }
            else if (forceNewReport || !TryGetExistingReport(templateReference, out report))
            {
                report = new ReportTemplate
                {
                    TemplateSource = templateReference.Source,
                    TemplateName = templateReference.Definition.Name
                };

                ReportsDataStore.CurrentReports.Add(report);
            }

            foreach (var metaAttributeCollection in metaData)
            {
                var primName = metaAttributeCollection.GetFirstValue<string>("PrimName");
                // DisplayIndex takes the count before adding, so a report holding two items
                // numbers new items 2, 3 and so on; PrimaryName is the first "PrimName" value of
                // each collection.
                var reportItem = new ReportItem
                {
                    PrimaryName = primName,
                    Report = report,
                    Meta = metaAttributeCollection,
                    DisplayIndex = report.ReportsItems.Count
                };

                report.ReportsItems.Add(reportItem);
            }

            // Titles are regenerated once, after all items have been added.
            report.GenerateTitles(m_titleGenerator);

            // The report that received the items becomes active; PropertyChanged for ActiveReport
            // is raised only on a change, while Reports is always notified.
            if (ActiveReport != report)
            {
                ActiveReport = report;
                // ReSharper disable once ExplicitCallerInfoArgument
                OnPropertyChanged(nameof(ActiveReport));
            }

            // ReSharper disable once ExplicitCallerInfoArgument
            OnPropertyChanged(nameof(Reports));
        }

        public IEnumerable<ReportTemplate> Reports => ReportsDataStore.CurrentReports;

        private bool TryGetExistingReport(TemplateReference templateReference, out ReportTemplate existingReport)
        {
            foreach (var report in ReportsDataStore.CurrentReports)
            {
                // Case-sensitive ordinal match on the template source; the first match in store
                // order wins.
                if (report.TemplateSource.Equals(templateReference.Source, System.StringComparison.Ordinal))
                {
                    existingReport = report;
                    return true;
                }
            }

            existingReport = null;
            return false;
        }

    }
}
