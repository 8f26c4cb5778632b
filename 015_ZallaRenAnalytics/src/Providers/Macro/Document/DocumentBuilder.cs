/*
 * Builds a series-list document for macros. The constructor creates a root SeriesList analysis in
 * a private data model and starts listening to an observable record. Edits made through this
 * class's properties, AddExpression and GetInput go into that record, and the listener carries
 * each change into the model through PropertiesChanged. Initialize must run before AddExpression,
 * because parsing uses the function provider that Initialize loads. Create and FromSeries wrap the
 * outcome in a Result: either a cloned model with an output analysis appended, or an existing
 * entity.
 */
namespace ZallaRen.Analytics.Providers.Macro.Document
{
   using ZallaRen.AnalyticsProperties.Analyses.SeriesList;
   using ZallaRen.Common;
   using System;
   using System.Collections.Generic;
   using System.Collections.ObjectModel;
   using System.Linq;
   using System.Reflection;
   using System.Threading.Tasks;
   using ZallaRen.AnalyticsProperties;
   using Antlr4.Runtime.Misc;
   using ZallaRen.AnalyticsProperties.Analyses;
   using ZallaRen.AnalyticsProperties.Analyses.MacroOutputPresentation;
   using Providers.Macro.Types;
   using ZallaRen.Common.Entities;
   using ZallaRen.Communication.Entity;
   using ZallaRen.DataSeries.FormulaLanguage;
   using ZallaRen.Analytics.Analyses.SeriesList;
   using ZallaRen.Common.Collections;

   /// <summary>
   /// Registers each nested macro enum under System/Document with the enum it stands for; the bare
   /// attribute at the end registers the Document type itself.
   /// </summary>
   [MacroType("System", "Document", NestedName = "FrequencyMode", UnderlyingType = typeof(AnalyticsProperties.Analyses.SeriesList.FrequencyMode))]
   [MacroType("System", "Document", NestedName = "ConversionMode", UnderlyingType = typeof(SeriesListConversionMode))]
   [MacroType("System", "Document", NestedName = "MissingValueMethod", UnderlyingType = typeof(AnalyticsProperties.Analyses.SeriesList.MissingValueMethod))]
   [MacroType("System", "Document", NestedName = "PartialPeriodsMethod", UnderlyingType = typeof(PartialPeriodsToLowerMethod))]
   [MacroType("System", "Document", NestedName = "ToHigherFrequencyMethod", UnderlyingType = typeof(ToHigherFrequencyConversionMethod))]
   [MacroType("System", "Document", NestedName = "ToLowerFrequencyMethod", UnderlyingType = typeof(ToLowerFrequencyConversionMethod))]
   [MacroType("System", "Document")]
   public class DocumentBuilder : MacroAnalysis
   {
      /// <summary>
      /// Parses the formulas passed to AddExpression.
      /// </summary>
      private readonly FormulaProvider m_formulaProvider;
      private readonly IFunctionProviderSource m_functionProviderSource;
      private readonly IMetaAttributeCollectionSerializer m_metaSerializer;
      /// <summary>
      /// Live analysis graph. It holds the root series-list analysis, and every change caught by
      /// the record listener is written into it.
      /// </summary>
      private readonly BuilderDataModel m_dataModel = new BuilderDataModel();
      /// <summary>
      /// Observable record that backs the document's properties and channels. Changes to it reach
      /// m_dataModel only through the listener set up in the constructor.
      /// </summary>
      private readonly SeriesListMacroProperties m_seriesList;
      /// <summary>
      /// Id of the root analysis. The listener, Create's output channels and new expressions all
      /// locate the series list through it.
      /// </summary>
      private readonly Guid m_seriesListId;
      /// <summary>
      /// Identifier names collected from every parsed expression. GetInput accepts only names found
      /// here, and the set keeps a name once even if several expressions use it.
      /// </summary>
      private readonly HashSet<string> m_identifiers = new HashSet<string>();
      /// <summary>
      /// Null until Initialize awaits it; AddExpression passes it to the parse context.
      /// </summary>
      private IFunctionProvider m_functionProvider;

