using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ZallaRen;
using ZallaRen.Common.Extensions;
using ZallaRen.Communication;

namespace Belnetor.MainApp.Modules.AnalyticsActivity
{
   /// <summary>
   /// Represents a collection of dataterms with logic to determine the level of data feed or feeds 
   /// </summary>
   public class DataTermsCollection : List<DataTerms>, IXmlLoadSave
   {
      private readonly IResolver m_resolver;
      
      /// <summary>
      /// Gets/sets the title used for the data terms
      /// </summary>
      public string CommonTitle
      {
         get; set;
      } = "Details";

      /// <summary>
      /// This is the combined list of terms.Provide a simple implementation to avoid having 
      /// it be null.
      /// </summary>
      public IList<string> TermsSummary
      {
         get;
      } = new List<string>();

      /// <summary>
      /// Standrad constructor
      /// </summary>
      public DataTermsCollection(IResolver resolver)
      {
         m_resolver = resolver;
      }

      /// <summary>
      /// Overall BEA flag to apply to the sereis
      /// </summary>
      public bool Feedable { get; private set; }

      /// <summary>
      /// OVerall DSA Flag to apply to the series
      /// </summary>
      public bool Derivable { get; private set; }

      /// <summary>
      /// At least one series in the document, warn them it might not meet TOU.
      /// </summary>
      public bool HasTermsSummary
      {
         get { return (TermsSummary.Any()); }
      }

      /// <summary>
      /// Load the contents of this object from an XML element
      /// </summary>
      /// <param name="document"></param>
      public void LoadFromXml(XElement document)
      {
         // The summary and its terms list are required: ElementOrThrow fails on a missing element,
         // while a list with no entries simply leaves TermsSummary empty.
         var summaryElement = document.ElementOrThrow("summary");
         // A missing attribute gives false, so an overall flag is true only when the response
         // states it.
         Feedable = (bool?)summaryElement.Attribute("feedable") ?? false;
         Derivable = (bool?)summaryElement.Attribute("derivable") ?? false;
         var privateTermsListElement = summaryElement.ElementOrThrow("terms_conditions_list");
         foreach (var termsElement in privateTermsListElement.Elements("terms_conditions"))
         {
            // Entries are appended, not replaced, so loading twice into the same instance
            // duplicates the summary and the entities.
            TermsSummary.Add(termsElement.Value);
         }

         // An entities element is required, but it may hold no entity children.
         var entities = document.ElementOrThrow("entities").Elements("entity");
         foreach (var entity in entities)
         {
            // Each entity resolves a fresh DataTerms so each one gets its own injected
            // dependencies.
            var term = m_resolver.Resolve<DataTerms>();
            term.LoadFromXml(entity);
            Add(term);
         }
      }

      /// <summary>
      /// Save the contents to an XML element
      /// </summary>
      /// <param name="document"></param>
      public void SaveToXml(XElement document)
      {
         throw new NotSupportedException();
      }
   }
}
