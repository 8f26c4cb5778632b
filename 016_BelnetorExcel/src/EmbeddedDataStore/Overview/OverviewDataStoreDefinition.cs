/*
 * Holds the settings of an overview data store embedded in a workbook, and reads and writes them
 * as XML. The constructor copies orientation, order, period date type, missing-value output and
 * title-link defaults from the output settings. LoadFromXml then overwrites only what the XML
 * contains. OutputOrder and PeriodDateType can be changed from outside only through the explicit
 * interface setters. As a calculation task provider, it pairs a generic formatter with an overview
 * calculation task, both set up with this definition.
 */
#nullable enable

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using System.Xml.Linq;

using Belnetor.Excel.Core.EmbeddedDataStore;
using Belnetor.Excel.Core.Facades;
using Belnetor.Excel.Core.Modules.OutputSettings;
using ZallaRen;
using ZallaRen.Common.Entities;
using ZallaRen.Communication;
using ZallaRen.WpfClient.OLE.ExcelEmbeddedDataStore;

namespace Belnetor.Excel.EmbeddedDataStore.Overview {
	public sealed class OverviewDataStoreDefinition : IOverviewDataStoreDefinition, IOutputDefinition, IEmbeddedData, IXmlLoadSave, ICalculationTaskProvider {
		public OverviewDataStoreDefinition( IOutputSettings outputSettings ) {
			// Null settings throw at once. Entities starts empty and is never replaced, only
			// cleared and refilled.
			if( outputSettings == null ) {
				throw new ArgumentNullException( nameof (outputSettings) );
			}
			DataStoreType = "Overview";
			StartDate = PointInTime.Empty;
			EndDate = PointInTime.Empty;
			OutputOrientation = outputSettings.OutputOrientation;
			OutputOrder = outputSettings.OutputOrder;
			PeriodDateType = outputSettings.PeriodDateType;
			TitleMode = TitleMode.Automatic;
			CanSelectTarget = true;
			ExcelMissingValueOutput = outputSettings.MissingValueOutput;
			TitlesAsLink = outputSettings.TitleAsLink;
			Entities = new List<string>();
		}

		public bool TitlesAsLink { get; set; }

		public ExcelOutputOrientation OutputOrientation { get; set; }

		public PointInTime StartDate { get; set; }

		public PointInTime EndDate { get; set; }

		public TitleMode TitleMode { get; set; }

		public ExcelMissingValueOutput ExcelMissingValueOutput { get; set; }

		/// <summary>
		/// Fixed for this store type, whatever the XML holds, and neither value is saved.
		/// </summary>
		public bool OnlyAdjustColumnWidthForValues => false;

		public bool UsesCommonCalendar => true;

		public ExcelOutputOrder OutputOrder { get; private set; }

		public ExcelPeriodDateType PeriodDateType { get; private set; }

		/// <summary>
		/// Explicit interface implementations, so these setters are reachable only through
		/// IOverviewDataStoreDefinition.
		/// </summary>
		void IOverviewDataStoreDefinition.SetOutputOrder( ExcelOutputOrder outputOrder ) {
			OutputOrder = outputOrder;
		}

		void IOverviewDataStoreDefinition.SetPeriodDateType( ExcelPeriodDateType periodDateType ) {
			PeriodDateType = periodDateType;
		}

		public string? DataStoreName { get; set; }

		public string? DataStoreSheetName { get; set; }

		public string? DataStoreType { get; set; }

		public string? TemplateSource { get; set; }

		public bool MultipleEntityParameter { get; set; }

		public bool CanSelectTarget { get; set; }

		public bool IsCreate { get; set; }

		public bool NewTarget { get; set; }

		public string XmlRootName => "OverviewDataStore";

		public int? FixedColumnIndex { get; set; }

		public int? FixedRowIndex { get; set; }

		public bool? UseAutomaticPositioning { get; set; }

		public bool UseCellReferenceForEndDate { get; set; }
		public string? EndDateCell { get; set; }

		public bool UseCellReferenceForStartDate { get; set; }

		public string? StartDateCell { get; set; }

		public IList<string> Entities { get; }

		/// <summary>
		/// The formatter is initialized with this definition and the OLE object before the task is
		/// created, and the task receives the same definition.
		/// </summary>
		CalculationTask ICalculationTaskProvider.CreateTask( IOleObjectFacade value, IResolver resolver ) {
			var formatter = resolver.Resolve<GenericExcelOutputFormatter>();
			formatter.Initialize( this, value );

			var task = resolver.Resolve<OverviewCalculationTask>();
			task.Initialize( this, formatter );
			return task;
		}