      /// <summary>
      /// Order matters: the record is loaded into the new analysis first so its id exists, then the
      /// listener is attached, and last the analysis becomes the graph root.
      /// </summary>
      public DocumentBuilder(FormulaProvider formulaProvider, IFunctionProviderSource functionProviderSource, IConverter converter, IMetaAttributeCollectionSerializer metaSerializer)
      {
         m_formulaProvider = formulaProvider;
         m_functionProviderSource = functionProviderSource;
         this.Converter = converter;
         m_metaSerializer = metaSerializer;

         // Create an initial output node
         m_seriesList = new SeriesListMacroProperties();
         // The analysis type name matches AnalysisName below.
         var seriesListAnalysis = Analytics.Document.DataModel.CreateNewAnalysis("SeriesList");
         seriesListAnalysis.LoadRecord(m_seriesList, this.Converter);
         m_seriesListId = seriesListAnalysis.Id;

         // Listen for changes in the record so we can update our internal graph
         PropertyChangeListener.Listen(
            m_seriesList,
            (path, itemsInPath, propertyName, source) =>
            {
               // Properties are looked up by id on every change rather than captured once, so the
               // callback always works on what the model holds now; the model's properties are
               // replaced whenever they change.
               var analysisProperties = m_dataModel.GetAnalysisProperties(m_seriesListId);
               this.PropertiesChanged(analysisProperties, path, itemsInPath, source, propertyName);
            });

         // Add them to our graph
         m_dataModel.AddRootAnalysis(seriesListAnalysis);
      }

      protected override string AnalysisName => "SeriesList";

      protected override IAnalysisInformation Information => ZallaRen.Analytics.Analyses.SeriesList.SeriesListAnalysis.SeriesListAnalysisInformation;
      
      #region Methods

      public IConverter Converter { get; }

      /// <summary>
      /// Only ids of channels added by AddExpression exist in the record's Channels, so any other
      /// id throws before a handle is made.
      /// </summary>
      public override IOutputChannel GetOutputChannel(string channelId)
      {
         var channel = m_seriesList.Channels.FirstOrDefault(c => c.AnalysisChannelId == channelId);

         if (channel == null)
            throw new ArgumentOutOfRangeException(nameof(channelId), channelId, "Output channel not found.");

         // The handle is built from the base class's Owner and AnalysisId, not from this builder
         // and m_seriesListId directly.
         return new SeriesListExpression(this.Owner, AnalysisId, channelId);
      }

      /// <summary>
      /// Responsible for creating a new analysis below this one containing the channel for this document.</summary>
      [MacroConstructor]
      internal async Task Initialize()
      {
         // Loaded here rather than in the constructor because it is asynchronous;
         // ConfigureAwait(false) lets the rest run on any thread.
         this.m_functionProvider = await m_functionProviderSource.FunctionsAsync().ConfigureAwait(false);

         // Binds the base analysis to the root series-list analysis created in the constructor.
         this.Initialize(m_seriesListId, this);

         // Set only after the base initialization above.
         this.OutputCapabilities = AnalysisDataCapabilities.EntityOutput;
      }

      #endregion Methods

      #region Series List Properties

      /// <summary>
      /// These document-wide settings read and write the record's InputProperties. The model is
      /// never touched here; the record listener passes each change on.
      /// </summary>
      [MacroType("System", "Document", NestedName = "ConversionMode")]
      [MacroFunction]
      internal SeriesListConversionMode ConversionMode
      {
         get
         {
            return m_seriesList.InputProperties.ConversionMode;
         }
         set
         {
            m_seriesList.InputProperties.ConversionMode = value;
         }
      }

      [MacroType("System", "Document", NestedName = "MissingValueMethod")]
      [MacroFunction]
      internal AnalyticsProperties.Analyses.SeriesList.MissingValueMethod MissingValueMethod
      {
         get
         {
            return m_seriesList.InputProperties.MissingValueMethod;
         }
         set
         {
            m_seriesList.InputProperties.MissingValueMethod = value;
         }
      }

      [MacroType("System", "Document", NestedName = "PartialPeriodsMethod")]
      [MacroFunction]
      internal AnalyticsProperties.Analyses.SeriesList.PartialPeriodsToLowerMethod PartialPeriodsMethod
      {
         get
         {
            return m_seriesList.InputProperties.PartialPeriodsMethod;
         }
         set
         {
            m_seriesList.InputProperties.PartialPeriodsMethod = value;
         }
      }

