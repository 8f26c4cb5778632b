/*
 * Builds the search activity. It is created as a non-primary activity and answers the Help command
 * by showing the searchactivity topic. Its menu and toolbar come from the resolver. Child commands
 * go to the multiple-search view model that Initialize supplies.
 */
using System.Windows;
using System.Windows.Input;
using ZallaRen;
using ZallaRen.Browse.Actions;
using ZallaRen.WpfClient.Activities;
using ZallaRen.WpfClient.Modules.SearchFiltering;
using ZallaRen.WpfClient.Utilities;
using Belnetor.MainApp.Modules.SearchActivity.ViewModels;


namespace Belnetor.MainApp.Modules.SearchActivity
{
	public sealed class Activity : ActivityBase
	{
		private MultipleSearchActivityViewModel m_searches;

		public Activity
		(
			IResolver resolver,
			IActionSource actionSource, IShowHelpTopic showHelpTopic) : base(resolver, "Search", actionSource)
		{
			IsPrimary = false;

			AddHandler(ApplicationCommands.Help, (object _) => showHelpTopic.Show("searchactivity"));
		}

		public void Initialize(MultipleSearchActivityViewModel searches)
		{
			m_searches = searches;
		}

		public override object CreateMenu()
		{
			// The menu view model is built around the MRU document manager registered under the
			// name filtergroupmru.
			return Resolver.Resolve<MainMenuViewModel>(Resolver.Resolve<IPinnableMruDocumentManager>("filtergroupmru")).View;
		}

		public override object CreateToolBar()
		{
			return Resolver.Resolve<ToolBarViewModel>().View;
		}

		/// <summary>
		/// This is null until Initialize runs. The module calls Initialize right after it resolves
		/// the singleton Activity.
		/// </summary>
		protected override ICommandTarget ChildCommandTarget => m_searches;
	}
}
