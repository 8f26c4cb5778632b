/*
 * Describes a subtitle's text settings on top of TextProperties: centered text alignment, an
 * orientation, a vertical alignment, two pinning flags, and two source strings that can bind
 * orientation and vertical alignment to document variables. The default orientation and optional
 * default text are fixed at construction and exposed through HasDefaultValue and GetDefaultValue,
 * which the store loader consults when a property is missing. ApplyTo copies the inherited and
 * then the subtitle properties, subject to a filter. The registered variable handler turns
 * "Variable\" source names into values and writes them back into the store under the Orientation
 * and VerticalAlignment keys that the loader reads.
 */
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;
using System.Windows;
using System.Windows.Controls;

using ZallaRen.Common;
using ZallaRen.Common.Extensions;

using JetBrains.Annotations;

namespace ZallaRen.AnalyticsProperties.Analyses.Common
{
#pragma warning disable 3021

    /// <summary>
    /// The constructors fix centered text alignment and the two defaults; the settable properties
    /// are filled by the loader, by ApplyTo or by direct sets.
    /// </summary>
    [ManuscriptGenerator]
    [CLSCompliant(false)]
    public class SubtitleProperties : TextProperties
    {
        #region Fields

        /// <summary>
        /// Backing fields are written only through their properties, so UpdateProperty sees each
        /// change.
        /// </summary>
        private Orientation m_orientation;
        private VerticalAlignment m_verticalAlignment;

        /// <summary>
        /// Pinning flags, stored separately from the values they qualify.
        /// </summary>
        private bool m_useCustomOrientation;
        private bool m_useCustomVerticalAlignment;

        #endregion

        /// <summary>
        /// Parameterless constructor for JSON: horizontal default, new font, no default text. A
        /// call with no arguments binds here rather than to the optional-parameter overload,
        /// because C# prefers the candidate that needs no default arguments; both produce the same
        /// state.
        /// </summary>
        [JsonConstructor]
        public SubtitleProperties()
            : this(Orientation.Horizontal, new FontProperties(), null)
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="defaultText">Default text.</param>
        public SubtitleProperties(string defaultText = null)
            : this(Orientation.Horizontal, new FontProperties(), defaultText)
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="defaultOrientation">Default orientation.</param>
        /// <param name="defaultText">Default text.</param>
        public SubtitleProperties(Orientation defaultOrientation, string defaultText = null)
            : this(defaultOrientation, new FontProperties(), defaultText)
        {
        }

        /// <summary>
        /// Every public constructor ends here; the base always receives TextAlignment.Center,
        /// whatever orientation is requested.
        /// </summary>
        protected SubtitleProperties(Orientation defaultOrientation, FontProperties font, string defaultText = null)
            : base(font, TextAlignment.Center)
        {
            // Only the default is recorded; Orientation itself gets that value later, through
            // GetDefaultValue, when a load finds no stored orientation.
            this.DefaultOrientation = defaultOrientation;
            // A null default text makes the Text default fall through to the base, as the two
            // default methods below show.
            this.DefaultText = defaultText;
        }
        #region SubtitleProperties properties

        /// <summary>
        /// Gets/sets the direction of the text and align.
        /// </summary>
        [ManuscriptProperty("Orientation")]
        public Orientation Orientation
        {
            get { return this.m_orientation; }
            set { this.UpdateProperty(ref this.m_orientation, value); }
        }

        /// <summary>
        /// Gets the default direction of the text.
        /// </summary>
        public Orientation DefaultOrientation { get; }

        /// <summary>
        /// Gets/sets the vertical alignment.
        /// </summary>
        [ManuscriptProperty("Vertical alignment", Default = VerticalAlignment.Center)]
        public VerticalAlignment VerticalAlignment
        {
            get { return this.m_verticalAlignment; }
            set { this.UpdateProperty(ref this.m_verticalAlignment, value); }
        }