		/// <summary>
		/// Entities is cleared before the null check, so a null document leaves it empty when the
		/// XmlException is thrown.
		/// </summary>
		void IXmlLoadSave.LoadFromXml( XElement document ) {
			Entities.Clear();

			if( document == null ) {
				throw new XmlException( "Serialized DataStoreDefinition does not contain root element." );
			}

			// Missing text elements give null, and missing boolean elements fall back to false.
			DataStoreName = (string?)document.Element( "DataStoreName" );
			DataStoreType = (string?)document.Element( "DataStoreType" );
			TemplateSource = (string?)document.Element( "TemplateSource" );
			MultipleEntityParameter = (bool?)document.Element( "MultipleEntityParameter" ) ?? false;
			TitlesAsLink = (bool?)document.Element( nameof (TitlesAsLink) ) ?? false;
			StartDateCell = (string?)document.Element( "StartDateCell" );
			// Whether a date comes from a cell follows from the cell text alone. For example,
			// StartDateCell "B2" sets the flag, while an absent or empty element clears it.
			UseCellReferenceForStartDate = !string.IsNullOrEmpty(StartDateCell);
			EndDateCell = (string?)document.Element( "EndDateCell" );
			UseCellReferenceForEndDate = !string.IsNullOrEmpty(EndDateCell);

			var element = document.Element( "Output" );
			if( element != null ) {
				OutputOrientation = EnumPoly.Parse<ExcelOutputOrientation>( element.Value );
			}

			// Position is read after AutoPositioning and forces it to false, so a stored position
			// wins over an AutoPositioning value of true.
			element = document.Element( "AutoPositioning" );
			if( element != null ) {
				UseAutomaticPositioning = (bool?)element;
			}

			element = document.Element( "Position" );
			if( element != null ) {
				FixedColumnIndex = (int?)element.Attribute( "Column" );
				FixedRowIndex = (int?)element.Attribute( "Row" );
				UseAutomaticPositioning = false;
			}

			element = document.Element( "DataStoreSheetName" );
			if( element != null ) {
				DataStoreSheetName = element.Value;
			}

			// Dates are parsed with the invariant culture to match ToInvariantString in SaveToXml.
			StartDate = new PointInTime( (string?)document.Element( "StartDate" ), CultureInfo.InvariantCulture );
			EndDate = new PointInTime( (string?)document.Element( "EndDate" ), CultureInfo.InvariantCulture );

			// Absent enum elements keep the current value. After construction that is the default
			// from the output settings, or Automatic for TitleMode.
			element = document.Element( "TitleMode" );
			if( element != null ) {
				TitleMode = EnumPoly.Parse<TitleMode>( element.Value );
			}

			element = document.Element( "ExcelMissingValueOutput" );
			if( element != null ) {
				ExcelMissingValueOutput = EnumPoly.Parse<ExcelMissingValueOutput>( element.Value );
			}

			element = document.Element( "Entities" );
			if( element != null ) {
				// Every child element is read regardless of its name, and each supplies its
				// PrimaryName attribute.
				foreach( var elementEntity in element.Elements() ) {
					Entities.Add( (string?)elementEntity.Attribute( "PrimaryName" )! );
				}
			}

			element = document.Element( "OutputOrder" );
			if( element != null ) {
				// OutputOrder and PeriodDateType are stored as integers, unlike the other enums,
				// which are stored by name.
				OutputOrder = (ExcelOutputOrder)(int)element;
			}

			element = document.Element( "PeriodDateType" );
			if( element != null ) {
				PeriodDateType = (ExcelPeriodDateType)(int)element;
			}
		}

		void IXmlLoadSave.SaveToXml( XElement document ) {
			// These elements are always written, even when their value is null.
			document.Add( new XElement( "DataStoreName", DataStoreName ) );
			document.Add( new XElement( "DataStoreSheetName", DataStoreSheetName ) );
			document.Add( new XElement( "DataStoreType", DataStoreType ) );
			document.Add( new XElement( "Output", Enum.GetName( typeof (ExcelOutputOrientation), OutputOrientation ) ) );
			document.Add( new XElement( "StartDate", StartDate.ToInvariantString() ) );
			document.Add( new XElement( "EndDate", EndDate.ToInvariantString() ) );
			document.Add( new XElement( "TitleMode", Enum.GetName( typeof (TitleMode), TitleMode ) ) );
			document.Add( new XElement( "TemplateSource", TemplateSource ) );
			document.Add( new XElement( "MultipleEntityParameter", MultipleEntityParameter ) );
			document.Add( new XElement( "ExcelMissingValueOutput", Enum.GetName( typeof (ExcelMissingValueOutput), ExcelMissingValueOutput ) ) );
			document.Add( new XElement( "PeriodDateType", (int)PeriodDateType ) );
			document.Add( new XElement( "OutputOrder", (int)OutputOrder ) );

			// Optional elements are written only when set, and the loader treats their absence as
			// the defaults, so a save followed by a load keeps the values.
			if( UseCellReferenceForStartDate && !string.IsNullOrEmpty(StartDateCell) ) {
				document.Add( new XElement( "StartDateCell", StartDateCell ) );
			}

			if( UseCellReferenceForEndDate && !string.IsNullOrEmpty(EndDateCell) ) {
				document.Add( new XElement( "EndDateCell", EndDateCell ) );
			}

			if( TitlesAsLink ) {
				document.Add( new XElement( nameof (TitlesAsLink), TitlesAsLink ) );
			}

			if( UseAutomaticPositioning != null ) {
				document.Add( new XElement( "AutoPositioning", UseAutomaticPositioning.Value ) );
			}

			// Position is written only when automatic positioning is explicitly off and both
			// indices are known.
			if( UseAutomaticPositioning==false ) {
				if( FixedColumnIndex != null && FixedRowIndex != null ) {
					var elementPosition = new XElement( "Position" );
					elementPosition.Add( new XAttribute( "Column", FixedColumnIndex.Value ) );
					elementPosition.Add( new XAttribute( "Row", FixedRowIndex.Value ) );
					document.Add( elementPosition );
				}
			}

			// The Entities element is always written, empty when there are no entities, so loading
			// yields an empty list.
			var elementEntities = new XElement("Entities");
			foreach( var entity in Entities ) {
				elementEntities.Add( new XElement( "Entity", new XAttribute( "PrimaryName", entity ) ) );
			}
			document.Add( elementEntities );
		}
	}
}
