using System;
using System.Windows.Input;
using System.Xml.Linq;
using ZallaRen.Common;
using ZallaRen.Communication;
using ZallaRen.Utilities;
using Prism.Commands;

namespace Belnetor.MainApp.Modules.AnalyticsActivity
{
   /// <summary>
   /// Class to hold series level terms data from API response
   /// </summary>
   public class DataTerms : IXmlLoadSave
   {
      private readonly IOpenLinkInBrowser m_openLinkInBrowser;

      /// <summary>
      /// Constructor
      /// </summary>
      public DataTerms(IOpenLinkInBrowser openLinkInBrowser)
      {
         // The command is created before the browser opener is stored; this is fine because the
         // handler reads the field only when the command runs.
         OpenLink = new DelegateCommand(HandleOpenLink);
         m_openLinkInBrowser = openLinkInBrowser;
      }

      /// <summary>
      /// Analytic Entity Requested
      /// </summary>
      public string Title{ get; set; }

      /// <summary>
      /// BEA flag
      /// </summary>
      public bool? Feedable { get; private set; }

      /// <summary>
      /// DSA Flag
      /// </summary>
      public bool Derivable { get; private set; }

      /// <summary>
      /// MDA flag
      /// </summary>
      public bool Accessible { get; private set; }

      /// <summary>
      /// Requested Primary Name
      /// </summary>
      public string RequestedName { get; private set; }

      /// <summary>
      /// Actual Primary Name
      /// </summary>
      public string ActualPrimaryName { get; private set; }

      /// <summary>
      /// Terms and Conditions associated with feed
      /// </summary>
      public string TermsConditions { get; private set; }

      /// <summary>
      /// Show or hide warning message for this dataset
      /// </summary>
      public bool ShowWarning
      {
         // A warning shows when either terms text or a terms link is present; for example, a URL
         // with empty text still sets this to true.
         get { return (!string.IsNullOrEmpty(TermsConditions) || (TermsUrl != null)); }
      }

      /// <summary>
      /// Service terms and conditions URL
      /// </summary>
      public Uri? TermsUrl { get; set; }

      /// <summary>
      /// Command to open a link in the default browser
      /// </summary>
      public ICommand OpenLink { get; }

      /// <summary>
      /// Bring up the url in the default browser
      /// </summary>
      private void HandleOpenLink()
      {
         // TermsUrl may be null here, because LoadFromXml never sets it and the command has no
         // CanExecute check.
         m_openLinkInBrowser.BrowseTo(TermsUrl);
      }

      /// <summary>
      /// Load the contents of this object from an XML element
      /// </summary>
      /// <param name="document"></param>
      public void LoadFromXml(XElement document)
      {
          // Feedable stays nullable, so an absent attribute is kept distinct from false; the other
          // two flags fall back to false.
          Feedable = (bool?)document.Attribute("feedable");
          Derivable = (bool?)document.Attribute("derivable") ?? false;
          Accessible = (bool?)document.Attribute("accessible") ?? false;

          // A missing attribute yields null for these strings, despite the non-null assertion.
          RequestedName = (string)document.Attribute("requested_name")!;
          ActualPrimaryName = (string)document.Attribute("actual_primname")!;
          TermsConditions = (string)document.Attribute("terms_conditions")!;
      }

      /// <summary>
      /// Save the contents to an XML element
      /// </summary>
      /// <param name="document"></param>
      public void SaveToXml(XElement document)
      {
         // This type is only ever read from XML, never written back.
         throw new NotSupportedException();
      }
   }
}