      [MacroType("System", "Document", NestedName = "ToHigherFrequencyMethod")]
      [MacroFunction]
      internal AnalyticsProperties.Analyses.SeriesList.ToHigherFrequencyConversionMethod ToHigherFrequencyMethod
      {
         get
         {
            return m_seriesList.InputProperties.ToHigherFrequencyConversionMethod;
         }
         set
         {
            m_seriesList.InputProperties.ToHigherFrequencyConversionMethod = value;
         }
      }

      [MacroType("System", "Document", NestedName = "ToLowerFrequencyMethod")]
      [MacroFunction]
      internal AnalyticsProperties.Analyses.SeriesList.ToLowerFrequencyConversionMethod ToLowerFrequencyMethod
      {
         get
         {
            return m_seriesList.InputProperties.ToLowerFrequencyConversionMethod;
         }
         set
         {
            m_seriesList.InputProperties.ToLowerFrequencyConversionMethod = value;
         }
      }

      /// <summary>
      /// Currency is stored on the record itself, not on InputProperties.
      /// </summary>
      [MacroType("System", "AttributeTypes.Currency")]
      [MacroFunction]
      internal string Currency
      {
         get
         {
            return m_seriesList.Currency;
         }
         set
         {
            m_seriesList.Currency = value;
         }
      }

      [MacroType("System", "Document", NestedName = "FrequencyMode")]
      [MacroFunction]
      internal AnalyticsProperties.Analyses.SeriesList.FrequencyMode FrequencyMode
      {
         get
         {
            return m_seriesList.FrequencyMode;
         }
         set
         {
            m_seriesList.FrequencyMode = value;
         }
      }

      /// <summary>
      /// Frequency is tied to FrequencyMode, as the setter shows.
      /// </summary>
      [MacroType("System", "AttributeTypes.Frequency")]
      [MacroFunction]
      internal SeriesCalendarFrequency Frequency
      {
         get
         {
            return m_seriesList.Frequency;
         }
         set
         {
            // Ordinal is rejected before anything is written, so a failed call leaves both
            // Frequency and FrequencyMode as they were.
            if (value == SeriesCalendarFrequency.Ordinal)
               throw new ArgumentOutOfRangeException(nameof(value), value, "Cannot set document frequency to ordinal.");

            m_seriesList.Frequency = value;
            // Setting an explicit frequency forces the mode to Custom. For example, setting
            // Monthly stores Monthly and Custom; setting FrequencyMode back afterwards does not
            // change Frequency.
            m_seriesList.FrequencyMode = AnalyticsProperties.Analyses.SeriesList.FrequencyMode.Custom;
         }
      }

      /// <summary>
      /// Lets Create work on a copy. Only SettingsTree is carried into the clone.
      /// </summary>
      private sealed class BuilderDataModel : Analytics.Document.DataModel
      {
         public BuilderDataModel Clone()
         {
            return new BuilderDataModel()
            {
               SettingsTree = this.SettingsTree.Clone()
            };
         }
      }

      #endregion Series List Properties
      
      #region Archival

      /// <summary>
      /// Holds either a built data model or an existing entity; the constructor that is not used
      /// leaves its property null.
      /// </summary>
      [MacroType("System", "Document", NestedName = "Result")]
      internal sealed class Result
      {
         public Result(Analytics.Document.DataModel dataModel)
         {
            Data = dataModel;
         }

         public Result(EntityData entity)
         {
            Entity = entity;
         }

         public Analytics.Document.DataModel Data { get; }
         public EntityData Entity { get; }
      }

