/*
 * Builds, once, the list of template view models offered by the Overview dialog. It keeps only
 * templates marked for export, sorts them by description and labels each with the
 * DescriptionAsDataSource of its action group. Both loads are waited on synchronously, and a
 * failed group download turns every label into "Unknown" instead of failing the build.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Belnetor.Excel.Modules.Overview.ViewModel;
using ZallaRen.Browse.Actions;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;
using ZallaRen.Templates;

#pragma warning disable CS1591

namespace Belnetor.Excel.Modules.Overview
{
    public sealed class OverviewTemplateReferenceViewModelCollectionSource 
    {
        private readonly IErrorSink m_errorSink;
        private readonly IActionGroupsLoader m_actionGroupsLoader;
        private readonly ITemplateReferenceCollectionSource m_referenceCollectionSource;

        private IList<TemplateReferenceViewModel> m_templateReferences;

        public OverviewTemplateReferenceViewModelCollectionSource(ITemplateReferenceCollectionSource referenceCollectionSource, 
            IActionGroupsLoader actionGroupsLoader,
            IErrorSink errorSink)
        {
            m_referenceCollectionSource = referenceCollectionSource;
            m_actionGroupsLoader = actionGroupsLoader;
            m_errorSink = errorSink;
        }

        public IList<TemplateReferenceViewModel> TemplateReferences
        {
            get
            {
                // The list is built on first access and the same instance is returned afterwards,
                // so template changes made after that first call are not reflected.
                if (m_templateReferences == null)
                {
                    m_templateReferences = CreateExcelOverviewSpecificTemplateCollection();
                }

                return m_templateReferences;
            }
        }

        private IList<TemplateReferenceViewModel> CreateExcelOverviewSpecificTemplateCollection()
        {
            var actionGroups = new Dictionary<string, ActionGroup>();
            {
                var actionGroupsLoadTask = m_actionGroupsLoader.DownloadGroups();
                ((IAsyncResult)actionGroupsLoadTask).AsyncWaitHandle.WaitOne();
                // On failure a warning is reported and the dictionary stays empty, so every group
                // lookup below misses.
                if (actionGroupsLoadTask.IsFaulted)
                {
                    m_errorSink.ReportWarning(actionGroupsLoadTask.Exception.UnwrapIfSingle());
                }
                else
                {
                    // Keyed by group Id; two groups sharing an Id make ToDictionary throw
                    // ArgumentException.
                    actionGroups = actionGroupsLoadTask.Result.ToDictionary(a => a.Id, b => b);
                }
            }

            var templateReferenceViewModels = new List<TemplateReferenceViewModel>();

            // Blocks on the template load; the results are ordered by their definition
            // description.
            var templateReferences = m_referenceCollectionSource.TemplateReferencesAsync.Result.OrderBy(a=>a.Definition.Description);
            foreach (var templateReference in templateReferences)
            {
                // Flags test: a template whose usages combine Export with other flags still
                // passes, while one without the Export bit is skipped.
                if ((templateReference.Definition.IntendedUsages & IntendedUsages.Export) == IntendedUsages.Export)
                {
                    var description = "Unknown";

                    // A template whose group is missing from the dictionary keeps the "Unknown"
                    // label.
                    if (actionGroups.TryGetValue(templateReference.Definition.Group, out var actionGroup))
                    {
                        description = actionGroup.DescriptionAsDataSource;
                    }

                    templateReferenceViewModels.Add(new TemplateReferenceViewModel(templateReference, description));
                }
            }
            
            return templateReferenceViewModels;
        }
    }
}
