/*
 * Wraps one entity placed in the basket. It holds the entity, a display title from the title
 * generator, and a flag saying whether the entity's meta attributes fit the selected template.
 * Initialize must run before RecreateTitle or PerformTemplateMatch, both of which read Entity.
 */
using System;
using System.Globalization;
using System.Threading;
using Belnetor.Excel.Core.Utilities;
using ZallaRen.Common.Entities;
using ZallaRen.Communication.Entity;
using ZallaRen.Templates;
using ZallaRen.WpfClient.ViewModels;

namespace Belnetor.Excel.Modules.Overview.ViewModel
{
    public sealed class EntityInBasketViewModel : ViewModelBase, IDragDropItem
    {
        private readonly ITitleGenerator m_titleGenerator;
        /// <summary>
        /// A new GUID per instance, so the drag-and-drop id differs even for two items that wrap
        /// the same entity.
        /// </summary>
        private readonly string m_itemId;
        private bool m_isMatchingSelectedTemplate;
        private string m_title;

        public EntityInBasketViewModel(ITitleGenerator titleGenerator)
        {
            m_titleGenerator = titleGenerator;
            m_itemId = Guid.NewGuid().ToString("D", CultureInfo.InvariantCulture);
        }

        public string Title
        {
            get
            {
                return m_title;
            }
            set
            {
                if (value != m_title)
                {
                    m_title = value;
                    OnPropertyChanged("Title");
                }
            }
        }

        /// <summary>
        /// Throws on a null entity; otherwise stores it, computes the title at once and returns
        /// this instance so calls can be chained.
        /// </summary>
        public EntityInBasketViewModel Initialize(IEntity entity)
        {
            Entity = (entity ?? throw new ArgumentNullException("entity"));
            RecreateTitle();
            return this;
        }

        public void RecreateTitle()
        {
            // Blocks the calling thread until the generator's task completes.
            Title = m_titleGenerator.GetTitleForEntity(Entity, null, CancellationToken.None).Result;
        }

        public bool IsMatchingSelectedTemplate
        {
            get
            {
                return m_isMatchingSelectedTemplate;
            }
            private set
            {
                if (value != m_isMatchingSelectedTemplate)
                {
                    m_isMatchingSelectedTemplate = value;
                    OnPropertyChanged("IsMatchingSelectedTemplate");
                }
            }
        }

        public void PerformTemplateMatch(TemplateDefinition templateDefinition)
        {
            IsMatchingSelectedTemplate = templateDefinition.Matcher.DoMetaAttributesMatch(Entity.MetaAttributes);
        }

        public IEntity Entity { get; private set; }

        /// <summary>
        /// Items hash by the entity's primary name, and Equals compares these hashes, so two items
        /// with the same primary name count as equal. An item without an entity or without a name
        /// hashes to 0.
        /// </summary>
        public override int GetHashCode()
        {
            if (Entity != null && Entity.PrimaryName != null)
            {
                return Entity.PrimaryName.GetHashCode();
            }
            return 0;
        }

        public int DisplayIndex { get; set; }

        string IDragDropItem.Id
        {
            get
            {
                return m_itemId;
            }
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            return GetHashCode() == obj.GetHashCode();
        }
    }
}