        /// <inheritdoc />
        public override bool HasDefaultValue(string propertyName)
        {
            // Must stay in step with GetDefaultValue: the loader calls GetDefaultValue only for
            // names this method reports.
            switch (propertyName)
            {
                case nameof(this.TextMode):
                case nameof(this.Orientation):
                    // TextMode and Orientation always report a default here, whatever the base
                    // says.
                    return true;

                case nameof(this.Text):
                    // Text has a local default only when default text was given; otherwise the
                    // break below hands the question to the base.
                    if (this.DefaultText != null)
                    {
                        return true;
                    }

                    break;
            }

            // Any other name, VerticalAlignment included, is answered by the base.
            return base.HasDefaultValue(propertyName);
        }
        /// <inheritdoc />
        public override object GetDefaultValue(string propertyName)
        {
            switch (propertyName)
            {
                case nameof(this.TextMode):
                    // TextMode defaults to Custom for subtitles, overriding any base default.
                    return TextMode.Custom;

                case nameof(this.Orientation):
                    // The default orientation comes from the value fixed at construction, for
                    // example Horizontal from the parameterless constructor.
                    return this.DefaultOrientation;

                case nameof(this.Text):

                    // With null default text the switch breaks and the base supplies the Text
                    // default, mirroring HasDefaultValue.
                    if (this.DefaultText != null)
                    {
                        return this.DefaultText;
                    }

                    break;
            }

            return base.GetDefaultValue(propertyName);
        }
        /// <summary>
        /// Gets/sets a flag indicating if the caption should be in a custom direction .
        /// </summary>
        [ManuscriptProperty("Use custom orientation", Default = false, IsPinning = true)]
        public bool UseCustomOrientation
        {
            get { return this.m_useCustomOrientation; }
            set { this.UpdateProperty(ref this.m_useCustomOrientation, value); }
        }

        /// <summary>
        /// Gets/sets a flag indicating if the caption should be in a custom vertical alignment.
        /// </summary>
        [ManuscriptProperty("Use custom vertical alignment", Default = false, IsPinning = true)]
        public bool UseCustomVerticalAlignment
        {
            get { return this.m_useCustomVerticalAlignment; }
            set { this.UpdateProperty(ref this.m_useCustomVerticalAlignment, value); }
        }

        /// <summary>
        /// Gets the default text of this object.
        /// </summary>
        [JsonPropertyName("defaultText")]
        public string DefaultText { get; }
        #endregion

        #region Constructors

        [UsedImplicitly]
        static SubtitleProperties()
        {
            // Registered once per type by the static constructor, so the variable handler is in
            // place before any instance is used.
            ManuscriptUtilities.RegisterApplyVariables<SubtitleProperties>(ApplyVariablesGenerated);
        }
        #endregion

        #region ManuscriptPropertiesBase Members

