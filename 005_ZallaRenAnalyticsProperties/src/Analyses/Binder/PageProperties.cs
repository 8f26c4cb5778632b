/*
 * Holds a binder page's settings as change-notifying properties and moves them three ways: onto
 * another PageProperties (ApplyTo), from a property store into this object
 * (LoadRecordFromStoreGenerated), and from document variables into a store
 * (ApplyVariablesGenerated). Scalar setters go through UpdateProperty, and several of them throw
 * on out-of-range values, so copying and loading pass the same checks as a direct assignment. Most
 * settings come in pairs: a pinning UseCustomX flag and the value it goes with, each copied and
 * loaded on its own. Header, Footer and ChartText are fixed nested objects that are filled in
 * place, while BentoLayout is replaced as a whole object. The static constructor registers the
 * variable handler with ManuscriptUtilities before the type is first used.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;
using ZallaRen.Common.Extensions;

namespace ZallaRen.AnalyticsProperties.Analyses.Binder
{
	/// <summary>
	/// ItemType is fixed to Page in the constructor, so an instance of this class or any subclass
	/// starts out reporting Page.
	/// </summary>
	public class PageProperties
		: BinderItemGroupPropertiesBase
	{

		/// <summary>
		/// Creates new, separate nested objects for header, footer and chart text, so two
		/// default-constructed pages never share them.
		/// </summary>
		public PageProperties( )
			: this( new TextProperties( ),
					new TextProperties( ),
					new ChartTextProperties( ) )
		{
		}

		/// <summary>
		/// Lets a derived type supply its own nested instances. The three references are stored as
		/// given, and since those properties have no setters they stay fixed for the object's
		/// lifetime. ApplyTo throws when either side's group is null, and loading skips a null
		/// group, so callers should pass non-null objects.
		/// </summary>
		protected PageProperties( TextProperties header,
								  TextProperties footer,
								  ChartTextProperties chartText )
		{
			// Set here, so an instance built through either constructor starts as a page.
			this.ItemType = BinderItemType.Page;

			this.Header = header;
			this.Footer = footer;
			this.ChartText = chartText;
		}

		/// <summary>
		/// Passes this object to the visitor with the static type PageProperties, so overload
		/// resolution selects the most specific Visit overload that accepts a page.
		/// </summary>
		public override void Accept( ItemPropertiesVisitor visitor )
		{
			visitor.Visit( this );
		}

		/// <summary>
		/// The attribute's Square default is also the last-resort value in
		/// LoadRecordFromStoreGenerated. The backing field has no initializer, so a newly
		/// constructed page holds the enum's zero value until a load or an assignment runs.
		/// </summary>
		[ManuscriptPropertyAttribute( "Page layout mode", Default = LayoutMode.Square )]
		public LayoutMode LayoutMode
		{
			get
			{
				return ( this.m_layoutMode );
			}

			set
			{
				// The literal "LayoutMode" is also the store key in LoadRecordFromStoreGenerated
				// and the filter name in ApplyTo, so renaming the property means changing all
				// three places.
				this.UpdateProperty( ref this.m_layoutMode,
									 value,
									 "LayoutMode" );
			}
		}
		private LayoutMode m_layoutMode;

		/// <summary>
		/// Getter-only: the instance comes from the constructor, and ApplyTo and loading write into
		/// it rather than replacing it.
		/// </summary>
		[ManuscriptNestedProperty]
		public ChartTextProperties ChartText
		{
			get;
		}

		/// <summary>
		/// Pinning flag paired with ZoomFactor. ApplyTo and loading treat the flag and the value as
		/// separate entries, so a filter can let one through and block the other.
		/// </summary>
		[ManuscriptPropertyAttribute( "Use custom zoom factor", Default = false, IsPinning = true )]
		public bool UseCustomZoomFactor
		{
			get
			{
				return ( this.m_useCustomZoomFactor );
			}

			set
			{
				this.UpdateProperty( ref this.m_useCustomZoomFactor,
									 value,
									 "UseCustomZoomFactor" );
			}
		}
		private bool m_useCustomZoomFactor;

		[ManuscriptPropertyAttribute( "Zoom factor", Default = 1.0 )]
		public double ZoomFactor
		{
			get
			{
				return ( this.m_zoomFactor );
			}

			set
			{
				// Written as a negated comparison so NaN is rejected along with zero and
				// negatives. For 0.0 or NaN, value > 0.0 is false and the setter throws, while
				// 0.25 passes. The throw comes before UpdateProperty, so the stored value stays as
				// it was and no change notification is raised.
				if( !( value > 0.0 ) )
				{
					throw new ArgumentOutOfRangeException( nameof( value ),
														   value,
														   "Must be greater than zero." );
				}

				this.UpdateProperty( ref this.m_zoomFactor,
									 value,
									 "ZoomFactor" );
			}
		}
		/// <summary>
		/// Starts at 1.0, the same as the attribute Default and the load fallback, so the strictly
		/// positive rule holds from construction on.
		/// </summary>
		private double m_zoomFactor = 1.0;

		[ManuscriptPropertyAttribute( "Use custom spacing", Default = false, IsPinning = true )]
		public bool UseCustomMargin
		{
			get
			{
				return ( this.m_useCustomMargin );
			}

			set
			{
				this.UpdateProperty( ref this.m_useCustomMargin,
									 value,
									 "UseCustomMargin" );
			}
		}
		private bool m_useCustomMargin;

		/// <summary>
		/// The default is kept as the text "5,5". Loading converts that same text through the
		/// converter when there is no stored or registered default, and the field initializer below
		/// mirrors it as Size(5, 5).
		/// </summary>
		[ManuscriptPropertyAttribute( "Spacing in Size", Default = "5,5" )]
		public Size MarginSize
		{
			get
			{
				return ( this.m_marginSize );
			}

			set
			{
				// A negative width or height throws before UpdateProperty runs. Zero is accepted,
				// so Size(0, 0) is a valid spacing.
				if( ( value.Width < 0 ) ||
					( value.Height < 0 ) )
				{
					throw new ArgumentOutOfRangeException( nameof( value ),
														   value,
														   "Must be greater than or equal to zero." );
				}

				this.UpdateProperty( ref this.m_marginSize,
									 value,
									 "MarginSize" );
			}
		}
		private Size m_marginSize = new Size( 5, 5 );

		/// <summary>
		/// Pairs with MarginSize. It defaults to true in three places that must agree: the
		/// attribute, the field initializer and the load fallback.
		/// </summary>
		[ManuscriptPropertyAttribute( "Use uniform margin", Default = true )]
		public bool UniformMarginSize
		{
			get
			{
				return ( this.m_uniformMarginSize );
			}

			set
			{
				this.UpdateProperty( ref this.m_uniformMarginSize,
									 value,
									 "UniformMarginSize" );
			}
		}
		private bool m_uniformMarginSize = true;

		[ManuscriptPropertyAttribute( "Use custom spacing", Default = false, IsPinning = true )]
		public bool UseCustomPadding
		{
			get
			{
				return ( this.m_useCustomPadding );
			}

			set
			{
				this.UpdateProperty( ref this.m_useCustomPadding,
									 value,
									 "UseCustomPadding" );
			}
		}
		private bool m_useCustomPadding;

		[ManuscriptPropertyAttribute( "Spacing", Default = 5.0 )]
		public double Padding
		{
			get
			{
				return ( this.m_padding );
			}

			set
			{
				// Negated >= so that NaN fails along with negatives: -1 and NaN throw, while 0 and
				// 5 pass.
				if( !( value >= 0 ) )
				{
					throw new ArgumentOutOfRangeException( nameof( value ),
														   value,
														   "Must be greater than or equal to zero." );
				}

				this.UpdateProperty( ref this.m_padding,
									 value,
									 "Padding" );
			}
		}
		/// <summary>
		/// Matches the attribute Default and the load fallback of 5.0.
		/// </summary>
		private double m_padding = 5.0;

		[ManuscriptPropertyAttribute( "Use custom margin", Default = false, IsPinning = true )]
		public bool UseCustomPageMargin
		{
			get
			{
				return ( this.m_useCustomPageMargin );
			}

			set
			{
				this.UpdateProperty( ref this.m_useCustomPageMargin,
									 value,
									 "UseCustomPageMargin" );
			}
		}
		private bool m_useCustomPageMargin;

		/// <summary>
		/// The field has no initializer, so it starts as a Thickness with all four sides zero.
		/// Loading falls back to converting the text "0.0" when nothing is stored.
		/// </summary>
		[ManuscriptPropertyAttribute( "Margin", Default = "0.0" )]
		public Thickness PageMargin
		{
			get
			{
				return ( this.m_pageMargin );
			}

			set
			{
				// First pass: throws when any side is a negative number, for example Thickness(1,
				// 2, 3, -1).
				if( ( value.Bottom < 0 ) ||
					( value.Left < 0 ) ||
					( value.Top < 0 ) ||
					( value.Right < 0 ) )
				{
					throw new ArgumentOutOfRangeException( nameof( value ),
														   value,
														   "Must be greater than or equal to zero." );
				}

				// Second pass: catches what the first one lets through. A NaN side compares false
				// with < 0, so it passes the throw check, but !(NaN >= 0) is true here. For
				// example, Thickness(NaN, 2, 3, 4) does not throw and instead stores
				// Thickness(0.0), which resets all four sides to zero, not only the NaN one.
				if( !( value.Bottom >= 0 ) ||
					!( value.Left >= 0 ) ||
					!( value.Top >= 0 ) ||
					!( value.Right >= 0 ) )
				{
					this.UpdateProperty( ref this.m_pageMargin,
										 new Thickness( 0.0 ),
										 "PageMargin" );
				}
				else
				{
					// Reached only when every side compares >= 0; Thickness(1, 2, 3, 4) is stored
					// as given.
					this.UpdateProperty( ref this.m_pageMargin,
										 value,
										 "PageMargin" );
				}
			}
		}
		private Thickness m_pageMargin;

		[ManuscriptPropertyAttribute( "Uniform margin", Default = true )]
		public bool UniformPageMargin
		{
			get
			{
				return ( this.m_uniformPageMargin );
			}

			set
			{
				this.UpdateProperty( ref this.m_uniformPageMargin,
									 value,
									 "UniformPageMargin" );
			}
		}
		private bool m_uniformPageMargin = true;

		[ManuscriptPropertyAttribute( "Use custom background color", Default = false, IsPinning = true )]
		public bool UseCustomBackgroundColor
		{
			get
			{
				return ( this.m_useCustomBackgroundColor );
			}

			set
			{
				this.UpdateProperty( ref this.m_useCustomBackgroundColor,
									 value,
									 "UseCustomBackgroundColor" );
			}
		}
		private bool m_useCustomBackgroundColor;

		/// <summary>
		/// No range check applies to colors. The text default "Transparent" is converted during
		/// loading, and the field starts at Colors.Transparent to match it.
		/// </summary>
		[ManuscriptPropertyAttribute( "Background color", Default = "Transparent" )]
		public Color BackgroundColor
		{
			get
			{
				return ( this.m_backgroundColor );
			}

			set
			{
				this.UpdateProperty( ref this.m_backgroundColor,
									 value,
									 "BackgroundColor" );
			}
		}
		private Color m_backgroundColor = Colors.Transparent;

		[ManuscriptPropertyAttribute( "Use custom scale to fit", Default = false, IsPinning = true )]
		public bool UseCustomScaleToFit
		{
			get
			{
				return ( this.m_useCustomScaleToFit );
			}

			set
			{
				this.UpdateProperty( ref this.m_useCustomScaleToFit,
									 value,
									 "UseCustomScaleToFit" );
			}
		}
		private bool m_useCustomScaleToFit;

		/// <summary>
		/// Pairs with UseCustomScaleToFit; both default to false.
		/// </summary>
		[ManuscriptPropertyAttribute( "Scale to fit", Default = false )]
		public bool ScaleToFit
		{
			get
			{
				return ( this.m_scaleToFit );
			}

			set
			{
				this.UpdateProperty( ref this.m_scaleToFit,
									 value,
									 "ScaleToFit" );
			}
		}
		private bool m_scaleToFit;

		[ManuscriptPropertyAttribute( "Use custom fixed layout", Default = false, IsPinning = true )]
		public bool UseCustomFixedLayout
		{
			get
			{
				return ( this.m_useCustomFixedLayout );
			}

			set
			{
				this.UpdateProperty( ref this.m_useCustomFixedLayout,
									 value,
									 "UseCustomFixedLayout" );
			}
		}
		private bool m_useCustomFixedLayout;

		/// <summary>
		/// Getter-only like ChartText; filled in place by ApplyTo and by loading.
		/// </summary>
		[ManuscriptNestedProperty]
		public TextProperties Header
		{
			get;
		}

		[ManuscriptNestedProperty]
		public TextProperties Footer
		{
			get;
		}

		/// <summary>
		/// Pinning flag paired with InnerGridColor, which follows the same transparent-default
		/// pattern as BackgroundColor.
		/// </summary>
		[ManuscriptPropertyAttribute( "Use custom background color", Default = false, IsPinning = true )]
		public bool UseCustomInnerGridColor
		{
			get
			{
				return ( this.m_useCustomInnerGridColor );
			}

			set
			{
				this.UpdateProperty( ref this.m_useCustomInnerGridColor,
									 value,
									 "UseCustomInnerGridColor" );
			}
		}
		private bool m_useCustomInnerGridColor;

		[ManuscriptPropertyAttribute( "InnerGrid color", Default = "Transparent" )]
		public Color InnerGridColor
		{
			get
			{
				return ( this.m_innerGridColor );
			}

			set
			{
				this.UpdateProperty( ref this.m_innerGridColor,
									 value,
									 "InnerGridColor" );
			}
		}
		private Color m_innerGridColor = Colors.Transparent;


		/// <summary>
		/// Pinning flag paired with OuterGridColor.
		/// </summary>
		[ManuscriptPropertyAttribute( "Use custom background color", Default = false, IsPinning = true )]
		public bool UseCustomOuterGridColor
		{
			get
			{
				return ( this.m_useCustomOuterGridColor );
			}

			set
			{
				this.UpdateProperty( ref this.m_useCustomOuterGridColor,
									 value,
									 "UseCustomOuterGridColor" );
			}
		}
		private bool m_useCustomOuterGridColor;

		[ManuscriptPropertyAttribute( "OuterGrid color", Default = "Transparent" )]
		public Color OuterGridColor
		{
			get
			{
				return ( this.m_outerGridColor );
			}

			set
			{
				this.UpdateProperty( ref this.m_outerGridColor,
									 value,
									 "OuterGridColor" );
			}
		}
		private Color m_outerGridColor = Colors.Transparent;

		/// <summary>
		/// Pinning flag paired with InnerGridWidth.
		/// </summary>
		[ManuscriptPropertyAttribute( "Use custom background color", Default = false, IsPinning = true )]
		public bool UseCustomInnerGridWidth
		{
			get
			{
				return ( this.m_useCustomInnerGridWidth );
			}

			set
			{
				this.UpdateProperty( ref this.m_useCustomInnerGridWidth,
									 value,
									 "UseCustomInnerGridWidth" );
			}
		}
		private bool m_useCustomInnerGridWidth;

		/// <summary>
		/// The attribute Default is the integer 0, while loading falls back to 0.0 and the field
		/// starts at 0, so a fresh page and a loaded page both have zero width.
		/// </summary>
		[ManuscriptPropertyAttribute( "InnerGrid color", Default = 0 )]
		public double InnerGridWidth
		{
			get
			{
				return ( this.m_innerGridWidth );
			}

			set
			{
				// NaN and negative widths throw. Zero is allowed and is the starting value.
				if( !( value >= 0 ) )
				{
					throw new ArgumentOutOfRangeException( nameof( value ),
														   value,
														   "Must be greater than or equal to zero." );
				}

				this.UpdateProperty( ref this.m_innerGridWidth,
									 value,
									 "InnerGridWidth" );
			}
		}
		private double m_innerGridWidth;

		[ManuscriptPropertyAttribute( "Use custom background color", Default = false, IsPinning = true )]
		public bool UseCustomOuterGridWidth
		{
			get
			{
				return ( this.m_useCustomOuterGridWidth );
			}

			set
			{
				this.UpdateProperty( ref this.m_useCustomOuterGridWidth,
									 value,
									 "UseCustomOuterGridWidth" );
			}
		}
		private bool m_useCustomOuterGridWidth;

		[ManuscriptPropertyAttribute( "OuterGrid color", Default = 0 )]
		public double OuterGridWidth
		{
			get
			{
				return ( this.m_outerGridWidth );
			}

			set
			{
				// Same rule as InnerGridWidth: NaN or a negative number throws, and zero or more
				// is stored.
				if( !( value >= 0 ) )
				{
					throw new ArgumentOutOfRangeException( nameof( value ),
														   value,
														   "Must be greater than or equal to zero." );
				}

				this.UpdateProperty( ref this.m_outerGridWidth,
									 value,
									 "OuterGridWidth" );
			}
		}
		private double m_outerGridWidth;

		/// <summary>
		/// TreatAsValueType makes this nested group behave like a value. It has a setter, and
		/// ApplyTo and loading build a new instance and assign it instead of filling in the
		/// existing one.
		/// </summary>
		[ManuscriptNestedProperty( TreatAsValueType = true )]
		public BentoLayoutProperties BentoLayout
		{
			get
			{
				return ( this.m_bentoLayout );
			}

			set
			{
				// Events fire only when EqualityComparer<BentoLayoutProperties>.Default reports a
				// difference. That comparer uses the type's own equality if it defines one and
				// reference equality otherwise. Assigning an equal instance does nothing and keeps
				// the old reference.
				if( !EqualityComparer<BentoLayoutProperties>.Default.Equals( this.m_bentoLayout,
																			 value ) )
				{
					// PropertyChanging is raised before the field changes and PropertyChanged
					// after it, so listeners see the old reference and then the new one.
					this.OnPropertyChanging( new PropertyChangingEventArgs( nameof( this.BentoLayout ) ) );
					this.m_bentoLayout = value;
					this.OnPropertyChanged( new PropertyChangedEventArgs( nameof( this.BentoLayout ) ) );
				}
			}
		}
		/// <summary>
		/// Starts with its own instance so BentoLayout is non-null on a new page. ApplyTo relies on
		/// that because it throws when the source's group is null.
		/// </summary>
		private BentoLayoutProperties m_bentoLayout = new BentoLayoutProperties( );

		/// <summary>
		/// Runs once, before the type is first used, and registers ApplyVariablesGenerated with
		/// ManuscriptUtilities under the PageProperties type argument.
		/// </summary>
		static PageProperties( )
		{
			ManuscriptUtilities.RegisterApplyVariables<PageProperties>( ApplyVariablesGenerated );
		}

		/// <summary>
		/// Copies this page's settings onto target through the target's setters, so the target's
		/// validation and change notifications run for each copied value. filter is called with
		/// this source and a property name, and a false result skips that property; a null filter
		/// copies everything. Nested groups are handled with the same filter and recordFactory.
		/// </summary>
		public override void ApplyTo( OrderedChannelPropertiesBase target,
									  IRecordFactory recordFactory,
									  Func<object, string, bool> filter = null )
		{
			// A null target throws before anything is copied.
			if( target == null )
				throw new ArgumentNullException( nameof( target ) );

			// Base-class properties are copied first, whatever the target's concrete type is.
			base.ApplyTo( target,
						  recordFactory,
						  filter );

			// A target that is not a PageProperties keeps only what the base copy gave it; the
			// page-specific steps below are skipped without an error.
			if( !( target is PageProperties typedTarget ) )
				return;

			// Each block tests the filter with its own name and this source, not the target. For
			// example, a filter that returns false for "ZoomFactor" leaves the target's zoom
			// unchanged while UseCustomZoomFactor is still copied.
			if( filter == null ||
				filter( this,
						"LayoutMode" ) )
			{

				typedTarget.LayoutMode = this.LayoutMode;
			}

			if( filter == null ||
				filter( this,
						nameof( this.UseCustomZoomFactor ) ) )
			{
				typedTarget.UseCustomZoomFactor = this.UseCustomZoomFactor;
			}

			if( filter == null ||
				filter( this,
						nameof( this.ZoomFactor ) ) )
			{
				// Assigned through the target's setter, which checks > 0 again. The source value
				// was stored by that same setter, so it already meets the rule.
				typedTarget.ZoomFactor = this.ZoomFactor;
			}

			if( filter == null ||
				filter( this,
						nameof( this.UseCustomMargin ) ) )
			{
				typedTarget.UseCustomMargin = this.UseCustomMargin;
			}

			if( filter == null ||
				filter( this,
						nameof( this.MarginSize ) ) )
			{
				typedTarget.MarginSize = this.MarginSize;
			}

			if( filter == null ||
				filter( this,
						nameof( this.UniformMarginSize ) ) )
			{
				typedTarget.UniformMarginSize = this.UniformMarginSize;
			}

			if( filter == null ||
				filter( this,
						nameof( this.UseCustomPadding ) ) )
			{
				typedTarget.UseCustomPadding = this.UseCustomPadding;
			}

			if( filter == null ||
				filter( this,
						nameof( this.Padding ) ) )
			{
				typedTarget.Padding = this.Padding;
			}

			if( filter == null ||
				filter( this,
						nameof( this.UseCustomPageMargin ) ) )
			{
				typedTarget.UseCustomPageMargin = this.UseCustomPageMargin;
			}

			if( filter == null ||
				filter( this,
						nameof( this.PageMargin ) ) )
			{
				// The target's setter repeats the negative and NaN checks. A source margin was
				// stored by that same setter, so it already satisfies them and is copied
				// unchanged.
				typedTarget.PageMargin = this.PageMargin;
			}

			if( filter == null ||
				filter( this,
						nameof( this.UniformPageMargin ) ) )
			{
				typedTarget.UniformPageMargin = this.UniformPageMargin;
			}

			if( filter == null ||
				filter( this,
						nameof( this.UseCustomBackgroundColor ) ) )
			{
				typedTarget.UseCustomBackgroundColor = this.UseCustomBackgroundColor;
			}

			if( filter == null ||
				filter( this,
						nameof( this.BackgroundColor ) ) )
			{
				typedTarget.BackgroundColor = this.BackgroundColor;
			}

			if( filter == null ||
				filter( this,
						nameof( this.UseCustomScaleToFit ) ) )
			{
				typedTarget.UseCustomScaleToFit = this.UseCustomScaleToFit;
			}

			if( filter == null ||
				filter( this,
						nameof( this.ScaleToFit ) ) )
			{
				typedTarget.ScaleToFit = this.ScaleToFit;
			}

			if( filter == null ||
				filter( this,
						nameof( this.UseCustomFixedLayout ) ) )
			{
				typedTarget.UseCustomFixedLayout = this.UseCustomFixedLayout;
			}

			if( filter == null ||
				filter( this,
						nameof( this.UseCustomInnerGridColor ) ) )
			{
				typedTarget.UseCustomInnerGridColor = this.UseCustomInnerGridColor;
			}

			if( filter == null ||
				filter( this,
						nameof( this.InnerGridColor ) ) )
			{
				typedTarget.InnerGridColor = this.InnerGridColor;
			}

			if( filter == null ||
				filter( this,
						nameof( this.UseCustomOuterGridColor ) ) )
			{
				typedTarget.UseCustomOuterGridColor = this.UseCustomOuterGridColor;
			}

			if( filter == null ||
				filter( this,
						nameof( this.OuterGridColor ) ) )
			{
				typedTarget.OuterGridColor = this.OuterGridColor;
			}

			if( filter == null ||
				filter( this,
						nameof( this.UseCustomInnerGridWidth ) ) )
			{
				typedTarget.UseCustomInnerGridWidth = this.UseCustomInnerGridWidth;
			}

			if( filter == null ||
				filter( this,
						nameof( this.InnerGridWidth ) ) )
			{
				typedTarget.InnerGridWidth = this.InnerGridWidth;
			}

			if( filter == null ||
				filter( this,
						nameof( this.UseCustomOuterGridWidth ) ) )
			{
				typedTarget.UseCustomOuterGridWidth = this.UseCustomOuterGridWidth;
			}

			if( filter == null ||
				filter( this,
						nameof( this.OuterGridWidth ) ) )
			{
				typedTarget.OuterGridWidth = this.OuterGridWidth;
			}

			{
				// Nested groups are gated by the filter on the group name, and the same filter is
				// then passed to ApplyProperties2 for the group's inner properties.
				if( filter == null ||
					filter( this,
							nameof( this.ChartText ) ) )
				{
					// The source group must exist; a null group throws instead of being skipped.
					if( !( this.ChartText is ChartTextProperties __property ) )
					{
						throw new ArgumentException( "Nested property 'ChartText' in source must not be null." );
					}

					// The target group cannot be replaced because the property has no setter, so
					// values are written into the target's existing object, and a null target
					// group throws.
					if( !( typedTarget.ChartText is ChartTextProperties __targetProperty ) )
					{
						throw new ArgumentException( "Nested target property 'ChartText' must not be null because it does not have a setter." );
					}

					ManuscriptUtilities.ApplyProperties2( __property,
														  __targetProperty,
														  recordFactory,
														  filter );
				}
			}

			{
				if( filter == null ||
					filter( this,
							nameof( this.Header ) ) )
				{
					// Same checks as ChartText. Header and Footer are copied into the target's
					// existing TextProperties objects.
					if( !( this.Header is TextProperties __property ) )
					{
						throw new ArgumentException( "Nested property 'Header' in source must not be null." );
					}

					if( !( typedTarget.Header is TextProperties __targetProperty ) )
					{
						throw new ArgumentException( "Nested target property 'Header' must not be null because it does not have a setter." );
					}

					ManuscriptUtilities.ApplyProperties2( __property,
														  __targetProperty,
														  recordFactory,
														  filter );
				}
			}

			{
				if( filter == null ||
					filter( this,
							nameof( this.Footer ) ) )
				{
					if( !( this.Footer is TextProperties __property ) )
					{
						throw new ArgumentException( "Nested property 'Footer' in source must not be null." );
					}

					if( !( typedTarget.Footer is TextProperties __targetProperty ) )
					{
						throw new ArgumentException( "Nested target property 'Footer' must not be null because it does not have a setter." );
					}

					ManuscriptUtilities.ApplyProperties2( __property,
														  __targetProperty,
														  recordFactory,
														  filter );
				}
			}

			{
				// Unlike the getter-only groups, BentoLayout is rebuilt: a new instance receives
				// the values and then replaces the target's instance.
				if( filter == null ||
					filter( this,
							nameof( this.BentoLayout ) ) )
				{
					if( !( this.BentoLayout is BentoLayoutProperties __property ) )
					{
						throw new ArgumentException( "Nested property 'BentoLayout' in source must not be null." );
					}

					BentoLayoutProperties __targetProperty = typedTarget.BentoLayout;

					// recordFactory gets the type, the group name and the source object, and
					// returns the instance to fill. If it returns null, a plain
					// BentoLayoutProperties is used instead. A result of any other type makes the
					// cast throw InvalidCastException.
					BentoLayoutProperties __newChildProperty = ( BentoLayoutProperties )recordFactory.Create( typeof( BentoLayoutProperties ),
																											"BentoLayout",
																											__property )
															?? new BentoLayoutProperties( );
					if( __newChildProperty == null )
					{
						throw new InvalidOperationException( "Could not create nested value for BentoLayout" );
					}

					// Values are copied into the new instance before it is assigned, so the
					// target's setter receives a filled object and its change events fire at most
					// once, with the finished value.
					ManuscriptUtilities.ApplyProperties2( __property,
														  __newChildProperty,
														  recordFactory,
														  filter );
					typedTarget.BentoLayout = __newChildProperty;
				}
			}
		}

		/// <summary>
		/// Called through the registration in the static constructor, with a store rather than an
		/// instance. It first applies variables for the properties of
		/// BinderItemGroupPropertiesBase. Then, for each of the ChartText, Header and Footer groups
		/// found in the store, it applies variables using that group's type and writes the nested
		/// store back under the same name. Only these three groups are visited here.
		/// </summary>
		private static void ApplyVariablesGenerated( ManuscriptPropertiesBase __store,
													 IReadOnlyDictionary<string, DocumentVariable> __variables,
													 ZallaRen.Common.IConverter __converter )
		{
			var __parent = typeof( BinderItemGroupPropertiesBase );
			// The type passed is the base class, not PageProperties.
			ManuscriptUtilities.ApplyVariables( __parent,
												__store,
												__variables,
												__converter );

			{
				// When the store holds no group with this name, TryGetNestedProperty fails and the
				// group is skipped.
				if( __store.TryGetNestedProperty( name: "ChartText",
												  out var __property ) )
				{
					__property.ApplyVariables( typeof( ChartTextProperties ),
											   __variables,
											   __converter );
					// The nested store is written back under the key it was read from, so the
					// variables applied to the group end up in __store.
					__store.StoreProperty( "ChartText",
										   __property.ManuscriptPropertyStore );
				}
			}

			{
				if( __store.TryGetNestedProperty( name: "Header",
												  out var __property ) )
				{
					__property.ApplyVariables( typeof( TextProperties ),
											   __variables,
											   __converter );
					__store.StoreProperty( "Header",
										   __property.ManuscriptPropertyStore );
				}
			}

			{
				if( __store.TryGetNestedProperty( name: "Footer",
												  out var __property ) )
				{
					__property.ApplyVariables( typeof( TextProperties ),
											   __variables,
											   __converter );
					__store.StoreProperty( "Footer",
										   __property.ManuscriptPropertyStore );
				}
			}
		}

		/// <summary>
		/// Reads each page setting from __store after the base class has loaded its own. For each
		/// scalar, the sources are tried in order: the stored value, used directly if it already
		/// has the property's type and converted by __converter otherwise; then, if this object
		/// implements IPropertyDefault and has a default for that name, that default, converted the
		/// same way; then a fixed fallback equal to the attribute Default. Values are assigned
		/// through the setters, so a stored ZoomFactor of 0 throws partway through the load. At the
		/// end, IManuscriptPropertiesState implementers are told that setting has finished.
		/// </summary>
		protected override void LoadRecordFromStoreGenerated( ManuscriptPropertiesBase __store,
															  ZallaRen.Common.IConverter __converter,
															  IRecordFactory __factory )
		{
			base.LoadRecordFromStoreGenerated( __store,
											   __converter,
											   __factory );

			{
				// A null result selects the default branches below.
				object __value = __store.GetPropertyObject( "LayoutMode" );

				if( __value != null )
				{
					if( __value is LayoutMode __tv )
					{
						this.LayoutMode = __tv;
					}
					else
					{
						// A stored value of another type, such as text instead of the enum, is
						// passed through __converter.ChangeType.
						this.LayoutMode = __converter.ChangeType<LayoutMode>( __value );
					}
				}
				else if( this is IPropertyDefault __this && __this.HasDefaultValue( "LayoutMode" ) )
				{
					var __defaultValue = __this.GetDefaultValue( "LayoutMode" );
					// If the registered default is itself null, neither assignment runs and
					// LayoutMode keeps the value it had before loading.
					if( __defaultValue is LayoutMode __tv )
					{
						this.LayoutMode = __tv;
					}
					else if( __defaultValue != null )
					{
						this.LayoutMode = __converter.ChangeType<LayoutMode>( __defaultValue );
					}
				}
				else
				{
					// Last resort when nothing is stored and no registered default applies; it
					// equals the attribute Default.
					this.LayoutMode = LayoutMode.Square;
				}
			}

			{
				object __value = __store.GetPropertyObject( "UseCustomZoomFactor" );

				if( __value != null )
				{
					if( __value is bool __tv )
					{
						this.UseCustomZoomFactor = __tv;
					}
					else
					{
						this.UseCustomZoomFactor = __converter.ChangeType<bool>( __value );
					}
				}
				else if( this is IPropertyDefault __this && __this.HasDefaultValue( "UseCustomZoomFactor" ) )
				{
					var __defaultValue = __this.GetDefaultValue( "UseCustomZoomFactor" );
					if( __defaultValue is bool __tv )
					{
						this.UseCustomZoomFactor = __tv;
					}
					else if( __defaultValue != null )
					{
						this.UseCustomZoomFactor = __converter.ChangeType<bool>( __defaultValue );
					}
				}
				else
				{
					this.UseCustomZoomFactor = false;
				}
			}

			{
				object __value = __store.GetPropertyObject( "ZoomFactor" );

				if( __value != null )
				{
					if( __value is double __tv )
					{
						this.ZoomFactor = __tv;
					}
					else
					{
						// A converted value still has to pass the > 0 check in the setter, which
						// throws for 0 or NaN.
						this.ZoomFactor = __converter.ChangeType<double>( __value );
					}
				}
				else if( this is IPropertyDefault __this && __this.HasDefaultValue( "ZoomFactor" ) )
				{
					var __defaultValue = __this.GetDefaultValue( "ZoomFactor" );
					if( __defaultValue is double __tv )
					{
						this.ZoomFactor = __tv;
					}
					else if( __defaultValue != null )
					{
						this.ZoomFactor = __converter.ChangeType<double>( __defaultValue );
					}
				}
				else
				{
					// Matches the field initializer and the attribute Default of 1.0.
					this.ZoomFactor = 1.0;
				}
			}

			{
				object __value = __store.GetPropertyObject( "UseCustomMargin" );

				if( __value != null )
				{
					if( __value is bool __tv )
					{
						this.UseCustomMargin = __tv;
					}
					else
					{
						this.UseCustomMargin = __converter.ChangeType<bool>( __value );
					}
				}
				else if( this is IPropertyDefault __this && __this.HasDefaultValue( "UseCustomMargin" ) )
				{
					var __defaultValue = __this.GetDefaultValue( "UseCustomMargin" );
					if( __defaultValue is bool __tv )
					{
						this.UseCustomMargin = __tv;
					}
					else if( __defaultValue != null )
					{
						this.UseCustomMargin = __converter.ChangeType<bool>( __defaultValue );
					}
				}
				else
				{
					this.UseCustomMargin = false;
				}
			}

			{
				object __value = __store.GetPropertyObject( "MarginSize" );

				if( __value != null )
				{
					if( __value is Size __tv )
					{
						this.MarginSize = __tv;
					}
					else
					{
						this.MarginSize = __converter.ChangeType<Size>( __value );
					}
				}
				else if( this is IPropertyDefault __this && __this.HasDefaultValue( "MarginSize" ) )
				{
					var __defaultValue = __this.GetDefaultValue( "MarginSize" );
					if( __defaultValue is Size __tv )
					{
						this.MarginSize = __tv;
					}
					else if( __defaultValue != null )
					{
						this.MarginSize = __converter.ChangeType<Size>( __defaultValue );
					}
				}
				else
				{
					// The fallback is converted from the same text as the attribute Default rather
					// than built as a Size, so it depends on __converter accepting "5,5".
					this.MarginSize = __converter.ChangeType<Size>( "5,5" );
				}
			}

			{
				object __value = __store.GetPropertyObject( "UniformMarginSize" );

				if( __value != null )
				{
					if( __value is bool __tv )
					{
						this.UniformMarginSize = __tv;
					}
					else
					{
						this.UniformMarginSize = __converter.ChangeType<bool>( __value );
					}
				}
				else if( this is IPropertyDefault __this && __this.HasDefaultValue( "UniformMarginSize" ) )
				{
					var __defaultValue = __this.GetDefaultValue( "UniformMarginSize" );
					if( __defaultValue is bool __tv )
					{
						this.UniformMarginSize = __tv;
					}
					else if( __defaultValue != null )
					{
						this.UniformMarginSize = __converter.ChangeType<bool>( __defaultValue );
					}
				}
				else
				{
					this.UniformMarginSize = true;
				}
			}

			{
				object __value = __store.GetPropertyObject( "UseCustomPadding" );

				if( __value != null )
				{
					if( __value is bool __tv )
					{
						this.UseCustomPadding = __tv;
					}
					else
					{
						this.UseCustomPadding = __converter.ChangeType<bool>( __value );
					}
				}
				else if( this is IPropertyDefault __this && __this.HasDefaultValue( "UseCustomPadding" ) )
				{
					var __defaultValue = __this.GetDefaultValue( "UseCustomPadding" );
					if( __defaultValue is bool __tv )
					{
						this.UseCustomPadding = __tv;
					}
					else if( __defaultValue != null )
					{
						this.UseCustomPadding = __converter.ChangeType<bool>( __defaultValue );
					}
				}
				else
				{
					this.UseCustomPadding = false;
				}
			}

			{
				object __value = __store.GetPropertyObject( "Padding" );

				if( __value != null )
				{
					if( __value is double __tv )
					{
						this.Padding = __tv;
					}
					else
					{
						// A stored negative or NaN padding makes the setter throw here.
						this.Padding = __converter.ChangeType<double>( __value );
					}
				}
				else if( this is IPropertyDefault __this && __this.HasDefaultValue( "Padding" ) )
				{
					var __defaultValue = __this.GetDefaultValue( "Padding" );
					if( __defaultValue is double __tv )
					{
						this.Padding = __tv;
					}
					else if( __defaultValue != null )
					{
						this.Padding = __converter.ChangeType<double>( __defaultValue );
					}
				}
				else
				{
					this.Padding = 5.0;
				}
			}

			{
				object __value = __store.GetPropertyObject( "UseCustomPageMargin" );

				if( __value != null )
				{
					if( __value is bool __tv )
					{
						this.UseCustomPageMargin = __tv;
					}
					else
					{
						this.UseCustomPageMargin = __converter.ChangeType<bool>( __value );
					}
				}
				else if( this is IPropertyDefault __this && __this.HasDefaultValue( "UseCustomPageMargin" ) )
				{
					var __defaultValue = __this.GetDefaultValue( "UseCustomPageMargin" );
					if( __defaultValue is bool __tv )
					{
						this.UseCustomPageMargin = __tv;
					}
					else if( __defaultValue != null )
					{
						this.UseCustomPageMargin = __converter.ChangeType<bool>( __defaultValue );
					}
				}
				else
				{
					this.UseCustomPageMargin = false;
				}
			}

			{
				object __value = __store.GetPropertyObject( "PageMargin" );

				if( __value != null )
				{
					if( __value is Thickness __tv )
					{
						// Stored margins go through the setter too, so a stored negative side
						// throws and a NaN side resets the whole margin to zero.
						this.PageMargin = __tv;
					}
					else
					{
						this.PageMargin = __converter.ChangeType<Thickness>( __value );
					}
				}
				else if( this is IPropertyDefault __this && __this.HasDefaultValue( "PageMargin" ) )
				{
					var __defaultValue = __this.GetDefaultValue( "PageMargin" );
					if( __defaultValue is Thickness __tv )
					{
						this.PageMargin = __tv;
					}
					else if( __defaultValue != null )
					{
						this.PageMargin = __converter.ChangeType<Thickness>( __defaultValue );
					}
				}
				else
				{
					// Converted from the attribute's text "0.0" rather than taken from the field's
					// zero value.
					this.PageMargin = __converter.ChangeType<Thickness>( "0.0" );
				}
			}

			{
				object __value = __store.GetPropertyObject( "UniformPageMargin" );

				if( __value != null )
				{
					if( __value is bool __tv )
					{
						this.UniformPageMargin = __tv;
					}
					else
					{
						this.UniformPageMargin = __converter.ChangeType<bool>( __value );
					}
				}
				else if( this is IPropertyDefault __this && __this.HasDefaultValue( "UniformPageMargin" ) )
				{
					var __defaultValue = __this.GetDefaultValue( "UniformPageMargin" );
					if( __defaultValue is bool __tv )
					{
						this.UniformPageMargin = __tv;
					}
					else if( __defaultValue != null )
					{
						this.UniformPageMargin = __converter.ChangeType<bool>( __defaultValue );
					}
				}
				else
				{
					this.UniformPageMargin = true;
				}
			}

			{
				object __value = __store.GetPropertyObject( "UseCustomBackgroundColor" );

				if( __value != null )
				{
					if( __value is bool __tv )
					{
						this.UseCustomBackgroundColor = __tv;
					}
					else
					{
						this.UseCustomBackgroundColor = __converter.ChangeType<bool>( __value );
					}
				}
				else if( this is IPropertyDefault __this && __this.HasDefaultValue( "UseCustomBackgroundColor" ) )
				{
					var __defaultValue = __this.GetDefaultValue( "UseCustomBackgroundColor" );
					if( __defaultValue is bool __tv )
					{
						this.UseCustomBackgroundColor = __tv;
					}
					else if( __defaultValue != null )
					{
						this.UseCustomBackgroundColor = __converter.ChangeType<bool>( __defaultValue );
					}
				}
				else
				{
					this.UseCustomBackgroundColor = false;
				}
			}

			{
				object __value = __store.GetPropertyObject( "BackgroundColor" );

				if( __value != null )
				{
					if( __value is Color __tv )
					{
						this.BackgroundColor = __tv;
					}
					else
					{
						this.BackgroundColor = __converter.ChangeType<Color>( __value );
					}
				}
				else if( this is IPropertyDefault __this && __this.HasDefaultValue( "BackgroundColor" ) )
				{
					var __defaultValue = __this.GetDefaultValue( "BackgroundColor" );
					if( __defaultValue is Color __tv )
					{
						this.BackgroundColor = __tv;
					}
					else if( __defaultValue != null )
					{
						this.BackgroundColor = __converter.ChangeType<Color>( __defaultValue );
					}
				}
				else
				{
					// Converted from the attribute's text, while the field initializer uses
					// Colors.Transparent directly.
					this.BackgroundColor = __converter.ChangeType<Color>( "Transparent" );
				}
			}

			{
				object __value = __store.GetPropertyObject( "UseCustomScaleToFit" );

				if( __value != null )
				{
					if( __value is bool __tv )
					{
						this.UseCustomScaleToFit = __tv;
					}
					else
					{
						this.UseCustomScaleToFit = __converter.ChangeType<bool>( __value );
					}
				}
				else if( this is IPropertyDefault __this && __this.HasDefaultValue( "UseCustomScaleToFit" ) )
				{
					var __defaultValue = __this.GetDefaultValue( "UseCustomScaleToFit" );
					if( __defaultValue is bool __tv )
					{
						this.UseCustomScaleToFit = __tv;
					}
					else if( __defaultValue != null )
					{
						this.UseCustomScaleToFit = __converter.ChangeType<bool>( __defaultValue );
					}
				}
				else
				{
					this.UseCustomScaleToFit = false;
				}
			}

			{
				object __value = __store.GetPropertyObject( "ScaleToFit" );

				if( __value != null )
				{
					if( __value is bool __tv )
					{
						this.ScaleToFit = __tv;
					}
					else
					{
						this.ScaleToFit = __converter.ChangeType<bool>( __value );
					}
				}
				else if( this is IPropertyDefault __this && __this.HasDefaultValue( "ScaleToFit" ) )
				{
					var __defaultValue = __this.GetDefaultValue( "ScaleToFit" );
					if( __defaultValue is bool __tv )
					{
						this.ScaleToFit = __tv;
					}
					else if( __defaultValue != null )
					{
						this.ScaleToFit = __converter.ChangeType<bool>( __defaultValue );
					}
				}
				else
				{
					this.ScaleToFit = false;
				}
			}

			{
				object __value = __store.GetPropertyObject( "UseCustomFixedLayout" );

				if( __value != null )
				{
					if( __value is bool __tv )
					{
						this.UseCustomFixedLayout = __tv;
					}
					else
					{
						this.UseCustomFixedLayout = __converter.ChangeType<bool>( __value );
					}
				}
				else if( this is IPropertyDefault __this && __this.HasDefaultValue( "UseCustomFixedLayout" ) )
				{
					var __defaultValue = __this.GetDefaultValue( "UseCustomFixedLayout" );
					if( __defaultValue is bool __tv )
					{
						this.UseCustomFixedLayout = __tv;
					}
					else if( __defaultValue != null )
					{
						this.UseCustomFixedLayout = __converter.ChangeType<bool>( __defaultValue );
					}
				}
				else
				{
					this.UseCustomFixedLayout = false;
				}
			}

			{
				object __value = __store.GetPropertyObject( "UseCustomInnerGridColor" );

				if( __value != null )
				{
					if( __value is bool __tv )
					{
						this.UseCustomInnerGridColor = __tv;
					}
					else
					{
						this.UseCustomInnerGridColor = __converter.ChangeType<bool>( __value );
					}
				}
				else if( this is IPropertyDefault __this && __this.HasDefaultValue( "UseCustomInnerGridColor" ) )
				{
					var __defaultValue = __this.GetDefaultValue( "UseCustomInnerGridColor" );
					if( __defaultValue is bool __tv )
					{
						this.UseCustomInnerGridColor = __tv;
					}
					else if( __defaultValue != null )
					{
						this.UseCustomInnerGridColor = __converter.ChangeType<bool>( __defaultValue );
					}
				}
				else
				{
					this.UseCustomInnerGridColor = false;
				}
			}

			{
				object __value = __store.GetPropertyObject( "InnerGridColor" );

				if( __value != null )
				{
					if( __value is Color __tv )
					{
						this.InnerGridColor = __tv;
					}
					else
					{
						this.InnerGridColor = __converter.ChangeType<Color>( __value );
					}
				}
				else if( this is IPropertyDefault __this && __this.HasDefaultValue( "InnerGridColor" ) )
				{
					var __defaultValue = __this.GetDefaultValue( "InnerGridColor" );
					if( __defaultValue is Color __tv )
					{
						this.InnerGridColor = __tv;
					}
					else if( __defaultValue != null )
					{
						this.InnerGridColor = __converter.ChangeType<Color>( __defaultValue );
					}
				}
				else
				{
					this.InnerGridColor = __converter.ChangeType<Color>( "Transparent" );
				}
			}

			{
				object __value = __store.GetPropertyObject( "UseCustomOuterGridColor" );

				if( __value != null )
				{
					if( __value is bool __tv )
					{
						this.UseCustomOuterGridColor = __tv;
					}
					else
					{
						this.UseCustomOuterGridColor = __converter.ChangeType<bool>( __value );
					}
				}
				else if( this is IPropertyDefault __this && __this.HasDefaultValue( "UseCustomOuterGridColor" ) )
				{
					var __defaultValue = __this.GetDefaultValue( "UseCustomOuterGridColor" );
					if( __defaultValue is bool __tv )
					{
						this.UseCustomOuterGridColor = __tv;
					}
					else if( __defaultValue != null )
					{
						this.UseCustomOuterGridColor = __converter.ChangeType<bool>( __defaultValue );
					}
				}
				else
				{
					this.UseCustomOuterGridColor = false;
				}
			}

			{
				object __value = __store.GetPropertyObject( "OuterGridColor" );

				if( __value != null )
				{
					if( __value is Color __tv )
					{
						this.OuterGridColor = __tv;
					}
					else
					{
						this.OuterGridColor = __converter.ChangeType<Color>( __value );
					}
				}
				else if( this is IPropertyDefault __this && __this.HasDefaultValue( "OuterGridColor" ) )
				{
					var __defaultValue = __this.GetDefaultValue( "OuterGridColor" );
					if( __defaultValue is Color __tv )
					{
						this.OuterGridColor = __tv;
					}
					else if( __defaultValue != null )
					{
						this.OuterGridColor = __converter.ChangeType<Color>( __defaultValue );
					}
				}
				else
				{
					this.OuterGridColor = __converter.ChangeType<Color>( "Transparent" );
				}
			}

			{
				object __value = __store.GetPropertyObject( "UseCustomInnerGridWidth" );

				if( __value != null )
				{
					if( __value is bool __tv )
					{
						this.UseCustomInnerGridWidth = __tv;
					}
					else
					{
						this.UseCustomInnerGridWidth = __converter.ChangeType<bool>( __value );
					}
				}
				else if( this is IPropertyDefault __this && __this.HasDefaultValue( "UseCustomInnerGridWidth" ) )
				{
					var __defaultValue = __this.GetDefaultValue( "UseCustomInnerGridWidth" );
					if( __defaultValue is bool __tv )
					{
						this.UseCustomInnerGridWidth = __tv;
					}
					else if( __defaultValue != null )
					{
						this.UseCustomInnerGridWidth = __converter.ChangeType<bool>( __defaultValue );
					}
				}
				else
				{
					this.UseCustomInnerGridWidth = false;
				}
			}

			{
				object __value = __store.GetPropertyObject( "InnerGridWidth" );

				if( __value != null )
				{
					if( __value is double __tv )
					{
						this.InnerGridWidth = __tv;
					}
					else
					{
						// The converted width must still be zero or more, or the setter throws.
						this.InnerGridWidth = __converter.ChangeType<double>( __value );
					}
				}
				else if( this is IPropertyDefault __this && __this.HasDefaultValue( "InnerGridWidth" ) )
				{
					var __defaultValue = __this.GetDefaultValue( "InnerGridWidth" );
					if( __defaultValue is double __tv )
					{
						this.InnerGridWidth = __tv;
					}
					else if( __defaultValue != null )
					{
						this.InnerGridWidth = __converter.ChangeType<double>( __defaultValue );
					}
				}
				else
				{
					this.InnerGridWidth = 0.0;
				}
			}

			{
				object __value = __store.GetPropertyObject( "UseCustomOuterGridWidth" );

				if( __value != null )
				{
					if( __value is bool __tv )
					{
						this.UseCustomOuterGridWidth = __tv;
					}
					else
					{
						this.UseCustomOuterGridWidth = __converter.ChangeType<bool>( __value );
					}
				}
				else if( this is IPropertyDefault __this && __this.HasDefaultValue( "UseCustomOuterGridWidth" ) )
				{
					var __defaultValue = __this.GetDefaultValue( "UseCustomOuterGridWidth" );
					if( __defaultValue is bool __tv )
					{
						this.UseCustomOuterGridWidth = __tv;
					}
					else if( __defaultValue != null )
					{
						this.UseCustomOuterGridWidth = __converter.ChangeType<bool>( __defaultValue );
					}
				}
				else
				{
					this.UseCustomOuterGridWidth = false;
				}
			}

			{
				object __value = __store.GetPropertyObject( "OuterGridWidth" );

				if( __value != null )
				{
					if( __value is double __tv )
					{
						this.OuterGridWidth = __tv;
					}
					else
					{
						this.OuterGridWidth = __converter.ChangeType<double>( __value );
					}
				}
				else if( this is IPropertyDefault __this && __this.HasDefaultValue( "OuterGridWidth" ) )
				{
					var __defaultValue = __this.GetDefaultValue( "OuterGridWidth" );
					if( __defaultValue is double __tv )
					{
						this.OuterGridWidth = __tv;
					}
					else if( __defaultValue != null )
					{
						this.OuterGridWidth = __converter.ChangeType<double>( __defaultValue );
					}
				}
				else
				{
					// 0.0 matches the starting value of the field.
					this.OuterGridWidth = 0.0;
				}
			}

			{
				// Nested groups are stored as ImmutableSearchTree<string, object>. The as-cast
				// gives null when the entry is missing or has another type, and Empty is used in
				// that case so the group is still loaded, from an empty store.
				ZallaRen.Common.Collections.ImmutableSearchTree<string, object> __sourceProperty = __store.GetPropertyObject( "ChartText" ) as ZallaRen.Common.Collections.ImmutableSearchTree<string, object>;
				var __targetProperty = ChartText;

				// ChartText is set in the constructor, so it is null only if a derived type passed
				// null; in that case the group is left unloaded.
				if( __targetProperty != null )
				{
					// A temporary AnalysisChannelProperties wraps the subtree under the group's
					// name and loads it into the existing object, because the property has no
					// setter.
					new AnalysisChannelProperties( "ChartText",
												   __sourceProperty
												   ?? ZallaRen.Common.Collections.ImmutableSearchTree<string, object>.Empty )
							.LoadRecord( __targetProperty,
										 __converter,
										 __factory );
				}
			}

			{
				ZallaRen.Common.Collections.ImmutableSearchTree<string, object> __sourceProperty = __store.GetPropertyObject( "Header" ) as ZallaRen.Common.Collections.ImmutableSearchTree<string, object>;
				var __targetProperty = Header;

				if( __targetProperty != null )
				{
					// Follows the ChartText pattern: the existing Header object is loaded in
					// place.
					new AnalysisChannelProperties( "Header",
												   __sourceProperty
												   ?? ZallaRen.Common.Collections.ImmutableSearchTree<string, object>.Empty )
							.LoadRecord( __targetProperty,
										 __converter,
										 __factory );
				}
			}

			{
				ZallaRen.Common.Collections.ImmutableSearchTree<string, object> __sourceProperty = __store.GetPropertyObject( "Footer" ) as ZallaRen.Common.Collections.ImmutableSearchTree<string, object>;
				var __targetProperty = Footer;

				if( __targetProperty != null )
				{
					// Follows the same pattern for Footer.
					new AnalysisChannelProperties( "Footer",
												   __sourceProperty
												   ?? ZallaRen.Common.Collections.ImmutableSearchTree<string, object>.Empty )
							.LoadRecord( __targetProperty,
										 __converter,
										 __factory );
				}
			}

			{
				// Unlike the getter-only groups, BentoLayout is created by __factory from a nested
				// store and then assigned as a whole.
				ZallaRen.Common.Collections.ImmutableSearchTree<string, object> __sourceProperty = __store.GetPropertyObject( "BentoLayout" ) as ZallaRen.Common.Collections.ImmutableSearchTree<string, object>;
				BentoLayoutProperties __targetProperty = null;
				// With no stored subtree, an empty nested store is used, so the factory is still
				// called and the new instance is loaded from an empty store.
				if( __sourceProperty == null )
				{
					var __nestedStore = new AnalysisChannelProperties( "BentoLayout",
																	   ZallaRen.Common.Collections.ImmutableSearchTree<string, object>.Empty );
					__targetProperty = ( BentoLayoutProperties )__factory.Create( typeof( BentoLayoutProperties ),
																				 "BentoLayout",
																				 __nestedStore );
					// The factory may return null, and loading into it is then skipped.
					if( __targetProperty != null )
					{
						__nestedStore.LoadRecord( __targetProperty,
												  __converter,
												  __factory );
					}
				}
				else
				{
					// A stored subtree becomes the nested store that the factory and LoadRecord
					// both read from.
					var __nestedStore = new AnalysisChannelProperties( "BentoLayout",
																	   __sourceProperty );
					__targetProperty = ( BentoLayoutProperties )__factory.Create( typeof( BentoLayoutProperties ),
																				 "BentoLayout",
																				 __nestedStore );
					if( __targetProperty != null )
					{
						__nestedStore.LoadRecord( __targetProperty,
												  __converter,
												  __factory );
					}
				}
				// A new instance is assigned only if the factory created one; otherwise the
				// current BentoLayout, from the field initializer or an earlier load, stays in
				// place.
				if( __targetProperty != null )
				{
					BentoLayout = __targetProperty;
				}
			}

			( this as IManuscriptPropertiesState )?.DoneSettingPropertiesFromSet( );
		}
	}
}
