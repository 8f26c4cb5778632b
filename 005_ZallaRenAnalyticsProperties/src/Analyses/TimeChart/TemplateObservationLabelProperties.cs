/*
 * Holds the styling settings for an observation label on a time chart: distance from the anchor,
 * anchor line color, width and end style, balloon style, anchor shape, anchor colors, width and
 * padding. Each of these has a parallel string "Source" property that can name a document
 * variable. LoadRecordFromStoreGenerated reads every value back from a ManuscriptPropertiesBase
 * store, falling back first to IPropertyDefault defaults and then to literals that repeat the
 * ManuscriptProperty defaults. ApplyVariablesGenerated is registered once by the static
 * constructor; it rewrites value entries in a store from the variables their Source strings name.
 * ApplyTo copies values and sources onto another instance of the same type, optionally filtered by
 * property name. The property name strings used in all three methods must match the property names
 * exactly, because the store, the filter and the source lookups are all keyed by them.
 */
using ZallaRen.Common.Extensions;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.Common;
using ZallaRen.Common.Enums;

namespace ZallaRen.AnalyticsProperties.Analyses.TimeChart
{
    /// <summary>
    /// Adds eleven value properties to the ornament settings inherited from
    /// TemplateOrnamentProperties, and a matching source property for each. Every value's default
    /// is written in three places: the field initializer, the ManuscriptProperty Default, and the
    /// last-resort branch in LoadRecordFromStoreGenerated. A changed default must be updated in all
    /// three, so that newly constructed and freshly loaded objects start alike.
    /// </summary>
    [ManuscriptGenerator]
    [CLSCompliant(false)]
    public class TemplateObservationLabelProperties : TemplateOrnamentProperties,
        IObservationLabelProperties, IRangeObservationLabelTemplate
    {
        /// <summary> 
        /// Storage for DistanceFromAnchor property. See DistanceFromAnchor property for description.
        /// </summary>
        private double m_distanceFromAnchor = 10.0;
        /// <summary>
        /// The distance between the anchor point and the label.
        /// </summary>
        [ManuscriptProperty("Observation label distance from anchor", Default = 10D)]
        public double DistanceFromAnchor 
        {
            // Returns the backing field, which holds 10.0 until a setter, a load or ApplyTo
            // changes it.
            get { return m_distanceFromAnchor; }
            // Assigns through UpdateProperty rather than writing the field directly.
            // LoadRecordFromStoreGenerated, ApplyTo and outside callers all use this setter, so
            // whatever UpdateProperty does on a write happens for each of them. No range check is
            // made, so zero or negative distances are passed on as given.
            set { UpdateProperty(ref m_distanceFromAnchor, value); }
        } 

        /// <summary> 
        /// Storage for AnchorBackgroundColor property. See AnchorBackgroundColor property for description.
        /// </summary>
        private Color m_anchorBackgroundColor = Color.FromArgb(12, 0, 0, 0);

        /// <summary> 
        /// Storage for AnchorLineColor property. See AnchorLineColor property for description.
        /// </summary>
        private Color m_anchorLineColor = System.Windows.Media.Colors.DarkGray;
        /// <summary>
        /// The anchor line color.
        /// </summary>
        [ManuscriptProperty("Observation label anchor line color", Default = "DarkGray")] // DarkGray
        public System.Windows.Media.Color AnchorLineColor
        {
            // Returns the WPF Color struct held in the field. Color is a value type, so a caller
            // gets its own copy and must assign the whole property back to change a channel.
            get { return m_anchorLineColor; }
            // When AnchorLineColorSource names a known variable, ApplyVariablesGenerated can
            // replace the AnchorLineColor entry of a store, and a later load of that store
            // overwrites what was set here.
            set { UpdateProperty(ref m_anchorLineColor, value); }
        }

        /// <summary> 
        /// Storage for AnchorLineWidth property. See AnchorLineWidth property for description.
        /// </summary>
        private double m_anchorLineWidth = 1;
        /// <summary>
        /// The anchor line width.
        /// </summary>
        [ManuscriptProperty("Observation label anchor line width", Default = 1D)]
        public double AnchorLineWidth
        {
            // Independent of AnchorWidth, although both start at 1.
            get { return m_anchorLineWidth; }
            // No range check is made in this setter; zero or negative widths reach UpdateProperty
            // unchanged.
            set { UpdateProperty(ref m_anchorLineWidth, value); }
        }

        /// <summary> 
        /// Storage for AnchorLineEndStyle property. See AnchorLineEndStyle property for description.
        /// </summary>
        private int m_anchorLineEndStyle = 0;
        /// <summary>
        /// The style of the line ending. 
        /// </summary>
        [ManuscriptProperty("The style of the line ending", Default = 0)]
        public int AnchorLineEndStyle 
        {
            // Plain integer form of the end style. It is loaded and variable-bound as Int32, and
            // it is a separate stored value from AnchorLineEndStyle2.
            get { return m_anchorLineEndStyle; }
            // The two interface members below never read or write this int property, so a value
            // set here is not visible through IObservationLabelProperties or
            // IRangeObservationLabelTemplate.
            set { UpdateProperty(ref m_anchorLineEndStyle, value); }
        }

        /// <summary>
        /// Explicit implementation: code holding an IObservationLabelProperties reads and writes
        /// AnchorLineEndStyle2, the enum property, not the int AnchorLineEndStyle declared above. A
        /// value set through the interface is therefore the one ApplyTo copies and
        /// LoadRecordFromStoreGenerated reloads under the name AnchorLineEndStyle2.
        /// </summary>
        LineEndStyle IObservationLabelProperties.AnchorLineEndStyle
        {
            // Reads the enum property, so the result starts as LineEndStyle.None for a new object.
            get { return AnchorLineEndStyle2; }
            // Forwards to the AnchorLineEndStyle2 setter, so the change goes through
            // UpdateProperty exactly like a direct assignment.
            set { AnchorLineEndStyle2 = value; }
        }

        /// <summary>
        /// The style of the line ending. 
        /// </summary>
		LineEndStyle IRangeObservationLabelTemplate.AnchorLineEndStyle
        {
            // Read-only view for IRangeObservationLabelTemplate. It returns the same enum value as
            // the IObservationLabelProperties member, so both interfaces always report the same
            // end style.
            get { return AnchorLineEndStyle2; }
        }

        /// <summary> 
        /// Storage for AnchorLineEndStyle2 property. See AnchorLineEndStyle2 property for description.
        /// </summary>
        private ZallaRen.Common.Enums.LineEndStyle m_anchorLineEndStyle2 = ZallaRen.Common.Enums.LineEndStyle.None;
        /// <summary>
        /// The style of the line ending.
        /// </summary>
        [ManuscriptProperty("The style of the line ending", Default = ZallaRen.Common.Enums.LineEndStyle.None)]
        public ZallaRen.Common.Enums.LineEndStyle AnchorLineEndStyle2
		{
            // Backs both explicit interface members above, so this is the end style that interface
            // callers see.
            get { return m_anchorLineEndStyle2; }
            // AnchorLineEndStyle2Source can bind this property to a document variable;
            // ApplyVariablesGenerated converts that variable's value to LineEndStyle.
            set { UpdateProperty(ref m_anchorLineEndStyle2, value); }
        }
        
   		/// <summary>
   		/// Default Balloon, repeated in the attribute and in the load fallback.
   		/// </summary>
   		private ZallaRen.Common.Enums.BalloonStyle m_balloonStyle = ZallaRen.Common.Enums.BalloonStyle.Balloon;
        [ManuscriptProperty("Observation label style", Default = ZallaRen.Common.Enums.BalloonStyle.Balloon)]
        public ZallaRen.Common.Enums.BalloonStyle BalloonStyle
        {

            // Returns the enum field; it is Balloon until something assigns it.
            get { return m_balloonStyle; }
            // A write here can be replaced on the next load, when the store holds a BalloonStyle
            // entry or a default provider supplies one.
            set { UpdateProperty(ref m_balloonStyle, value); }
        }

        /// <summary> 
        /// Storage for AnchorStyle property. See AnchorStyle property for description.
        /// </summary>
        private ZallaRen.Common.Enums.AnchorStyle m_anchorStyle = ZallaRen.Common.Enums.AnchorStyle.Circle;
        /// <summary>
        /// The style of the anchor marker.
        /// </summary>
        [ManuscriptProperty("The style of the anchor shape", Default = ZallaRen.Common.Enums.AnchorStyle.Circle)]
        public ZallaRen.Common.Enums.AnchorStyle AnchorStyle
        {
            // Returns the anchor shape, Circle for a new object.
            get { return m_anchorStyle; }
            // Enum values outside the declared AnchorStyle members are not rejected here. A C#
            // enum accepts any value of its underlying type, and values converted from a store
            // reach this setter without a check.
            set { UpdateProperty(ref m_anchorStyle, value); }
        }

        /// <summary>
        /// The anchor background color.
        /// </summary>
        [ManuscriptProperty("Observation label anchor background color", Default = "#0C000000")]
        public System.Windows.Media.Color AnchorBackgroundColor
        {
            // The backing field is declared further up, beside AnchorLineColor's storage. It
            // starts at Color.FromArgb(12, 0, 0, 0): alpha 12 over black.
            get { return m_anchorBackgroundColor; }
            // Bound separately through AnchorBackgroundColorSource. A load with no stored entry
            // and no default provider sets it from the text fallback in
            // LoadRecordFromStoreGenerated, not from the field initializer.
            set { UpdateProperty(ref m_anchorBackgroundColor, value); }
        }

        /// <summary> 
        /// Storage for AnchorColor property. See AnchorColor property for description.
        /// </summary>
        private Color m_anchorColor = System.Windows.Media.Colors.DarkGray;
        /// <summary>
        /// The anchor color.
        /// </summary>
        [ManuscriptProperty("Observation label anchor color", Default = "DarkGray")] // DarkGray
        public System.Windows.Media.Color AnchorColor
        {
            // AnchorColor and AnchorLineColor both start as DarkGray, but they are stored, loaded,
            // copied and bound to variables separately.
            get { return m_anchorColor; }
            // Like the other Color properties, the whole struct is replaced on each write.
            set { UpdateProperty(ref m_anchorColor, value); }
        }

        /// <summary> 
        /// Storage for AnchorWidth property. See AnchorWidth property for description.
        /// </summary>
        private double m_anchorWidth = 1;
        /// <summary>
        /// The anchor line width.
        /// </summary>
        [ManuscriptProperty("Observation label anchor width", Default = 1D)]
        public double AnchorWidth
        {
            // Returns the anchor width, 1 for a new object.
            get { return m_anchorWidth; }
            // Has its own source, AnchorWidthSource, and its own entry in every generated method,
            // so changing AnchorLineWidth never affects it.
            set { UpdateProperty(ref m_anchorWidth, value); }
        }
        
        /// <summary> 
        /// Storage for AnchorPadding property. See AnchorPadding property for description.
        /// </summary>
        private double m_anchorPadding = 10;
        /// <summary>
        /// The anchor buffer property.
        /// </summary>
        [ManuscriptProperty("Observation label anchor padding", Default = 10D)]
        public double AnchorPadding
        {
            // Starts at 10, the same number as DistanceFromAnchor, but the two are separate
            // entries with separate sources.
            get { return m_anchorPadding; }
            // No range check is made here; a negative padding is stored as given.
            set { UpdateProperty(ref m_anchorPadding, value); }
        }

        #region Apply variable methods ---------------------------------------------------

        /// <summary>
        /// Runs once, before the first instance is created or any static member is used, so the
        /// registration below is in place before any object of this type exists.
        /// </summary>
        static TemplateObservationLabelProperties()
        {
            // ApplyVariablesGenerated is private, so this registration under the type's generic
            // argument is the only shown way it is handed to other code.
            AnalyticsProperties.ManuscriptUtilities.RegisterApplyVariables<TemplateObservationLabelProperties>(ApplyVariablesGenerated);
        }
        
        /// <summary>
        /// Apply the specified font properties to this object overwriting all equal properties. The filter argument can be used to apply a subset of the properties, passed properties are not applied. The default filter value is <see langword="null"/> in which case all properties are applied.
        /// </summary>
        /// <param name="target">The target object to which the properties should be applied.</param>
        /// <param name="filter">Optional filter that specify whether a property should be updated.</param>
        /// <exception cref="ArgumentNullException"><paramref name="target"/> is <see langword="null"/>.</exception>
        public override void ApplyTo(FontPropertiesBase target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
        {
            // The null check runs before base.ApplyTo, so a null target fails with the parameter
            // name target instead of failing inside the base copy.
            if (target == null)
                throw new ArgumentNullException("target");

            // The base class copies its own ornament properties first, with the same recordFactory
            // and filter. The properties below are copied only when target is also
            // TemplateObservationLabelProperties, so a target of any other FontPropertiesBase type
            // receives the base part alone.
            base.ApplyTo(target, recordFactory, filter);

            // If the target is of the correct type apply all the properties to it
            if (target is TemplateObservationLabelProperties casted)
            {
                // Each line copies one property when filter is null or when filter returns true
                // for that property's name. The filter receives this source object and the name,
                // not the target. Example: a filter that returns true only for AnchorColor copies
                // AnchorColor and leaves AnchorColorSource on the target as it was.
                if (filter == null || filter(this, "DistanceFromAnchor")) casted.DistanceFromAnchor = this.DistanceFromAnchor;
                if (filter == null || filter(this, "AnchorLineColor")) casted.AnchorLineColor = this.AnchorLineColor;
                if (filter == null || filter(this, "AnchorLineWidth")) casted.AnchorLineWidth = this.AnchorLineWidth;
                // Copies the int end style only; AnchorLineEndStyle2 on the next line is a
                // separate decision with its own filter name.
                if (filter == null || filter(this, "AnchorLineEndStyle")) casted.AnchorLineEndStyle = this.AnchorLineEndStyle;
                if (filter == null || filter(this, "AnchorLineEndStyle2")) casted.AnchorLineEndStyle2 = this.AnchorLineEndStyle2;
                // recordFactory is passed only to the base call; none of the copies in this block
                // use it.
                if (filter == null || filter(this, "BalloonStyle")) casted.BalloonStyle = this.BalloonStyle;
                if (filter == null || filter(this, "AnchorStyle")) casted.AnchorStyle = this.AnchorStyle;
                if (filter == null || filter(this, "AnchorBackgroundColor")) casted.AnchorBackgroundColor = this.AnchorBackgroundColor;
                if (filter == null || filter(this, "AnchorColor")) casted.AnchorColor = this.AnchorColor;
                if (filter == null || filter(this, "AnchorWidth")) casted.AnchorWidth = this.AnchorWidth;
                if (filter == null || filter(this, "AnchorPadding")) casted.AnchorPadding = this.AnchorPadding;
                // Source names are copied after all values, each under its own filter name, so a
                // value and its variable binding can be copied independently. Copying a source
                // copies only the variable name, not a resolved value.
                if (filter == null || filter(this, "DistanceFromAnchorSource")) casted.DistanceFromAnchorSource = this.DistanceFromAnchorSource;
                if (filter == null || filter(this, "AnchorLineColorSource")) casted.AnchorLineColorSource = this.AnchorLineColorSource;
                if (filter == null || filter(this, "AnchorLineWidthSource")) casted.AnchorLineWidthSource = this.AnchorLineWidthSource;
                if (filter == null || filter(this, "AnchorLineEndStyleSource")) casted.AnchorLineEndStyleSource = this.AnchorLineEndStyleSource;
                if (filter == null || filter(this, "AnchorLineEndStyle2Source")) casted.AnchorLineEndStyle2Source = this.AnchorLineEndStyle2Source;
                // The filter name here is BalloonStyleSource, distinct from BalloonStyle above, so
                // a filter must allow both to carry a style together with its binding.
                if (filter == null || filter(this, "BalloonStyleSource")) casted.BalloonStyleSource = this.BalloonStyleSource;
                if (filter == null || filter(this, "AnchorStyleSource")) casted.AnchorStyleSource = this.AnchorStyleSource;
                if (filter == null || filter(this, "AnchorBackgroundColorSource")) casted.AnchorBackgroundColorSource = this.AnchorBackgroundColorSource;
                if (filter == null || filter(this, "AnchorColorSource")) casted.AnchorColorSource = this.AnchorColorSource;
                if (filter == null || filter(this, "AnchorWidthSource")) casted.AnchorWidthSource = this.AnchorWidthSource;
                // Every assignment uses the target's public setter, so each copied value passes
                // through the target's UpdateProperty or SetProperty just as a direct assignment
                // would.
                if (filter == null || filter(this, "AnchorPaddingSource")) casted.AnchorPaddingSource = this.AnchorPaddingSource;
            }
        }

        /// <summary>
        /// Static, so that the static constructor can register it. It reads and writes entries in
        /// __store only by string name and touches no instance fields. Each block below handles one
        /// property and is wrapped in its own braces, so the same local names can be reused from
        /// block to block.
        /// </summary>
        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
        {
            // Variables for the base-type ornament properties are applied first by passing
            // typeof(TemplateOrnamentProperties), before the eleven blocks for this type.
            ManuscriptUtilities.ApplyVariables(typeof(TemplateOrnamentProperties), __store, __variables, __converter);
            {
                // Apply variables to property "DistanceFromAnchor"
                var __value = __store.GetProperty<string>("DistanceFromAnchorSource");
                // Only a source string that starts with the ordinal, case-sensitive prefix
                // Variable\ counts as a variable reference. Null or any other text leaves both the
                // source and the value entry untouched. For example, a source of variable\Gap in
                // lower case is skipped.
                if (__value != null && __value.StartsWith("Variable\\", StringComparison.Ordinal))
                {
                    // The whole source string, prefix included, is the dictionary key, so the
                    // source Variable\Gap looks up the key Variable\Gap, not Gap.
                    if (!__variables.TryGetValue(__value, out DocumentVariable __variable))
                    {
                        // A source naming a variable that is absent from __variables is cleared to
                        // null, which drops the binding. The stored DistanceFromAnchor keeps
                        // whatever it held, and later passes skip this property.
                        __store.StoreProperty("DistanceFromAnchorSource", null);
                    }
                    else
                    {
                        // Asks the variable for a double with a null second argument. A null
                        // result means no usable value, and the block then changes nothing, not
                        // even the source.
                        var __variableValue = __variable.ValueFromField(typeof(System.Double), null);
                        if (__variableValue != null)
                        {
                            // A value already boxed as double is stored as is; anything else goes
                            // through __converter.ChangeType. No exception from the converter is
                            // caught here, so a failed conversion ends the whole pass and leaves
                            // the later properties unapplied.
                            if (!(__variableValue is System.Double))
                            {
                                __variableValue = __converter.ChangeType(typeof(System.Double), __variableValue);
                            }

                            // Writes under the value name, not the source name, so the source
                            // keeps its variable reference and the next pass resolves it again.
                            // Example: with DistanceFromAnchorSource set to Variable\Gap and a
                            // field that yields the int 15, the int is not a double, so it is
                            // converted and stored as DistanceFromAnchor.
                            __store.StoreProperty("DistanceFromAnchor", __variableValue);
                        }
                    }
                }
            }

            {
                // Apply variables to property "AnchorLineColor"
                var __value = __store.GetProperty<string>("AnchorLineColorSource");
                // Same pattern as DistanceFromAnchor, with System.Windows.Media.Color as the
                // target type.
                if (__value != null && __value.StartsWith("Variable\\", StringComparison.Ordinal))
                {
                    if (!__variables.TryGetValue(__value, out DocumentVariable __variable))
                    {
                        __store.StoreProperty("AnchorLineColorSource", null);
                    }
                    else
                    {
                        var __variableValue = __variable.ValueFromField(typeof(System.Windows.Media.Color), null);
                        if (__variableValue != null)
                        {
                            if (!(__variableValue is System.Windows.Media.Color))
                            {
                                // A variable holding text, such as a color name, reaches
                                // ChangeType here, so the converter decides which color text is
                                // accepted.
                                __variableValue = __converter.ChangeType(typeof(System.Windows.Media.Color), __variableValue);
                            }

                            // Only the AnchorLineColor entry changes; AnchorColor and
                            // AnchorBackgroundColor are resolved in their own blocks.
                            __store.StoreProperty("AnchorLineColor", __variableValue);
                        }
                    }
                }
            }

            {
                // Apply variables to property "AnchorLineWidth"
                var __value = __store.GetProperty<string>("AnchorLineWidthSource");
                // AnchorLineWidth is resolved to double exactly like DistanceFromAnchor.
                if (__value != null && __value.StartsWith("Variable\\", StringComparison.Ordinal))
                {
                    if (!__variables.TryGetValue(__value, out DocumentVariable __variable))
                    {
                        // An unknown variable name clears only AnchorLineWidthSource;
                        // AnchorWidthSource is left alone.
                        __store.StoreProperty("AnchorLineWidthSource", null);
                    }
                    else
                    {
                        var __variableValue = __variable.ValueFromField(typeof(System.Double), null);
                        if (__variableValue != null)
                        {
                            if (!(__variableValue is System.Double))
                            {
                                __variableValue = __converter.ChangeType(typeof(System.Double), __variableValue);
                            }

                            __store.StoreProperty("AnchorLineWidth", __variableValue);
                        }
                    }
                }
            }

            {
                // Apply variables to property "AnchorLineEndStyle"
                var __value = __store.GetProperty<string>("AnchorLineEndStyleSource");
                // The int AnchorLineEndStyle is resolved as Int32, while the next block resolves
                // AnchorLineEndStyle2 as the LineEndStyle enum. Each has its own source, so a
                // variable bound to one does not affect the other.
                if (__value != null && __value.StartsWith("Variable\\", StringComparison.Ordinal))
                {
                    if (!__variables.TryGetValue(__value, out DocumentVariable __variable))
                    {
                        __store.StoreProperty("AnchorLineEndStyleSource", null);
                    }
                    else
                    {
                        var __variableValue = __variable.ValueFromField(typeof(System.Int32), null);
                        if (__variableValue != null)
                        {
                            if (!(__variableValue is System.Int32))
                            {
                                // An enum-valued or text variable is handed to the converter here
                                // to become an Int32.
                                __variableValue = __converter.ChangeType(typeof(System.Int32), __variableValue);
                            }

                            __store.StoreProperty("AnchorLineEndStyle", __variableValue);
                        }
                    }
                }
            }

            {
                // Apply variables to property "AnchorLineEndStyle2"
                var __value = __store.GetProperty<string>("AnchorLineEndStyle2Source");
                // Resolves the enum end style, which is the value both interface end-style members
                // return.
                if (__value != null && __value.StartsWith("Variable\\", StringComparison.Ordinal))
                {
                    if (!__variables.TryGetValue(__value, out DocumentVariable __variable))
                    {
                        __store.StoreProperty("AnchorLineEndStyle2Source", null);
                    }
                    else
                    {
                        var __variableValue = __variable.ValueFromField(typeof(ZallaRen.Common.Enums.LineEndStyle), null);
                        if (__variableValue != null)
                        {
                            if (!(__variableValue is ZallaRen.Common.Enums.LineEndStyle))
                            {
                                // A variable value that is not already a LineEndStyle, for
                                // instance an int or a name, is converted to the enum before
                                // storing.
                                __variableValue = __converter.ChangeType(typeof(ZallaRen.Common.Enums.LineEndStyle), __variableValue);
                            }

                            __store.StoreProperty("AnchorLineEndStyle2", __variableValue);
                        }
                    }
                }
            }

            {
                // Apply variables to property "BalloonStyle"
                var __value = __store.GetProperty<string>("BalloonStyleSource");
                // Resolves BalloonStyle to its enum type through BalloonStyleSource.
                if (__value != null && __value.StartsWith("Variable\\", StringComparison.Ordinal))
                {
                    if (!__variables.TryGetValue(__value, out DocumentVariable __variable))
                    {
                        __store.StoreProperty("BalloonStyleSource", null);
                    }
                    else
                    {
                        var __variableValue = __variable.ValueFromField(typeof(ZallaRen.Common.Enums.BalloonStyle), null);
                        // When a found variable's field gives null, the store's BalloonStyle stays
                        // as it was and the source is kept.
                        if (__variableValue != null)
                        {
                            if (!(__variableValue is ZallaRen.Common.Enums.BalloonStyle))
                            {
                                __variableValue = __converter.ChangeType(typeof(ZallaRen.Common.Enums.BalloonStyle), __variableValue);
                            }

                            __store.StoreProperty("BalloonStyle", __variableValue);
                        }
                    }
                }
            }

            {
                // Apply variables to property "AnchorStyle"
                var __value = __store.GetProperty<string>("AnchorStyleSource");
                // AnchorStyle follows the same enum pattern as BalloonStyle.
                if (__value != null && __value.StartsWith("Variable\\", StringComparison.Ordinal))
                {
                    if (!__variables.TryGetValue(__value, out DocumentVariable __variable))
                    {
                        __store.StoreProperty("AnchorStyleSource", null);
                    }
                    else
                    {
                        var __variableValue = __variable.ValueFromField(typeof(ZallaRen.Common.Enums.AnchorStyle), null);
                        if (__variableValue != null)
                        {
                            if (!(__variableValue is ZallaRen.Common.Enums.AnchorStyle))
                            {
                                __variableValue = __converter.ChangeType(typeof(ZallaRen.Common.Enums.AnchorStyle), __variableValue);
                            }

                            __store.StoreProperty("AnchorStyle", __variableValue);
                        }
                    }
                }
            }

            {
                // Apply variables to property "AnchorBackgroundColor"
                var __value = __store.GetProperty<string>("AnchorBackgroundColorSource");
                // AnchorBackgroundColor, AnchorColor and AnchorLineColor each resolve to Color
                // through their own source, even when all three name the same variable.
                if (__value != null && __value.StartsWith("Variable\\", StringComparison.Ordinal))
                {
                    if (!__variables.TryGetValue(__value, out DocumentVariable __variable))
                    {
                        // A missing variable clears AnchorBackgroundColorSource; the stored
                        // background color is left unchanged.
                        __store.StoreProperty("AnchorBackgroundColorSource", null);
                    }
                    else
                    {
                        var __variableValue = __variable.ValueFromField(typeof(System.Windows.Media.Color), null);
                        if (__variableValue != null)
                        {
                            if (!(__variableValue is System.Windows.Media.Color))
                            {
                                __variableValue = __converter.ChangeType(typeof(System.Windows.Media.Color), __variableValue);
                            }

                            __store.StoreProperty("AnchorBackgroundColor", __variableValue);
                        }
                    }
                }
            }

            {
                // Apply variables to property "AnchorColor"
                var __value = __store.GetProperty<string>("AnchorColorSource");
                // AnchorColor resolves to Color like AnchorLineColor, but reads AnchorColorSource.
                if (__value != null && __value.StartsWith("Variable\\", StringComparison.Ordinal))
                {
                    if (!__variables.TryGetValue(__value, out DocumentVariable __variable))
                    {
                        __store.StoreProperty("AnchorColorSource", null);
                    }
                    else
                    {
                        var __variableValue = __variable.ValueFromField(typeof(System.Windows.Media.Color), null);
                        if (__variableValue != null)
                        {
                            if (!(__variableValue is System.Windows.Media.Color))
                            {
                                __variableValue = __converter.ChangeType(typeof(System.Windows.Media.Color), __variableValue);
                            }

                            __store.StoreProperty("AnchorColor", __variableValue);
                        }
                    }
                }
            }

            {
                // Apply variables to property "AnchorWidth"
                var __value = __store.GetProperty<string>("AnchorWidthSource");
                // AnchorWidth follows the double pattern of DistanceFromAnchor.
                if (__value != null && __value.StartsWith("Variable\\", StringComparison.Ordinal))
                {
                    if (!__variables.TryGetValue(__value, out DocumentVariable __variable))
                    {
                        __store.StoreProperty("AnchorWidthSource", null);
                    }
                    else
                    {
                        var __variableValue = __variable.ValueFromField(typeof(System.Double), null);
                        if (__variableValue != null)
                        {
                            if (!(__variableValue is System.Double))
                            {
                                __variableValue = __converter.ChangeType(typeof(System.Double), __variableValue);
                            }

                            __store.StoreProperty("AnchorWidth", __variableValue);
                        }
                    }
                }
            }

            {
                // Apply variables to property "AnchorPadding"
                var __value = __store.GetProperty<string>("AnchorPaddingSource");
                // AnchorPadding is the last property resolved; it also follows the double pattern.
                if (__value != null && __value.StartsWith("Variable\\", StringComparison.Ordinal))
                {
                    if (!__variables.TryGetValue(__value, out DocumentVariable __variable))
                    {
                        __store.StoreProperty("AnchorPaddingSource", null);
                    }
                    else
                    {
                        var __variableValue = __variable.ValueFromField(typeof(System.Double), null);
                        if (__variableValue != null)
                        {
                            if (!(__variableValue is System.Double))
                            {
                                __variableValue = __converter.ChangeType(typeof(System.Double), __variableValue);
                            }

                            // Last write of the pass. Unlike LoadRecordFromStoreGenerated, the
                            // method ends without any completion call.
                            __store.StoreProperty("AnchorPadding", __variableValue);
                        }
                    }
                }
            }

        }

        #endregion

        #region Load and save layout methods ---------------------------------------------

        /// <summary>
        /// Read properties from passed store, replacing content of current record.
        /// </summary>
        /// <param name="__store">Store to read from.</param>
        /// <param name="__converter">Converter employed when data conversion is required.</param>
        protected override void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
        {
            // Base properties are loaded first. After that, every value property here is assigned
            // from the store, a default or a literal, so earlier values on this object are
            // replaced; the only exception is a default provider that returns null.
            base.LoadRecordFromStoreGenerated(__store, __converter, __factory);
            
            // Load value from store
            {
                // Three-step lookup. A non-null store entry wins; otherwise, when this object
                // implements IPropertyDefault and reports a default for the name, that default is
                // used; otherwise the literal 10D. A stored boxed double is used directly, and any
                // other type, such as a string, goes through __converter.
                var __value = __store.GetPropertyObject("DistanceFromAnchor");
                if (__value != null)
                {
                    if (__value is System.Double __result)
                    {
                        DistanceFromAnchor = __result;
                    }
                    else
                    {
                        // Text or another numeric type in the store is converted to double. A
                        // conversion failure propagates and stops the load before the remaining
                        // properties and the completion call.
                        DistanceFromAnchor = __converter.ChangeType<System.Double>(__value);
                    }
                }
                else if (this is IPropertyDefault __defaults && __defaults.HasDefaultValue("DistanceFromAnchor"))
                {
                    // When HasDefaultValue is true but GetDefaultValue returns null, neither
                    // branch below runs, and DistanceFromAnchor keeps the value it had before the
                    // load rather than falling back to 10D.
                    var __default = __defaults.GetDefaultValue("DistanceFromAnchor");
                    if (__default is System.Double)
                    {
                        var __result = (System.Double)__default;
                        DistanceFromAnchor = __result;
                    }
                    else if (__default != null)
                    {
                        // A non-double default, such as a boxed int 12, is converted by
                        // __converter before it is assigned.
                        DistanceFromAnchor = __converter.ChangeType<System.Double>(__default);
                    }
                }
                else
                {
                    // Last resort; it repeats the field initializer and the attribute Default.
                    DistanceFromAnchor = 10D;
                }
            }


            // Load value from store
            {
                // AnchorLineColor uses the same three-step lookup, with Color as the target type.
                var __value = __store.GetPropertyObject("AnchorLineColor");
                if (__value != null)
                {
                    if (__value is System.Windows.Media.Color __result)
                    {
                        AnchorLineColor = __result;
                    }
                    else
                    {
                        AnchorLineColor = __converter.ChangeType<System.Windows.Media.Color>(__value);
                    }
                }
                else if (this is IPropertyDefault __defaults && __defaults.HasDefaultValue("AnchorLineColor"))
                {
                    var __default = __defaults.GetDefaultValue("AnchorLineColor");
                    if (__default is System.Windows.Media.Color)
                    {
                        var __result = (System.Windows.Media.Color)__default;
                        AnchorLineColor = __result;
                    }
                    else if (__default != null)
                    {
                        AnchorLineColor = __converter.ChangeType<System.Windows.Media.Color>(__default);
                    }
                }
                else
                {
                    // The fallback color is parsed from the text DarkGray by __converter rather
                    // than taken from Colors.DarkGray, so the result depends on how the converter
                    // parses color text.
                    AnchorLineColor = __converter.ChangeType<System.Windows.Media.Color>("DarkGray");
                }
            }

            // Load value from store
            {
                // AnchorLineWidth uses the double pattern with a last-resort value of 1D.
                var __value = __store.GetPropertyObject("AnchorLineWidth");
                if (__value != null)
                {
                    if (__value is System.Double __result)
                    {
                        AnchorLineWidth = __result;
                    }
                    else
                    {
                        AnchorLineWidth = __converter.ChangeType<System.Double>(__value);
                    }
                }
                else if (this is IPropertyDefault __defaults && __defaults.HasDefaultValue("AnchorLineWidth"))
                {
                    var __default = __defaults.GetDefaultValue("AnchorLineWidth");
                    if (__default is System.Double)
                    {
                        var __result = (System.Double)__default;
                        AnchorLineWidth = __result;
                    }
                    else if (__default != null)
                    {
                        AnchorLineWidth = __converter.ChangeType<System.Double>(__default);
                    }
                }
                else
                {
                    AnchorLineWidth = 1D;
                }
            }

            // Load value from store
            {
                var __value = __store.GetPropertyObject("AnchorLineEndStyle");
                if (__value != null)
                {
                    // Stored as a plain integer; an enum value or text found in the store is
                    // converted to Int32.
                    if (__value is System.Int32 __result)
                    {
                        AnchorLineEndStyle = __result;
                    }
                    else
                    {
                        AnchorLineEndStyle = __converter.ChangeType<System.Int32>(__value);
                    }
                }
                else if (this is IPropertyDefault __defaults && __defaults.HasDefaultValue("AnchorLineEndStyle"))
                {
                    var __default = __defaults.GetDefaultValue("AnchorLineEndStyle");
                    if (__default is System.Int32)
                    {
                        var __result = (System.Int32)__default;
                        AnchorLineEndStyle = __result;
                    }
                    else if (__default != null)
                    {
                        AnchorLineEndStyle = __converter.ChangeType<System.Int32>(__default);
                    }
                }
                else
                {
                    // Falls back to 0, matching the int field initializer and the attribute
                    // Default.
                    AnchorLineEndStyle = 0;
                }
            }

            // Load value from store
            {
                var __value = __store.GetPropertyObject("AnchorLineEndStyle2");
                if (__value != null)
                {
                    // AnchorLineEndStyle2 is loaded independently of the int AnchorLineEndStyle,
                    // so a store that holds only one of them sets the other through its default
                    // path.
                    if (__value is ZallaRen.Common.Enums.LineEndStyle __result)
                    {
                        AnchorLineEndStyle2 = __result;
                    }
                    else
                    {
                        AnchorLineEndStyle2 = __converter.ChangeType<ZallaRen.Common.Enums.LineEndStyle>(__value);
                    }
                }
                else if (this is IPropertyDefault __defaults && __defaults.HasDefaultValue("AnchorLineEndStyle2"))
                {
                    var __default = __defaults.GetDefaultValue("AnchorLineEndStyle2");
                    if (__default is ZallaRen.Common.Enums.LineEndStyle)
                    {
                        var __result = (ZallaRen.Common.Enums.LineEndStyle)__default;
                        AnchorLineEndStyle2 = __result;
                    }
                    else if (__default != null)
                    {
                        AnchorLineEndStyle2 = __converter.ChangeType<ZallaRen.Common.Enums.LineEndStyle>(__default);
                    }
                }
                else
                {
                    // Falls back to LineEndStyle.None, which is then what both interface end-style
                    // members return.
                    AnchorLineEndStyle2 = ZallaRen.Common.Enums.LineEndStyle.None;
                }
            }

            // Load value from store
            {
                // BalloonStyle is loaded through the same three-step lookup with its enum type.
                var __value = __store.GetPropertyObject("BalloonStyle");
                if (__value != null)
                {
                    if (__value is ZallaRen.Common.Enums.BalloonStyle __result)
                    {
                        BalloonStyle = __result;
                    }
                    else
                    {
                        BalloonStyle = __converter.ChangeType<ZallaRen.Common.Enums.BalloonStyle>(__value);
                    }
                }
                else if (this is IPropertyDefault __defaults && __defaults.HasDefaultValue("BalloonStyle"))
                {
                    var __default = __defaults.GetDefaultValue("BalloonStyle");
                    if (__default is ZallaRen.Common.Enums.BalloonStyle)
                    {
                        var __result = (ZallaRen.Common.Enums.BalloonStyle)__default;
                        BalloonStyle = __result;
                    }
                    else if (__default != null)
                    {
                        BalloonStyle = __converter.ChangeType<ZallaRen.Common.Enums.BalloonStyle>(__default);
                    }
                }
                else
                {
                    BalloonStyle = ZallaRen.Common.Enums.BalloonStyle.Balloon;
                }
            }

            // Load value from store
            {
                // AnchorStyle is loaded through the same three-step lookup.
                var __value = __store.GetPropertyObject("AnchorStyle");
                if (__value != null)
                {
                    if (__value is ZallaRen.Common.Enums.AnchorStyle __result)
                    {
                        AnchorStyle = __result;
                    }
                    else
                    {
                        AnchorStyle = __converter.ChangeType<ZallaRen.Common.Enums.AnchorStyle>(__value);
                    }
                }
                else if (this is IPropertyDefault __defaults && __defaults.HasDefaultValue("AnchorStyle"))
                {
                    var __default = __defaults.GetDefaultValue("AnchorStyle");
                    if (__default is ZallaRen.Common.Enums.AnchorStyle)
                    {
                        var __result = (ZallaRen.Common.Enums.AnchorStyle)__default;
                        AnchorStyle = __result;
                    }
                    else if (__default != null)
                    {
                        AnchorStyle = __converter.ChangeType<ZallaRen.Common.Enums.AnchorStyle>(__default);
                    }
                }
                else
                {
                    // Circle is the last-resort anchor shape.
                    AnchorStyle = ZallaRen.Common.Enums.AnchorStyle.Circle;
                }
            }

            // Load value from store
            {
                // AnchorBackgroundColor is loaded like AnchorLineColor but has its own text
                // fallback.
                var __value = __store.GetPropertyObject("AnchorBackgroundColor");
                if (__value != null)
                {
                    if (__value is System.Windows.Media.Color __result)
                    {
                        AnchorBackgroundColor = __result;
                    }
                    else
                    {
                        AnchorBackgroundColor = __converter.ChangeType<System.Windows.Media.Color>(__value);
                    }
                }
                else if (this is IPropertyDefault __defaults && __defaults.HasDefaultValue("AnchorBackgroundColor"))
                {
                    var __default = __defaults.GetDefaultValue("AnchorBackgroundColor");
                    if (__default is System.Windows.Media.Color)
                    {
                        var __result = (System.Windows.Media.Color)__default;
                        AnchorBackgroundColor = __result;
                    }
                    else if (__default != null)
                    {
                        AnchorBackgroundColor = __converter.ChangeType<System.Windows.Media.Color>(__default);
                    }
                }
                else
                {
                    // Text fallback for the anchor background, converted by __converter. The field
                    // initializer uses Color.FromArgb(12, 0, 0, 0) instead, so the two starting
                    // points come from different code paths.
                    AnchorBackgroundColor = __converter.ChangeType<System.Windows.Media.Color>("#0C000000");
                }
            }

            // Load value from store
            {
                // AnchorColor uses the same lookup and the same DarkGray text fallback as
                // AnchorLineColor.
                var __value = __store.GetPropertyObject("AnchorColor");
                if (__value != null)
                {
                    if (__value is System.Windows.Media.Color __result)
                    {
                        AnchorColor = __result;
                    }
                    else
                    {
                        AnchorColor = __converter.ChangeType<System.Windows.Media.Color>(__value);
                    }
                }
                else if (this is IPropertyDefault __defaults && __defaults.HasDefaultValue("AnchorColor"))
                {
                    var __default = __defaults.GetDefaultValue("AnchorColor");
                    if (__default is System.Windows.Media.Color)
                    {
                        var __result = (System.Windows.Media.Color)__default;
                        AnchorColor = __result;
                    }
                    else if (__default != null)
                    {
                        AnchorColor = __converter.ChangeType<System.Windows.Media.Color>(__default);
                    }
                }
                else
                {
                    AnchorColor = __converter.ChangeType<System.Windows.Media.Color>("DarkGray");
                }
            }

            // Load value from store
            {
                // AnchorWidth uses the double pattern with a last-resort value of 1D.
                var __value = __store.GetPropertyObject("AnchorWidth");
                if (__value != null)
                {
                    if (__value is System.Double __result)
                    {
                        AnchorWidth = __result;
                    }
                    else
                    {
                        AnchorWidth = __converter.ChangeType<System.Double>(__value);
                    }
                }
                else if (this is IPropertyDefault __defaults && __defaults.HasDefaultValue("AnchorWidth"))
                {
                    var __default = __defaults.GetDefaultValue("AnchorWidth");
                    if (__default is System.Double)
                    {
                        var __result = (System.Double)__default;
                        AnchorWidth = __result;
                    }
                    else if (__default != null)
                    {
                        AnchorWidth = __converter.ChangeType<System.Double>(__default);
                    }
                }
                else
                {
                    AnchorWidth = 1D;
                }
            }

            // Load value from store
            {
                // AnchorPadding uses the double pattern with a last-resort value of 10D.
                var __value = __store.GetPropertyObject("AnchorPadding");
                if (__value != null)
                {
                    if (__value is System.Double __result)
                    {
                        AnchorPadding = __result;
                    }
                    else
                    {
                        AnchorPadding = __converter.ChangeType<System.Double>(__value);
                    }
                }
                else if (this is IPropertyDefault __defaults && __defaults.HasDefaultValue("AnchorPadding"))
                {
                    var __default = __defaults.GetDefaultValue("AnchorPadding");
                    if (__default is System.Double)
                    {
                        var __result = (System.Double)__default;
                        AnchorPadding = __result;
                    }
                    else if (__default != null)
                    {
                        AnchorPadding = __converter.ChangeType<System.Double>(__default);
                    }
                }
                else
                {
                    AnchorPadding = 10D;
                }
            }

            // Load value from store
            {
                // Sources are loaded after all values and have no default lookup. A missing entry
                // sets the source to null, so loading a store without a source removes any
                // variable binding this object held. A non-string entry is converted to string by
                // __converter.
                var __value = __store.GetPropertyObject("DistanceFromAnchorSource");
                if (__value != null)
                {
                    if (__value is System.String __result)
                    {
                        DistanceFromAnchorSource = __result;
                    }
                    else
                    {
                        DistanceFromAnchorSource = __converter.ChangeType<System.String>(__value);
                    }
                }
                else
                {
                    // Null here means ApplyVariablesGenerated will skip DistanceFromAnchor for
                    // this record.
                    DistanceFromAnchorSource = null;
                }
            }

            // Load value from store
            {
                var __value = __store.GetPropertyObject("AnchorLineColorSource");
                if (__value != null)
                {
                    if (__value is System.String __result)
                    {
                        AnchorLineColorSource = __result;
                    }
                    else
                    {
                        AnchorLineColorSource = __converter.ChangeType<System.String>(__value);
                    }
                }
                else
                {
                    AnchorLineColorSource = null;
                }
            }

            // Load value from store
            {
                var __value = __store.GetPropertyObject("AnchorLineWidthSource");
                if (__value != null)
                {
                    if (__value is System.String __result)
                    {
                        AnchorLineWidthSource = __result;
                    }
                    else
                    {
                        AnchorLineWidthSource = __converter.ChangeType<System.String>(__value);
                    }
                }
                else
                {
                    AnchorLineWidthSource = null;
                }
            }

            // Load value from store
            {
                // The source for the int end style, kept separate from AnchorLineEndStyle2Source
                // below.
                var __value = __store.GetPropertyObject("AnchorLineEndStyleSource");
                if (__value != null)
                {
                    if (__value is System.String __result)
                    {
                        AnchorLineEndStyleSource = __result;
                    }
                    else
                    {
                        AnchorLineEndStyleSource = __converter.ChangeType<System.String>(__value);
                    }
                }
                else
                {
                    AnchorLineEndStyleSource = null;
                }
            }

            // Load value from store
            {
                var __value = __store.GetPropertyObject("AnchorLineEndStyle2Source");
                if (__value != null)
                {
                    if (__value is System.String __result)
                    {
                        AnchorLineEndStyle2Source = __result;
                    }
                    else
                    {
                        AnchorLineEndStyle2Source = __converter.ChangeType<System.String>(__value);
                    }
                }
                else
                {
                    AnchorLineEndStyle2Source = null;
                }
            }

            // Load value from store
            {
                // BalloonStyleSource is loaded like every other source: the stored string, or
                // null.
                var __value = __store.GetPropertyObject("BalloonStyleSource");
                if (__value != null)
                {
                    if (__value is System.String __result)
                    {
                        BalloonStyleSource = __result;
                    }
                    else
                    {
                        BalloonStyleSource = __converter.ChangeType<System.String>(__value);
                    }
                }
                else
                {
                    BalloonStyleSource = null;
                }
            }

            // Load value from store
            {
                var __value = __store.GetPropertyObject("AnchorStyleSource");
                if (__value != null)
                {
                    if (__value is System.String __result)
                    {
                        AnchorStyleSource = __result;
                    }
                    else
                    {
                        AnchorStyleSource = __converter.ChangeType<System.String>(__value);
                    }
                }
                else
                {
                    AnchorStyleSource = null;
                }
            }

            // Load value from store
            {
                var __value = __store.GetPropertyObject("AnchorBackgroundColorSource");
                if (__value != null)
                {
                    if (__value is System.String __result)
                    {
                        AnchorBackgroundColorSource = __result;
                    }
                    else
                    {
                        AnchorBackgroundColorSource = __converter.ChangeType<System.String>(__value);
                    }
                }
                else
                {
                    AnchorBackgroundColorSource = null;
                }
            }

            // Load value from store
            {
                var __value = __store.GetPropertyObject("AnchorColorSource");
                if (__value != null)
                {
                    if (__value is System.String __result)
                    {
                        AnchorColorSource = __result;
                    }
                    else
                    {
                        AnchorColorSource = __converter.ChangeType<System.String>(__value);
                    }
                }
                else
                {
                    AnchorColorSource = null;
                }
            }

            // Load value from store
            {
                var __value = __store.GetPropertyObject("AnchorWidthSource");
                if (__value != null)
                {
                    if (__value is System.String __result)
                    {
                        AnchorWidthSource = __result;
                    }
                    else
                    {
                        AnchorWidthSource = __converter.ChangeType<System.String>(__value);
                    }
                }
                else
                {
                    AnchorWidthSource = null;
                }
            }

            // Load value from store
            {
                var __value = __store.GetPropertyObject("AnchorPaddingSource");
                if (__value != null)
                {
                    if (__value is System.String __result)
                    {
                        AnchorPaddingSource = __result;
                    }
                    else
                    {
                        AnchorPaddingSource = __converter.ChangeType<System.String>(__value);
                    }
                }
                else
                {
                    // The completion call that follows runs only when this object implements
                    // IManuscriptPropertiesState. It runs after every value and source has been
                    // set, so it sees the full loaded state; an exception thrown earlier by the
                    // converter skips it.
                    AnchorPaddingSource = null;
                }
            }

            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }

        #endregion

        /// <summary>
        /// Storage for DistanceFromAnchorSource property. See DistanceFromAnchorSource property for description.
        /// </summary>
		private string m_distanceFromAnchorSource;
        
        /// <summary>
        /// Name of variable containing the Distance From Anchor.
        /// </summary>
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new [] { "DistanceFromAnchor" })]
		public string DistanceFromAnchorSource 
		{
            // Holds the variable key, such as Variable\Gap, that ApplyVariablesGenerated looks up
            // for DistanceFromAnchor.
            get { return m_distanceFromAnchorSource; }
            // Source setters use SetProperty, while the value setters use UpdateProperty.
            set { SetProperty(ref m_distanceFromAnchorSource, value); }
        } 