      /// <summary>
      /// Produces a result without changing the live document. The builder's model is cloned, and a
      /// MacroOutputAnalysis holding one result channel for the given channel id is added after the
      /// channel's analysis in the clone.
      /// </summary>
      [MacroFunction]
      internal Result Create(IOutputChannel channel, [MacroType("System", "EntityTypes.TimeSeries", NestedName = "Editable")] MetaAttributeCollection metadata)
      {
         // A channel from another builder would name an analysis id that is not in this model.
         if (channel.Owner != this)
            throw new InvalidOperationException("Channel must be created from the same document.");
         if (channel.IsOrdinal)
            throw new InvalidOperationException("Channel cannot be ordinal.");

         // Make a clone so we don't harm the current analysis
         var clone = m_dataModel.Clone();

         // Create an analysis below to hold the output information
         var newAnalysis = Analytics.Document.DataModel.CreateNewAnalysis("MacroOutputAnalysis");

         // Create a new output channel information
         var newChannel = ManuscriptPropertiesBase.CreateChannelProperties(channel.ChannelId);
         newChannel.StoreProperty(nameof(MacroOutputAnalysisChannelProperties.IsResult), true);
         // Marks the channel as the result and stores the caller's metadata in serialized form on
         // it.
         newChannel.StoreProperty(nameof(MacroOutputAnalysisChannelProperties.Meta), m_metaSerializer.Serialize(metadata, true));

         // Store it
         newAnalysis.StoreChannelProperties(newChannel);

         // Add it to the graph
         clone.AddAnalysisAfter(channel.AnalysisId, new[] { newAnalysis });

         return new Result(clone);
      }
      
      /// <summary>
      /// Wraps an existing series as a result; no document model is involved.
      /// </summary>
      [MacroFunction]
      internal static Result FromSeries([MacroType("System", "EntityTypes.TimeSeries")] EntityData entity)
      {
         return new Result(entity);
      }

      #endregion Archival

      #region Series Expression

      /// <summary>
      /// Parsing happens before the channel is added, so if Parse throws, neither an identifier nor
      /// a channel is registered. Requires Initialize to have loaded m_functionProvider.
      /// </summary>
      [MacroFunction]
      internal SeriesListExpression AddExpression([MacroType("System", "String")] string expression)
      {
         // Parse the expression so that we may collect it's dependencies
         var context = new FormulaParseContext(m_functionProvider, null);
         // Exact function matches are required, so a call that only loosely matches a known
         // function is not accepted.
         var formulaConfiguration = new ParseFormulaConfiguration()
         {
             Context = context,
             FailFast = true,
             RequireExactFunctionMatches = true
         };

         var parseResult = m_formulaProvider.Parse(formulaConfiguration, expression);
         // Names are collected so that GetInput can later tell which inputs the expressions
         // actually reference.
         foreach (var name in parseResult.Identifiers.Select(i => i.Item2.Name))
            m_identifiers.Add(name);

         // Create a channel on our output node
         var channel = new SeriesListChannelMacroProperties()
         {
            AnalysisChannelId = Manuscript.CreateChannelId(),
            SeriesExpression = expression,
         };

         // Adding to the observable Channels collection changes the record, so the listener passes
         // the new channel into the model.
         m_seriesList.Channels.Add(channel);

         return new SeriesListExpression(this, m_seriesListId, channel.AnalysisChannelId);
      }

      [MacroType("System", "Document", NestedName = "Expression")]
      internal sealed class SeriesListExpression : OutputChannel
      {
         public SeriesListExpression(DocumentBuilder owner, Guid analysisId, string channelId)
             : base(owner, analysisId, channelId)
         {

         }
      }

      #endregion Series Expression

      #region Inputs

      /// <summary>
      /// The name is normalized before lookup, so different spellings that normalize alike share
      /// one input channel. The first call creates and adds the channel; later calls find it by
      /// PrimaryName and wrap the same properties object.
      /// </summary>
      [MacroFunction]
      internal SeriesListInput GetInput([MacroType("System", "String")] string name)
      {
         var normalized = Identifier.Normalize(name);
         if (m_identifiers.Contains(normalized))
         {
            var existing = m_seriesList.InputProperties.Channels.FirstOrDefault(c => c.PrimaryName == normalized);

            if (existing == null)
            {
               existing = new SeriesListInputChannelProperties()
               {
                  ChannelId = Manuscript.CreateChannelId(),
                  PrimaryName = normalized
               };

               m_seriesList.InputProperties.Channels.Add(existing);
            }

            return new SeriesListInput(existing);
         }
         else
         {
            // The message uses the name as given, not the normalized form.
            throw new KeyNotFoundException("Input series not found: " + name);
         }
      }

      /// <summary>
      /// Thin wrapper for per-input settings. Setters write straight into the shared input channel
      /// properties, so two wrappers for the same name see each other's changes.
      /// </summary>
      [MacroType("System", "Document", NestedName = "Input")]
      internal sealed class SeriesListInput
      {
         public SeriesListInput(SeriesListInputChannelProperties properties)
         {
            Properties = properties;
         }