        /// <inheritdoc />
        public override void ApplyTo(TextProperties target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
        {
            // A null target is rejected before anything is copied.
            if (target == null)
                throw new ArgumentNullException(nameof(target));
            // Inherited properties are copied first; a target that is a plain TextProperties stops
            // after that step.
            base.ApplyTo(target, recordFactory, filter);
            if (!(target is SubtitleProperties properties))
                return;
            // Each copy is gated separately: a null filter copies all six, otherwise the filter is
            // asked with this instance and the property name.
            if (filter == null || filter(this, nameof(SubtitleProperties.Orientation)))
                properties.Orientation = this.Orientation;
            if (filter == null || filter(this, nameof(SubtitleProperties.VerticalAlignment)))
                properties.VerticalAlignment = this.VerticalAlignment;
            if (filter == null || filter(this, nameof(SubtitleProperties.UseCustomOrientation)))
                properties.UseCustomOrientation = this.UseCustomOrientation;
            if (filter == null || filter(this, nameof(SubtitleProperties.UseCustomVerticalAlignment)))
                properties.UseCustomVerticalAlignment = this.UseCustomVerticalAlignment;
            // The source strings are copied too, so the target keeps the same variable bindings;
            // DefaultOrientation and DefaultText are get-only and stay as the target was built.
            if (filter == null || filter(this, nameof(SubtitleProperties.OrientationSource)))
                properties.OrientationSource = this.OrientationSource;
            if (filter == null || filter(this, nameof(SubtitleProperties.VerticalAlignmentSource)))
                properties.VerticalAlignmentSource = this.VerticalAlignmentSource;
        }
        #endregion

        #region AnalyticsPropertiesWpfGenerator Members

        /// <summary>
        /// Applies the variables to the settings.
        /// </summary>
        /// <param name="store">the store which is using this.</param>
        /// <param name="vars">the variables</param>
        /// <param name="converter">the converter.</param>
        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase store, IReadOnlyDictionary<string, Analyses.DocumentVariable> vars, IConverter converter)
        {
            // The inherited variable-backed properties are resolved first, through the
            // TextProperties registration.
            ManuscriptUtilities.ApplyVariables(typeof(TextProperties), store, vars, converter);

            // The handler is static, so it reads the source from the store it is given, not from
            // an instance field.
            string s = store.GetProperty<string>("OrientationSource");
            if (s != null)
            {
                // Only sources with the ordinal prefix "Variable\" are resolved; any other
                // non-null source is left alone.
                if (s.StartsWith(@"Variable\", StringComparison.Ordinal))
                {
                    // The whole source string, prefix included, is the key into the variables.
                    if (!vars.TryGetValue(s, out var deval))
                    {
                        // An unknown variable clears the source in the store and leaves any stored
                        // orientation as it was.
                        store.StoreProperty(nameof(OrientationSource), null);
                    }
                    else
                    {
                        // The variable is asked for a value typed for Orientation; a null result
                        // leaves the store unchanged.
                        object o = deval.ValueFromField(typeof(Orientation), null);
                        if (o != null)
                        {
                            // A value of another type is converted before it is stored, so the
                            // loader's type check on Orientation usually finds an Orientation.
                            if (!(o is Orientation))
                                o = converter.ChangeType(typeof(Orientation), o);
                            // The resolved value goes into the store under the Orientation key,
                            // which LoadRecordFromStoreGenerated reads.
                            store.StoreProperty(nameof(Orientation), o);
                        }
                    }
                }
            }

            // The same resolution as for orientation, applied to vertical alignment.
            s = store.GetProperty<string>("VerticalAlignmentSource");
            if (s != null)
            {
                if (s.StartsWith(@"Variable\", StringComparison.Ordinal))
                {
                    if (!vars.TryGetValue(s, out var deval))
                    {
                        store.StoreProperty(nameof(VerticalAlignmentSource), null);
                        // This branch is the last step of the method, so returning here leaves
                        // nothing else unprocessed.
                        return;
                    }
                    object o = deval.ValueFromField(typeof(VerticalAlignment), null);
                    if (o != null)
                    {
                        if (!(o is VerticalAlignment))
                            o = converter.ChangeType(typeof(VerticalAlignment), o);
                        // The converted alignment is written under the VerticalAlignment key for
                        // the loader.
                        store.StoreProperty(nameof(VerticalAlignment), o);
                    }
                }
            }

        }

        #endregion

        #region ManuscriptPropertiesBase Overrides

        protected override void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store,
            IConverter __converter, IRecordFactory __factory)
        {
            // Inherited properties load first; each property below then takes the stored value, a
            // default, or a fallback.
            base.LoadRecordFromStoreGenerated(__store, __converter, __factory);

            var __pOrientation = __store.GetPropertyObject("Orientation");
            if (__pOrientation != null)
            {
                if (__pOrientation is Orientation)
                {
                    this.Orientation = (Orientation)__pOrientation;
                }
                else
                {
                    // A stored non-Orientation value, for example a string, is converted rather
                    // than cast.
                    this.Orientation = __converter.ChangeType<Orientation>(__pOrientation);
                }
            }
            else
            {
                // Because HasDefaultValue always reports Orientation here, the default branch
                // normally supplies DefaultOrientation; a null default would leave the property
                // unchanged.
                if (this is IPropertyDefault && ((IPropertyDefault)this).HasDefaultValue("Orientation"))
                {
                    var def = ((IPropertyDefault)this).GetDefaultValue("Orientation");
                    if (def is Orientation)
                    {
                        this.Orientation = (Orientation)def;
                    }
                    else if (def != null)
                    {
                        this.Orientation = __converter.ChangeType<Orientation>(def);
                    }
                }
                else
                {
                    // Reached only when no default is reported, for instance through an override;
                    // the converter builds the value.
                    this.Orientation = (Orientation)__converter.CreateType(typeof(Orientation));
                }
            }

            var __pVerticalAlignment = __store.GetPropertyObject("VerticalAlignment");
            if (__pVerticalAlignment != null)
            {
                if (__pVerticalAlignment is VerticalAlignment)
                {
                    this.VerticalAlignment = (VerticalAlignment)__pVerticalAlignment;
                }
                else
                {
                    this.VerticalAlignment = __converter.ChangeType<VerticalAlignment>(__pVerticalAlignment);
                }
            }
            else
            {
                // VerticalAlignment has no local default, so this depends on the base's
                // HasDefaultValue.
                if (this is IPropertyDefault && ((IPropertyDefault)this).HasDefaultValue("VerticalAlignment"))
                {
                    var def = ((IPropertyDefault)this).GetDefaultValue("VerticalAlignment");
                    if (def is VerticalAlignment)
                    {
                        this.VerticalAlignment = (VerticalAlignment)def;
                    }
                    else if (def != null)
                    {
                        this.VerticalAlignment = __converter.ChangeType<VerticalAlignment>(def);
                    }
                }
                else
                {
                    // With no default reported, the fallback is Center, matching the attribute's
                    // Default.
                    this.VerticalAlignment = (VerticalAlignment)VerticalAlignment.Center;
                }
            }

            var __pUseCustomOrientation = __store.GetPropertyObject("UseCustomOrientation");
            if (__pUseCustomOrientation != null)
            {
                if (__pUseCustomOrientation is bool)
                {
                    this.UseCustomOrientation = (bool)__pUseCustomOrientation;
                }
                else
                {
                    this.UseCustomOrientation = __converter.ChangeType<bool>(__pUseCustomOrientation);
                }
            }
            else
            {
                if (this is IPropertyDefault && ((IPropertyDefault)this).HasDefaultValue("UseCustomOrientation"))
                {
                    var def = ((IPropertyDefault)this).GetDefaultValue("UseCustomOrientation");
                    if (def is bool)
                    {
                        this.UseCustomOrientation = (bool)def;
                    }
                    else if (def != null)
                    {
                        this.UseCustomOrientation = __converter.ChangeType<bool>(def);
                    }
                }
                else
                {
                    // The pinning flags fall back to false, as their attributes declare.
                    this.UseCustomOrientation = (bool)false;
                }
            }

            var __pUseCustomVerticalAlignment = __store.GetPropertyObject("UseCustomVerticalAlignment");
            if (__pUseCustomVerticalAlignment != null)
            {
                if (__pUseCustomVerticalAlignment is bool)
                {
                    this.UseCustomVerticalAlignment = (bool)__pUseCustomVerticalAlignment;
                }
                else
                {
                    this.UseCustomVerticalAlignment = __converter.ChangeType<bool>(__pUseCustomVerticalAlignment);
                }
            }
            else
            {
                if (this is IPropertyDefault && ((IPropertyDefault)this).HasDefaultValue("UseCustomVerticalAlignment"))
                {
                    var def = ((IPropertyDefault)this).GetDefaultValue("UseCustomVerticalAlignment");
                    if (def is bool)
                    {
                        this.UseCustomVerticalAlignment = (bool)def;
                    }
                    else if (def != null)
                    {
                        this.UseCustomVerticalAlignment = __converter.ChangeType<bool>(def);
                    }
                }
                else
                {
                    this.UseCustomVerticalAlignment = (bool)false;
                }
            }

            // The sources differ from the other properties: there is no default lookup, and a
            // missing entry sets them to null.
            var __pOrientationSource = __store.GetPropertyObject("OrientationSource");
            if (__pOrientationSource != null)
            {
                // A string is taken as is; any other stored object goes through the converter.
                var str = __pOrientationSource as string;
                if (str != null)
                {
                    this.OrientationSource = str;
                }
                else
                {
                    this.OrientationSource = __converter.ChangeType<string>(__pOrientationSource);
                }
            }
            else
            {
                this.OrientationSource = null;
            }

            var __pVerticalAlignmentSource = __store.GetPropertyObject("VerticalAlignmentSource");
            if (__pVerticalAlignmentSource != null)
            {
                var str = __pVerticalAlignmentSource as string;
                if (str != null)
                {
                    this.VerticalAlignmentSource = str;
                }
                else
                {
                    this.VerticalAlignmentSource = __converter.ChangeType<string>(__pVerticalAlignmentSource);
                }
            }
            else
            {
                this.VerticalAlignmentSource = null;
            }

            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }
        #endregion

        #region Source variable support
        /// <summary>
        /// Backing field for the orientation source; null means no variable binding.
        /// </summary>
        private string m_orientationSource;
        /// <summary>
        /// Gets/sets the source for <see cref="Orientation"/>
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { nameof(Orientation) })]
        public string OrientationSource
        {
            get { return this.m_orientationSource; }
            // Source strings are written with SetProperty, unlike the value properties, which use
            // UpdateProperty.
            set { this.SetProperty(ref this.m_orientationSource, value); }
        }

        private string m_verticalAlignmentSource;
        /// <summary>
        /// Gets/sets the source for <see cref="VerticalAlignment"/>
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { nameof(VerticalAlignment) })]
        public string VerticalAlignmentSource
        {
            get { return this.m_verticalAlignmentSource; }
            // Holds a "Variable\" name that the variable handler resolves into VerticalAlignment.
            set { this.SetProperty(ref this.m_verticalAlignmentSource, value); }
        }
        #endregion
    }
}
