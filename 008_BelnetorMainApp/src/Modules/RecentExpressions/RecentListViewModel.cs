/*
 * An entity view model for a recent list whose kind is fixed as "List". It exposes attribute
 * values through Actual and starts with an empty highlight index.
 */
using System;
using System.Collections.ObjectModel;
using ZallaRen.Common;
using ZallaRen.Common.Translations;
using ZallaRen.Translations;
using ZallaRen.WpfClient.Modules.EntityHighlighting;
using ZallaRen.WpfClient.ViewModels;

namespace Belnetor.MainApp.Modules.RecentExpressions
{
    public class RecentListViewModel : EntityViewModel
    {
        public RecentListViewModel(StringWithTranslation title, string entityName,
            IDbLanguageAccessor dbLanguageAccessor) : base(title, entityName, "List",
            dbLanguageAccessor)
        {
            // Actual sends every lookup to this view model's own indexer, so bindings through
            // Actual see the same values as the entity itself.
            Actual = new RecentListActualAttributeValueProvider(this);
            // The highlight collection starts empty, so there are no highlight results at
            // construction.
            HighlightIndexer = new HighlightIndexer(new ObservableCollection<EntityHighlightResult>());
        }

        public IActualAttributeValueProvider Actual { get; }

        private class RecentListActualAttributeValueProvider : IActualAttributeValueProvider
        {
            private RecentListViewModel m_viewModel;

            public RecentListActualAttributeValueProvider(RecentListViewModel viewModel)
            {
                m_viewModel = viewModel;
            }

            /// <summary>
            /// The lookup is forwarded unchanged on each access; nothing is cached.
            /// </summary>
            public Object this[String attributeName] => m_viewModel[attributeName];
        }
    }
}
