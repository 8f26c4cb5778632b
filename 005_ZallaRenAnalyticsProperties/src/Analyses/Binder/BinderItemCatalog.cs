using System.Collections.ObjectModel;
using ZallaRen.Common;
using ZallaRen.Common.Collections;
using ZallaRen.Common.Extensions;
using ZallaRen.AnalyticsProperties.Analyses.Binder;
using ZallaRen.AnalyticsProperties;
using CommunityToolkit.Mvvm.ComponentModel;

namespace ZallaRen.AnalyticsProperties.Analyses.Binder
{
   /// <summary>
   /// Defines the properties of a binder item
   /// </summary>
   public abstract partial class BinderItemPropertiesBase : OrderedChannelPropertiesBase, IChild<BinderItemGroupPropertiesBase>
   {
      /// <summary>
      /// The item type
      /// </summary>
      [ManuscriptProperty("The item type")]
      public BinderItemType ItemType
      {
         get => m_itemType;
         set => UpdateProperty(ref m_itemType, value);
      }
      private BinderItemType m_itemType;

      /// <summary>
      /// The name
      /// </summary>
      [ManuscriptProperty("The name", Default = "")]
      public string Name
      {
         get => m_name;
         set => UpdateProperty(ref m_name, value);
      }
      /// <summary>
      /// The field starts empty, in line with the declared Default and the loader's fallback.
      /// </summary>
      private string m_name = string.Empty;

      /// <summary>
      /// The parent
      /// </summary>
      public BinderItemGroupPropertiesBase Parent
      {
         get => m_parent;
         // Parent carries no ManuscriptProperty attribute and is neither copied by ApplyTo nor
         // loaded from a store.
         set => UpdateProperty(ref m_parent, value);
      }
      private BinderItemGroupPropertiesBase m_parent;

      /// <summary>
      /// Accepts the visitor
      /// </summary>
      /// <param name="visitor">The visitor</param>
      public abstract void Accept(ItemPropertiesVisitor visitor);
   }

   /// <summary>The root properties for a local document</summary>
   public partial class BinderProperties : VariableProperties
   {
      /// <summary>Default constructor</summary>
      public BinderProperties()
          : this(new BinderDefaultProperties(), new BinderTemplateProperties())
      {
      }

      /// <summary>
      /// Initializes a new instance of the <see cref="BinderProperties"/> class.
      /// </summary>
      /// <param name="defaults">The defaults when a new item is created</param>
      /// <param name="template">The channel properties to use as the template when creating a new item</param>
      protected BinderProperties(BinderDefaultProperties defaults, BinderTemplateProperties template)
      {
         // Defaults and Template have no setters, so these instances are the ones that copying and
         // loading write into for the object's lifetime.
         Defaults = defaults;
         Template = template;
      }

      /// <summary>
      /// Should the application copy the documents when constructed or instead
      /// reference the documents directly in the source manuscript
      /// </summary>
      [ObservableProperty]
      [property: ManuscriptProperty("Should the application copy the documents when constructed or instead reference the documents directly in the source manuscript", Default = false)]
      private bool embedDocuments;

      /// <summary>
      /// The defaults when a new page or paragraph is created
      /// </summary>
      [ManuscriptNestedProperty]
      public BinderDefaultProperties Defaults { get; }

      /// <summary>
      /// The channel properties to use as the template when creating a new channel
      /// </summary>
      [ManuscriptNestedProperty]
      public BinderTemplateProperties Template { get; }

      /// <summary>
      /// The Channels
      /// </summary>
      [ManuscriptChannelsProperty]
      public ObservableCollection<BinderItemPropertiesBase> Channels { get; } =
          new ObservableCollection<BinderItemPropertiesBase>();
   }

   /// <summary>
   /// Defines the properties of a binder template
   /// </summary>
   public partial class BinderTemplateProperties : PropertyChangedBase
   {
      /// <summary>
      /// Initializes a new instance of the <see cref="BinderTemplateProperties"/> class.
      /// </summary>
      public BinderTemplateProperties()
          : this(new PageTemplateProperties())
      {
      }

      /// <summary>
      /// Initializes a new instance of the <see cref="BinderTemplateProperties"/> class.
      /// </summary>
      /// <param name="pageTemplate">Initial value for Page</param>
      protected BinderTemplateProperties(PageTemplateProperties pageTemplate)
      {
         // Page can be set only here, so subclasses choose its type through this constructor.
         Page = pageTemplate;
      }

      /// <summary>
      /// StyleSheet always gets a fresh instance. Copies and loads write into it rather than
      /// replacing it.
      /// </summary>
      [ManuscriptNestedProperty]
      public StyleSheetProperties StyleSheet { get; } = new StyleSheetProperties();

      [ManuscriptNestedProperty]
      public PageTemplateProperties Page { get; }
   }

   /// <summary>Defines the dynamic properties of a group of binder items (e.g. act, scene, beat etc.)</summary>
   public abstract partial class BlockProperties : OrderedChannelPropertiesBase
   {
      /// <summary>
      /// Until loading runs, this holds the enum's zero value, which need not be the Section
      /// default used by the loader.
      /// </summary>
      private BlockType m_blockType;

      /// <summary>Block type</summary>
      [ManuscriptProperty("Block type", Default = BlockType.Section)]
      public BlockType BlockType
      {
         get { return m_blockType; }
         set { UpdateProperty(ref m_blockType, value); }
      }
   }
}