         SeriesListInputChannelProperties Properties { get; }

         [MacroType("System", "Document", NestedName = "MissingValueMethod")]
         [MacroFunction]
         public AnalyticsProperties.Analyses.SeriesList.MissingValueMethod MissingValueMethod
         {
            get { return Properties.MissingValueMethod; }
            set { Properties.MissingValueMethod = value; }
         }

         [MacroType("System", "Document", NestedName = "PartialPeriodsMethod")]
         [MacroFunction]
         public AnalyticsProperties.Analyses.SeriesList.PartialPeriodsToLowerMethod PartialPeriodsMethod
         {
            get { return Properties.PartialPeriodsMethod; }
            set { Properties.PartialPeriodsMethod = value; }
         }

         [MacroType("System", "Document", NestedName = "ToHigherFrequencyMethod")]
         [MacroFunction]
         public AnalyticsProperties.Analyses.SeriesList.ToHigherFrequencyConversionMethod ToHigherFrequencyMethod
         {
            get { return Properties.ToHigherFrequencyConversionMethod; }
            set { Properties.ToHigherFrequencyConversionMethod = value; }
         }

         [MacroType("System", "Document", NestedName = "ToLowerFrequencyMethod")]
         [MacroFunction]
         public AnalyticsProperties.Analyses.SeriesList.ToLowerFrequencyConversionMethod ToLowerFrequencyMethod
         {
            get { return Properties.ToLowerFrequencyConversionMethod; }
            set { Properties.ToLowerFrequencyConversionMethod = value; }
         }
      }

      #endregion Inputs

      /// <summary>
      /// Inserts analyses into the live model after the analysis with the given id, unlike Create,
      /// which works on a clone.
      /// </summary>
      public void AddAnalysis(Guid parentId, IReadOnlyCollection<AnalysisProperties> newAnalyses)
      {
         m_dataModel.AddAnalysisAfter(parentId, newAnalyses);
      }

      /// <summary>
      /// A null propertyName stores the whole record; otherwise only the named property is stored.
      /// The store is compared by reference before and after, so the model is updated only when the
      /// store object was replaced, which is taken as the sign of a real change.
      /// </summary>
      protected void PropertiesChanged(AnalysisProperties manuscriptProperties, object record, string propertyName)
      {
         var originalStore = manuscriptProperties.ManuscriptPropertyStore;

         if (propertyName == null)
            manuscriptProperties.StoreNestedRecord(record, Converter);
         else
            manuscriptProperties.StoreRecordProperty(record, propertyName, Converter);

         if (originalStore != manuscriptProperties.ManuscriptPropertyStore)
         {
            m_dataModel.UpdateManuscriptProperties(manuscriptProperties);
         }
      }

