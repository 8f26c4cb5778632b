namespace Belnetor.Excel.TableReport
{
    using System.Collections.Generic;
    using Belnetor.Excel.Modules.ReportBrowser;
    using ZallaRen.Browse.Actions;
    using ZallaRen.Common.Entities;
    using ZallaRen.Templates;

    /// <summary>
    /// An action command that invokes adding data to the report browser.
    /// </summary>
    public sealed class ReportActionCommand : IActionCommand
    {
        private readonly IReportDataManager m_reportDataManager;
        private TemplateReference m_template;

        /// <summary>
        /// Initializes a new instance of the <see cref="ReportActionCommand"/> class.
        /// </summary>
        /// <param name="reportDataManager">The report data manager.</param>
        public ReportActionCommand(IReportDataManager reportDataManager)
        {
            m_reportDataManager = reportDataManager;
        }

        /// <summary>
        /// Gets the meta.
        /// </summary>
        /// <value>
        /// The meta.
        /// </value>
        public IEnumerable<MetaAttributeCollection> Meta { get; private set; }

        /// <summary>
        /// Called to initialize this instance.
        /// </summary>
        /// <param name="template">The template.</param>
        /// <param name="metaCollections">The meta collections.</param>
        public ReportActionCommand Initialize(TemplateReference template, IEnumerable<MetaAttributeCollection> metaCollections)
        {
            m_template = template;
            Meta = metaCollections;
            return this;
        }

        /// <summary>
        /// Gets the name describing this action.
        /// </summary>
        string IActionCommand.ActionText
        {
            // Name, description and group all read m_template, so Initialize must run before any
            // interface member is used.
            get { return m_template.Definition.Name; }
        }

        /// <summary>
        /// Gets the description.
        /// </summary>
        /// <value>
        /// The description.
        /// </value>
        string IActionCommand.ActionDescription
        {
            get { return m_template.Definition.Description; }
        }

        /// <summary>
        /// Gets the identifier of the SelectionContext to be used to select which module this action should be grouped under. Can be null.
        /// </summary>
        /// <value>
        /// The action group id.
        /// </value>
        string IActionCommand.GroupId
        {
            get { return m_template.Definition.Group; }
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
            // Always adds through the template chosen at Initialize; the target is ignored, so
            // primary and secondary invocations behave the same.
            m_reportDataManager.AddToReport(Meta, m_template, true, false);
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
            // Always enabled because FindActions only creates this command for templates whose
            // matcher accepted the selection.
            return true;
        }

        /// <summary>
        /// Begins the highlight.
        /// </summary>
        /// <param name="target">The target.</param>
        void IActionCommand.BeginHighlight(ActionTarget target)
        {
        }

        /// <summary>
        /// Ends the highlight.
        /// </summary>
        void IActionCommand.EndHighlight()
        {
        }
    }
}
