/*
 * Holds a text element's settings: mode, text, alignment, a nested font, and the rendered output
 * plus suffix for presentation. Constructors fix the font object and an optional dynamic default
 * alignment, and neither can change later. The IPropertyDefault members report that default for
 * TextAlignment only, so callers should call HasDefaultValue before GetDefaultValue.
 */
using System;
using ZallaRen.AnalyticsProperties.Analyses;
using CommunityToolkit.Mvvm.ComponentModel;
using System.Windows;
using System.Text.Json.Serialization;

namespace ZallaRen.AnalyticsProperties.Analyses.Common
{
    /// <summary>
    /// Text formatting properties
    /// </summary>
    [ManuscriptGenerator]
    [CLSCompliant(false)]
    public partial class TextProperties : PropertyChangedBase, IPropertyDefault
    {
        /// <summary>
        /// The JSON path passes null, so deserialized instances never have a dynamic default
        /// alignment.
        /// </summary>
        [JsonConstructor]
        public TextProperties() : this(null) { }

        /// <summary>
        /// The target-typed new() gives each instance its own fresh FontProperties.
        /// </summary>
        public TextProperties(TextAlignment? textAlignmentDefault) : this(new() , textAlignmentDefault){ } 
        protected TextProperties( FontProperties fontProperties, TextAlignment? textAlignmentDefault )
        {
            // Font has no setter, so the font object chosen here stays for the instance's
            // lifetime.
            Font = fontProperties;
            DefaultTextAlignment = textAlignmentDefault;
        }
    
        /// <summary>
        /// If TextOutput is null or empty and a suffix exists, leading SpaceSeparator characters
        /// are trimmed from the suffix; otherwise the two are concatenated. For example, "12" and "
        /// kg" give "12 kg".
        /// </summary>
        public string TextOutputWithSuffix => string.IsNullOrEmpty( TextOutput ) && TextSuffixOutput != null ? TextSuffixOutput.TrimStart( ZallaRen.Common.StringConstants.SpaceSeparator ) : TextOutput + TextSuffixOutput;

        /// <summary>
        /// Expression context
        /// </summary>
        [PresentationProperty, JsonIgnore]
        public IExpressionContextData ExpressionContext { get; set; }

        [ManuscriptPropertyAttribute( "Text mode" , Default = TextMode.Default ), ObservableProperty]
        public partial TextMode TextMode { get; set; }

        [ManuscriptPropertyAttribute( "Text" ), ObservableProperty]
        public partial string Text { get; set; }

        [ManuscriptPropertyAttribute( "Use custom text alignment", Default = false, IsPinning = true ), ObservableProperty, NotifyPropertyChangedFor( nameof( TextOutputWithSuffix ) )]
        public partial Boolean UseCustomTextAlignment { get; set; }

        [ManuscriptPropertyAttribute( "Text alignment", Default = TextAlignment.Left ), ObservableProperty]
        public partial TextAlignment TextAlignment { get; set; }

        /// <summary>
        /// NotifyPropertyChangedFor raises change notification for the computed
        /// TextOutputWithSuffix, which has no setter of its own to do so.
        /// </summary>
        [PresentationProperty, ObservableProperty, NotifyPropertyChangedFor( nameof( TextOutputWithSuffix ) )]
        public partial string TextOutput { get; set; }
    
        [PresentationProperty, ObservableProperty, NotifyPropertyChangedFor( nameof( TextOutputWithSuffix ) )]
        public partial string TextSuffixOutput { get; set; }

        /// <summary>
        /// Font Properties
        /// </summary>
        [ManuscriptNestedProperty, ActualProperty]
        public FontProperties Font { get; }

        /// <summary>
        /// Gets the dynamic default text alignment
        /// </summary>
        public TextAlignment? DefaultTextAlignment { get; }
    
    #region IPropertyDefault Members

        /// <summary>
        /// Only TextAlignment can have a default, and only when one was passed to the constructor.
        /// </summary>
        public virtual Boolean HasDefaultValue( string propertyName ) 
        {
            if (propertyName == nameof( TextAlignment ))
                return DefaultTextAlignment.HasValue;

            return false;
        }

        public virtual Object GetDefaultValue( string propertyName ) 
        {
            if( propertyName == nameof(TextAlignment) )
            {
                // This throws rather than returning null, so a missing default is never confused
                // with a real value.
                if( !DefaultTextAlignment.HasValue )
                    throw new ArgumentOutOfRangeException( nameof(propertyName), propertyName, "Property does not have a dynamic default." );
                else
                    return DefaultTextAlignment.Value;
            }
            throw new ArgumentOutOfRangeException( nameof(propertyName), propertyName, "Property does not have a dynamic default." );
        }

    #endregion IPropertyDefault Members
    }
}