      /// <summary>
      /// With no path the change applies to the analysis itself. With a path, each step descends
      /// into a child store. For a path of p1 and p2, nodes for p1 and p2 are pushed; p2 is popped
      /// and changed, p1 stores p2's tree under p2, and the analysis stores p1's tree under p1.
      /// </summary>
      public void PropertiesChanged(AnalysisProperties manuscriptProperties, IReadOnlyCollection<string> propertyPath, IReadOnlyCollection<object> recordsInPath, object record, string propertyName)
      {
         // Nested items: Broken into three phases: going down the tree to get objects, changing the target object which return
         // a new immutable tree, and coming back up recreating the tree tree.
         if (propertyPath == null || propertyPath.Count == 0)
         {
            this.PropertiesChanged(manuscriptProperties, record, propertyName);
         }
         else
         {
            // Phase One: Record lookup parents
            ManuscriptPropertiesBase currentTreeNode = manuscriptProperties;
            // Holds the copied node for each path step, deepest on top, so they can be rebuilt
            // from the bottom up.
            var channelStack = new Stack<AnalysisChannelProperties>();

            // Zip pairs each path name with its container record and stops at the shorter of the
            // two.
            foreach (var (property, sourceContainer) in propertyPath.Zip(recordsInPath, ValueTuple.Create))
            {
               // Terminating case: the property path is actually a pointer to a directly modified object. Hack until we really
               // hand modification by reference instead.
               if (sourceContainer.GetType().GetProperties(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Select(x => (ManuscriptPropertyAttribute)Attribute.GetCustomAttribute(x, typeof(ManuscriptPropertyAttribute))).Any(x => x != null && x.PersistOnlyWhenOtherChanges))
               {
                  propertyName = null;
                  record = sourceContainer;
                  break;
               }

               // Create place holders for missing intermediate records
               currentTreeNode.ManuscriptPropertyStore.TryGetValue(property, out var cloneRecord);

               // A missing or non-tree value becomes an empty tree, so the path can still be built
               // down to the target.
               var channelClone = cloneRecord as ImmutableSearchTree<string, object> ?? ImmutableSearchTree<string, object>.Empty;
               var channelCloneProperties = new AnalysisChannelProperties(property, channelClone);

               // Push the record clone onto the stack
               channelStack.Push(channelCloneProperties);

               // Move to the next lookup
               currentTreeNode = channelCloneProperties;
            }

            // Phase 2: Change the subject record.. after repacking up directly change if not BYR
            var targetChannelClone = channelStack.Pop();

            // An empty name means the change is a whole record, either from the caller or from the
            // early stop above.
            if (string.IsNullOrEmpty(propertyName))
            {
               // Rebuilding and the model update happen only when StoreNestedRecord reports a
               // change.
               if (targetChannelClone.StoreNestedRecord(record, Converter))
               {
                  // Phase 3 - Rebuild the tree and replace
                  while (channelStack.Count > 0)
                  {
                     var continueBy = channelStack.Pop();
                     // A child store left empty is stored as null rather than as an empty tree.
                     continueBy.StoreProperty(targetChannelClone.Id, targetChannelClone.ManuscriptPropertyStore.IsEmpty ? null : targetChannelClone.ManuscriptPropertyStore);
                     targetChannelClone = continueBy;
                  }
                  // The outermost rebuilt node is written into the analysis itself, which the
                  // stack does not contain.
                  manuscriptProperties.StoreProperty(targetChannelClone.Id, targetChannelClone.ManuscriptPropertyStore.IsEmpty ? null : targetChannelClone.ManuscriptPropertyStore);

                  // Update the document engine
                  m_dataModel.UpdateManuscriptProperties(manuscriptProperties);
               }
            }
            else
            {
               // A null result from StoreRecordProperty is taken as no change, so nothing is
               // rebuilt or pushed to the model.
               if (targetChannelClone.StoreRecordProperty(record, propertyName, Converter) != null)
               {
                  // Phase 3 - Rebuild the tree and replace
                  while (channelStack.Count > 0)
                  {
                     var continueBy = channelStack.Pop();
                     continueBy.StoreProperty(targetChannelClone.Id, targetChannelClone.ManuscriptPropertyStore.IsEmpty ? null : targetChannelClone.ManuscriptPropertyStore);
                     targetChannelClone = continueBy;
                  }
                  manuscriptProperties.StoreProperty(targetChannelClone.Id, targetChannelClone.ManuscriptPropertyStore.IsEmpty ? null : targetChannelClone.ManuscriptPropertyStore);

                  // Update the document engine
                  m_dataModel.UpdateManuscriptProperties(manuscriptProperties);
               }
            }
         }
      }

      /// <summary>
      /// Reads from the live model, so Create's clones are never seen here.
      /// </summary>
      public AnalysisProperties GetAnalysisProperties(Guid analysisId)
      {
         return m_dataModel.GetAnalysisProperties(analysisId);
      }

      /// <summary>
      /// Adds an observable Channels list marked as the channels property. Macro-added expressions
      /// live there, and the listener can see items being added.
      /// </summary>
      private sealed class SeriesListMacroProperties : SeriesListProperties
      {
         [ManuscriptChannelsProperty]
         public ObservableCollection<SeriesListChannelMacroProperties> Channels { get; } = new ObservableCollection<SeriesListChannelMacroProperties>();
      }

      /// <summary>
      /// Marks AnalysisChannelId as the channel's id; GetOutputChannel and AddExpression match
      /// channels by this value.
      /// </summary>
      private sealed class SeriesListChannelMacroProperties : SeriesListChannelProperties
      {
         [ManuscriptChannelIdProperty]
         public string AnalysisChannelId { get; set; }
      }
   }
}