        /// <summary>
        /// Storage for AnchorLineColorSource property. See AnchorLineColorSource property for description.
        /// </summary>
		private string m_anchorLineColorSource;
        
        /// <summary>
        /// Name of variable containing the Anchor Line Colour.
        /// </summary>
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new [] { "AnchorLineColor" })]
		public string AnchorLineColorSource 
		{
            // The attribute's VariableTargets ties this source to AnchorLineColor.
            // ApplyVariablesGenerated uses its own hard-coded name pair and does not read the
            // attribute, so the two must be kept in step by hand.
            get { return m_anchorLineColorSource; }
            set { SetProperty(ref m_anchorLineColorSource, value); }
        } 

        /// <summary>
        /// Storage for AnchorLineWidthSource property. See AnchorLineWidthSource property for description.
        /// </summary>
		private string m_anchorLineWidthSource;
        
        /// <summary>
        /// Name of variable containing the Anchor Line Width.
        /// </summary>
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new [] { "AnchorLineWidth" })]
		public string AnchorLineWidthSource 
		{
            // Targets AnchorLineWidth only, not AnchorWidth.
            get { return m_anchorLineWidthSource; }
            set { SetProperty(ref m_anchorLineWidthSource, value); }
        } 

        /// <summary>
        /// Storage for AnchorLineEndStyleSource property. See AnchorLineEndStyleSource property for description.
        /// </summary>
		private string m_anchorLineEndStyleSource;
        
        /// <summary>
        /// Name of variable containing the Anchor line end style.
        /// </summary>
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new [] { "AnchorLineEndStyle" })]
		public string AnchorLineEndStyleSource 
		{
            // Targets the int AnchorLineEndStyle, not the enum AnchorLineEndStyle2 that the
            // interfaces expose.
            get { return m_anchorLineEndStyleSource; }
            set { SetProperty(ref m_anchorLineEndStyleSource, value); }
        } 

        /// <summary>
        /// Storage for AnchorLineEndStyle2Source property. See AnchorLineEndStyle2Source property for description.
        /// </summary>
		private string m_anchorLineEndStyle2Source;
        
        /// <summary>
        /// Name of variable containing the Anchor Line End Style.
        /// </summary>
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new [] { "AnchorLineEndStyle2" })]
		public string AnchorLineEndStyle2Source 
		{
            // Targets AnchorLineEndStyle2, the enum end style the interface members return.
            get { return m_anchorLineEndStyle2Source; }
            set { SetProperty(ref m_anchorLineEndStyle2Source, value); }
        } 

        /// <summary>
        /// Backing field for BalloonStyleSource. It starts null like the other source fields, and
        /// null means no variable binding.
        /// </summary>
        private string m_balloonStyleSource;
        
        /// <summary>
        /// Name of variable containing the Balloon Style.
        /// </summary>
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new [] { "BalloonStyle" })]
		public string BalloonStyleSource 
		{
            // Returns the stored name; it is set to null when ApplyVariablesGenerated finds no
            // matching variable.
            get { return m_balloonStyleSource; }
            set { SetProperty(ref m_balloonStyleSource, value); }
        } 

        /// <summary>
        /// Storage for AnchorStyleSource property. See AnchorStyleSource property for description.
        /// </summary>
		private string m_anchorStyleSource;
        
        /// <summary>
        /// Name of variable containing the Anchor Style.
        /// </summary>
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new [] { "AnchorStyle" })]
		public string AnchorStyleSource 
		{
            // Targets AnchorStyle; the enum conversion happens in ApplyVariablesGenerated, not
            // here.
            get { return m_anchorStyleSource; }
            set { SetProperty(ref m_anchorStyleSource, value); }
        } 

        /// <summary>
        /// Storage for AnchorBackgroundColorSource property. See AnchorBackgroundColorSource property for description.
        /// </summary>
		private string m_anchorBackgroundColorSource;
        
        /// <summary>
        /// Name of variable containing the Anchor Background Color.
        /// </summary>
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new [] { "AnchorBackgroundColor" })]
		public string AnchorBackgroundColorSource 
		{
            // Targets AnchorBackgroundColor only, even if AnchorColorSource names the same
            // variable.
            get { return m_anchorBackgroundColorSource; }
            set { SetProperty(ref m_anchorBackgroundColorSource, value); }
        } 

        /// <summary>
        /// Storage for AnchorColorSource property. See AnchorColorSource property for description.
        /// </summary>
		private string m_anchorColorSource;
        
        /// <summary>
        /// Name of variable containing the Anchor Color.
        /// </summary>
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new [] { "AnchorColor" })]
		public string AnchorColorSource 
		{
            // Targets AnchorColor; AnchorLineColor has its own source.
            get { return m_anchorColorSource; }
            set { SetProperty(ref m_anchorColorSource, value); }
        } 

        /// <summary>
        /// Storage for AnchorWidthSource property. See AnchorWidthSource property for description.
        /// </summary>
		private string m_anchorWidthSource;
        
        /// <summary>
        /// Name of variable containing the AnchorWidth Source.
        /// </summary>
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new [] { "AnchorWidth" })]
		public string AnchorWidthSource 
		{
            // Targets AnchorWidth, not AnchorLineWidth.
            get { return m_anchorWidthSource; }
            set { SetProperty(ref m_anchorWidthSource, value); }
        } 

        /// <summary>
        /// Storage for AnchorPaddingSource property. See AnchorPaddingSource property for description.
        /// </summary>
		private string m_anchorPaddingSource;
        
        /// <summary>
        /// Name of variable containing the Anchor Padding.
        /// </summary>
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new [] { "AnchorPadding" })]
		public string AnchorPaddingSource 
		{
            // Targets AnchorPadding, the last of the eleven bindings.
            get { return m_anchorPaddingSource; }
            // Any text not starting with Variable\ is kept as set but ignored by
            // ApplyVariablesGenerated.
            set { SetProperty(ref m_anchorPaddingSource, value); }
        } 

    }
}
