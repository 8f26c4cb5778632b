namespace Belnetor.Excel.TableReport
{
    using System.Collections.Generic;
    using System.Linq;
    using Belnetor.Excel.Modules.ReportBrowser;
    using ZallaRen.Browse.Actions;
    using ZallaRen.Common;
    using ZallaRen.Common.Entities;
    using ZallaRen.Templates;

    /// <summary>
    /// An action to add data to the selected report without opening it.
    /// </summary>
    public sealed class AddToActiveReportCommand : IActionCommand
    {
        private readonly IReportDataManager m_reportDataManager;
        private readonly ITemplateReferenceCollectionSource m_templateReferenceCollectionSource;

        /// <summary>
        /// Initializes a new instance of the <see cref="AddToActiveReportCommand"/> class.
        /// </summary>
        /// <param name="reportDataManager">The report data manager.</param>
        /// <param name="templateReferenceCollectionSource">The template reference source.</param>
        public AddToActiveReportCommand(IReportDataManager reportDataManager, ITemplateReferenceCollectionSource templateReferenceCollectionSource)
        {
            m_reportDataManager = reportDataManager;
            m_templateReferenceCollectionSource = templateReferenceCollectionSource;
        }

        /// <summary>
        /// Initializes this instance with the specified meta collections.
        /// </summary>
        /// <param name="meta">The meta collections.</param>
        public void Initialize(IEnumerable<MetaAttributeCollection> meta)
        {
            Meta = meta;
        }

        /// <summary>
        /// Gets or sets the meta.
        /// </summary>
        /// <value>
        /// The meta.
        /// </value>
        public IEnumerable<MetaAttributeCollection> Meta { get; set; }

        /// <summary>
        /// Gets the name describing this action.
        /// </summary>
        string IActionCommand.ActionText
        {
            get { return "Add to active report"; }
        }

        /// <summary>
        /// Gets the description.
        /// </summary>
        /// <value>
        /// The description.
        /// </value>
        string IActionCommand.ActionDescription
        {
            get { return "Adds to currently selected report"; }
        }

        /// <summary>
        /// Gets the identifier of the SelectionContext to be used to select which module this action should be grouped under. Can be null.
        /// </summary>
        /// <value>
        /// The action group id.
        /// </value>
        string IActionCommand.GroupId
        {
            get { return "browse"; }
        }

        /// <summary>
        /// Gets the importance of the action, higher value = higher importance.
        /// </summary>
        /// <value>
        /// The importance.
        /// </value>
        int IActionCommand.Importance
        {
            get { return 0; }
        }

        /// <summary>
        /// Gets a value indicating whether this action supports action sources with SupportCreateNew set to <c>true</c>.
        /// </summary>
        /// <value>
        /// <c>true</c> if this action supports actions sources with the <see cref="IActionSource.SupportCreateNew"/> property set to <c>true</c>; otherwise, <c>false</c>.
        /// </value>
        bool IActionCommand.SupportCreateNew
        {
            get { return false; }
        }

        /// <summary>
        /// Executes the action.
        /// </summary>
        /// <param name="target">The target.</param>
        void IActionCommand.Execute(ActionTarget target)
        {
            // ActiveTemplate may be null when no loaded template reference has the active report's
            // template source; this method does not check, so callers rely on CanAddToActive
            // having passed.
            var template = ActiveTemplate;

            // The secondary target is passed through as the third flag, while the fourth flag is
            // always true here; ReportActionCommand passes true and false instead, so the two
            // flags distinguish adding to the active report from adding via a chosen template.
            m_reportDataManager.AddToReport(Meta, template, target == ActionTarget.Secondary, true);
        }

        /// <summary>
        /// Determines whether this instance can execute the specified target.
        /// </summary>
        /// <param name="target">The target.</param>
        /// <returns>
        ///   <c>true</c> if this instance can execute the specified target; otherwise, <c>false</c>.
        /// </returns>
        bool IActionCommand.CanExecute(ActionTarget target)
        {
            // Only checks that a report is active, not that the selection matches its template;
            // CanAddToActive makes the stricter test when the action is offered.
            return m_reportDataManager.ActiveReport != null;
        }

        /// <summary>
        /// Begins the highlight.
        /// </summary>
        /// <param name="target">The target.</param>
        void IActionCommand.BeginHighlight(ActionTarget target)
        {
            // Dereferences ActiveReport without a null check, so highlighting must only start
            // while CanExecute holds.
            m_reportDataManager.ActiveReport.IsHighlighted = true;
        }

        /// <summary>
        /// Ends the highlight.
        /// </summary>
        void IActionCommand.EndHighlight()
        {
            m_reportDataManager.ActiveReport.IsHighlighted = false;
        }

        /// <summary>
        /// Can the item be added to the active template.
        /// </summary>
        public bool CanAddToActive()
        {
            if (m_reportDataManager.ActiveReport == null)
            {
                return false;
            }

            var template = ActiveTemplate;
            if (template == null)
            {
                return false;
            }

            // True when at least one selected collection matches the active template, unlike
            // ReportActionSource which requires all or exactly one; an empty Meta gives false.
            return Meta.Any(template.Definition.Matcher.DoMetaAttributesMatch);
        }

        private TemplateReference ActiveTemplate
        {
            get
            {
                // Blocks on the task's Result, so the calling thread waits until template
                // references have loaded; any fault surfaces as an AggregateException.
                var templates = m_templateReferenceCollectionSource.TemplateReferencesAsync.Result;

                // Matches by template source; if several references share a source, the first in
                // collection order wins.
                return templates.FirstOrDefault(r => r.Source == m_reportDataManager.ActiveReport.TemplateSource);
            }
        }
    }
}
