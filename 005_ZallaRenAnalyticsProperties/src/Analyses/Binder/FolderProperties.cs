/*
 * Adds three folder settings to page properties: automatic pages, fixed layout and presentations
 * per page. Both constructors tag the item type as a folder. ApplyTo copies base values first and
 * then these three to a FolderProperties target, each gated by the filter.
 * LoadRecordFromStoreGenerated loads base values first, then reads each setting from the store,
 * falling back to a declared default and then to a fixed value.
 */
using ZallaRen.Common;
using ZallaRen.Common.Extensions;
using System;
using System.Collections.Generic;

namespace ZallaRen.AnalyticsProperties.Analyses.Binder
{
    public class FolderProperties : PageProperties
    {
        private bool m_automaticPages;
        private bool m_fixedLayout;
        /// <summary>
        /// Starts at 4, matching the attribute default and the load fallback; the setter keeps it
        /// at 1 or more.
        /// </summary>
        private int m_presentationsPerPage = 4;

        public FolderProperties()
        {
            ItemType = BinderItemType.Folder;
        }

        /// <summary>
        /// Lets subclasses supply their own header, footer and chart text objects; it sets ItemType
        /// to folder just as the public constructor does.
        /// </summary>
        protected FolderProperties(
            TextProperties header,
            TextProperties footer,
            ChartTextProperties chartText)
            : base(header, footer, chartText)
        {
            ItemType = BinderItemType.Folder;
        }

        public override void Accept(ItemPropertiesVisitor visitor)
        {
            // Because this is typed as FolderProperties, the call resolves to the visitor's Visit
            // overload for that type.
            visitor.Visit(this);
        }

        [ManuscriptProperty("Automatic pages", Default = false)]
        public bool AutomaticPages
        {
            get
            {
                return m_automaticPages;
            }

            set
            {
                UpdateProperty(ref m_automaticPages, value);
            }
        }

        [ManuscriptProperty("Fixed layout", Default = false)]
        public bool FixedLayout
        {
            get
            {
                return m_fixedLayout;
            }

            set
            {
                UpdateProperty(ref m_fixedLayout, value);
            }
        }

        [ManuscriptProperty("Presentations per page", Default = 4)]
        public int PresentationsPerPage
        {
            get
            {
                return m_presentationsPerPage;
            }

            set
            {
                // Assigning the current value returns with no check or notification. Assigning 0
                // or less throws ArgumentOutOfRangeException and leaves the field unchanged.
                if (m_presentationsPerPage != value)
                {
                    if (value < 1)
                    {
                        throw new ArgumentOutOfRangeException(nameof(value), value, "Must be greater than zero.");
                    }

                    m_presentationsPerPage = value;
                    OnPropertyChanged(nameof(PresentationsPerPage));
                }
            }
        }

        static FolderProperties()
        {
            ManuscriptUtilities.RegisterApplyVariables<FolderProperties>(ApplyVariablesGenerated);
        }

        /// <summary>
        /// Base values are copied even when the target isn't a FolderProperties; only the three
        /// folder settings are skipped then.
        /// </summary>
        public override void ApplyTo(OrderedChannelPropertiesBase target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
        {
            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }
            base.ApplyTo(target, recordFactory, filter);

            if (!(target is FolderProperties __typed))
            {
                return;
            }

            if (filter == null || filter(this, nameof(AutomaticPages)))
            {
                __typed.AutomaticPages = AutomaticPages;
            }

            if (filter == null || filter(this, nameof(FixedLayout)))
            {
                __typed.FixedLayout = FixedLayout;
            }

            if (filter == null || filter(this, nameof(PresentationsPerPage)))
            {
                // The source is always 1 or more, since the field is written only by its
                // initializer and the checking setter, so the target setter won't throw here.
                __typed.PresentationsPerPage = PresentationsPerPage;
            }
        }

        private static void ApplyVariablesGenerated(
            ManuscriptPropertiesBase store,
            IReadOnlyDictionary<string, DocumentVariable> variables,
            IConverter converter)
        {
            // Registered for FolderProperties but passes the base type PageProperties to the
            // shared variable step.
            ManuscriptUtilities.ApplyVariables(typeof(PageProperties), store, variables, converter);
        }

        protected override void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase store, IConverter converter, IRecordFactory factory)
        {
            base.LoadRecordFromStoreGenerated(store, converter, factory);

            // Null when the instance doesn't implement IPropertyDefault; each missing setting then
            // goes straight to its fixed value.
            IPropertyDefault defaults = this as IPropertyDefault;

            // Each setting follows one order. A stored value is used as is when it is already the
            // right type, or passed through the converter otherwise. Failing that, the declared
            // default is used, and failing that, a fixed value. A declared default that is null
            // leaves the current value unchanged.
            object automaticPages = store.GetPropertyObject(nameof(AutomaticPages));
            if (automaticPages != null)
            {
                if (automaticPages is bool typed)
                {
                    AutomaticPages = typed;
                }
                else
                {
                    AutomaticPages = converter.ChangeType<bool>(automaticPages);
                }
            }
            else if (defaults != null && defaults.HasDefaultValue(nameof(AutomaticPages)))
            {
                object defaultValue = defaults.GetDefaultValue(nameof(AutomaticPages));
                if (defaultValue is bool typed)
                {
                    AutomaticPages = typed;
                }
                else if (defaultValue != null)
                {
                    AutomaticPages = converter.ChangeType<bool>(defaultValue);
                }
            }
            else
            {
                AutomaticPages = false;
            }

            object fixedLayout = store.GetPropertyObject(nameof(FixedLayout));
            if (fixedLayout != null)
            {
                if (fixedLayout is bool typed)
                {
                    FixedLayout = typed;
                }
                else
                {
                    FixedLayout = converter.ChangeType<bool>(fixedLayout);
                }
            }
            else if (defaults != null && defaults.HasDefaultValue(nameof(FixedLayout)))
            {
                object defaultValue = defaults.GetDefaultValue(nameof(FixedLayout));
                if (defaultValue is bool typed)
                {
                    FixedLayout = typed;
                }
                else if (defaultValue != null)
                {
                    FixedLayout = converter.ChangeType<bool>(defaultValue);
                }
            }
            else
            {
                FixedLayout = false;
            }

            object presentationsPerPage = store.GetPropertyObject(nameof(PresentationsPerPage));
            if (presentationsPerPage != null)
            {
                if (presentationsPerPage is int typed)
                {
                    PresentationsPerPage = typed;
                }
                else
                {
                    // Converted values still go through the setter, so a stored value that
                    // converts to 0 or less throws and stops the load before
                    // DoneSettingPropertiesFromSet.
                    PresentationsPerPage = converter.ChangeType<int>(presentationsPerPage);
                }
            }
            else if (defaults != null && defaults.HasDefaultValue(nameof(PresentationsPerPage)))
            {
                object defaultValue = defaults.GetDefaultValue(nameof(PresentationsPerPage));
                if (defaultValue is int typed)
                {
                    PresentationsPerPage = typed;
                }
                else if (defaultValue != null)
                {
                    PresentationsPerPage = converter.ChangeType<int>(defaultValue);
                }
            }
            else
            {
                // Matches the field initializer, so an absent setting is reset rather than kept.
                PresentationsPerPage = 4;
            }

            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }
    }
}
