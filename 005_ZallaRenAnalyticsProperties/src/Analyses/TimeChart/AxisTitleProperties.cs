/*
 * Holds an axis title's font, alignment, location and distance settings for a time chart, each of
 * the last three paired with an optional variable-source string. ApplyTo copies them onto another
 * instance. ApplyVariablesGenerated resolves source strings against document variables into the
 * property store. LoadRecordFromStoreGenerated then reads the store back into the properties,
 * falling back to defaults. The static constructor registers ApplyVariablesGenerated with
 * ManuscriptUtilities, so variable resolution for this type runs through that registration rather
 * than through a direct call.
 */
using System;
using System.Collections.Generic;

using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Enums;

using System.Windows;

namespace ZallaRen.AnalyticsProperties.Analyses.TimeChart
{
    [ManuscriptGenerator]
	[CLSCompliant(false)]
	public class AxisTitleProperties : FontPropertiesBase
	{
        /// <summary>
        /// The initial Center must match the attribute Default and the fallback in
        /// LoadRecordFromStoreGenerated; otherwise a new instance and one loaded from a store
        /// without this key would differ.
        /// </summary>
        private TextAlignment m_textAlignment = TextAlignment.Center;
        private AxisTitleLocation m_location;
        /// <summary>
        /// The 2.0 starting value is repeated as the attribute Default (2d) and as the last
        /// fallback in LoadRecordFromStoreGenerated, so all three must change together.
        /// </summary>
        private double m_distance = 2.0;

        public AxisTitleProperties()
            : base(FontWeights.Light, 13.0, null)
        {
        }

        [ManuscriptProperty("Title text alignment", Default = TextAlignment.Center)]
        public TextAlignment TextAlignment
        {
            get { return m_textAlignment; }
            set { UpdateProperty(ref m_textAlignment, value); }
        }

        [ManuscriptProperty("Title location", Default = default(AxisTitleLocation))]
        public AxisTitleLocation Location
        {
            get { return m_location; }
            set { UpdateProperty(ref m_location, value); }
        }

        [ManuscriptProperty("Title distance", Default = 2d)]
        public double Distance
        {
            get { return m_distance; }
            set { UpdateProperty(ref m_distance, value); }
        }

        /// <summary>
        /// Copies this instance's settings onto target; a null filter copies everything, otherwise
        /// each property is copied only when filter(this, propertyName) returns true.
        /// </summary>
        public override void ApplyTo(FontPropertiesBase target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
		{
			if (target == null)
			{
				throw new ArgumentNullException(nameof(target));
			}

			// The base copies the shared font settings first, so a target that is only a
			// FontPropertiesBase still receives those before the early return below.
			base.ApplyTo(target, recordFactory, filter);

			// A target of any other FontPropertiesBase type has no axis-title fields, so only the
			// base part is applied.
			AxisTitleProperties axisTitleProperties = target as AxisTitleProperties;
			if (axisTitleProperties == null)
			{
				return;
			}

			if (filter == null || filter(this, nameof(TextAlignment)))
			{
				axisTitleProperties.TextAlignment = TextAlignment;
			}

			if (filter == null || filter(this, nameof(Location)))
			{
				axisTitleProperties.Location = Location;
			}

			if (filter == null || filter(this, nameof(Distance)))
			{
				axisTitleProperties.Distance = Distance;
			}

			// Source strings are copied too, so the target keeps the same variable binding and not
			// just the current value.
			if (filter == null || filter(this, nameof(TextAlignmentSource)))
			{
				axisTitleProperties.TextAlignmentSource = TextAlignmentSource;
			}

			if (filter == null || filter(this, nameof(LocationSource)))
			{
				axisTitleProperties.LocationSource = LocationSource;
			}

			if (filter == null || filter(this, nameof(DistanceSource)))
			{
				axisTitleProperties.DistanceSource = DistanceSource;
			}
		}

        /// <summary>
        /// Rewrites stored values from document variables: for each source string starting with the
        /// ordinal prefix "Variable\", the whole string is the lookup key into __variables.
        /// </summary>
        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter) {
            // Base-class variables are applied to the store before this type's own three
            // properties.
            ManuscriptUtilities.ApplyVariables(typeof(FontPropertiesBase), __store, __variables, __converter);
            var TextAlignmentSource = __store.GetProperty<string>("TextAlignmentSource", null);
            if (TextAlignmentSource != null && TextAlignmentSource.StartsWith(@"Variable\", StringComparison.Ordinal)) {
                DocumentVariable source;
                // A source naming a variable that no longer exists is cleared to null in the
                // store, and the target value is left as it was.
                if (!__variables.TryGetValue(TextAlignmentSource, out source))
                    __store.StoreProperty("TextAlignmentSource", (object) null);
                else {
                    // A null result means the variable gave no value, and the stored TextAlignment
                    // stays untouched.
                    var v = source.ValueFromField(typeof(TextAlignment), null);
                    if (v != null) {
                        // Values of another type are passed through __converter before storing;
                        // for example, a string from the variable is changed to a TextAlignment.
                        if (!(v is TextAlignment))
                            v = __converter.ChangeType(typeof(TextAlignment), v);
                        __store.StoreProperty("TextAlignment", v);
                    }
                }
            }
            var LocationSource = __store.GetProperty<string>("LocationSource", null);
            if (LocationSource != null && LocationSource.StartsWith(@"Variable\", StringComparison.Ordinal)) {
                DocumentVariable source;
                if (!__variables.TryGetValue(LocationSource, out source))
                    __store.StoreProperty("LocationSource", (object) null);
                else {
                    var v = source.ValueFromField(typeof(AxisTitleLocation), null);
                    if (v != null) {
                        if (!(v is AxisTitleLocation))
                            v = __converter.ChangeType(typeof(AxisTitleLocation), v);
                        __store.StoreProperty("Location", v);
                    }
                }
            }
            var DistanceSource = __store.GetProperty<string>("DistanceSource", null);
            if (DistanceSource != null && DistanceSource.StartsWith(@"Variable\", StringComparison.Ordinal)) {
                DocumentVariable source;
                // Unlike the two branches above, this one returns right after clearing; since
                // Distance is the last property handled, nothing is skipped.
                if (!__variables.TryGetValue(DistanceSource, out source)) {
                    __store.StoreProperty("DistanceSource", (object) null);
                    return;
                }
                var v = source.ValueFromField(typeof(double), null);
                if (v != null) {
                    // For example, an int 3 from the variable field is not a double, so
                    // __converter changes it to a double before it is stored under "Distance".
                    if (!(v is double))
                        v = __converter.ChangeType(typeof(double), v);
                    __store.StoreProperty("Distance", v);
                }
            }
        }

        /// <summary>
        /// Loads each property from the store in three steps: a stored value, cast or converted as
        /// needed, comes first. Next is a default from IPropertyDefault when this instance
        /// implements it and reports one. Last is the hard-coded default. The source strings become
        /// null when absent.
        /// </summary>
        protected override void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory) {
            // Base font properties are loaded before this type's own.
            base.LoadRecordFromStoreGenerated(__store, __converter, __factory);
            var vTextAlignment = __store.GetPropertyObject("TextAlignment");
            if (vTextAlignment != null)
                if (vTextAlignment is TextAlignment)
                    TextAlignment = (TextAlignment) vTextAlignment;
                else TextAlignment = __converter.ChangeType<TextAlignment>(vTextAlignment);
            else if (this is IPropertyDefault pdTextAlignment && pdTextAlignment.HasDefaultValue("TextAlignment")) {
                // If the interface reports a default but it is null, TextAlignment keeps its
                // current value instead of being reset.
                var dvTextAlignment = pdTextAlignment.GetDefaultValue("TextAlignment");
                if (dvTextAlignment is TextAlignment)
                    TextAlignment = (TextAlignment) dvTextAlignment;
                else if (dvTextAlignment != null) TextAlignment = __converter.ChangeType<TextAlignment>(dvTextAlignment);
            }
            else TextAlignment = TextAlignment.Center;
            var vLocation = __store.GetPropertyObject("Location");
            if (vLocation != null)
                if (vLocation is AxisTitleLocation)
                    Location = (AxisTitleLocation) vLocation;
                else Location = __converter.ChangeType<AxisTitleLocation>(vLocation);
            else if (this is IPropertyDefault pdLocation && pdLocation.HasDefaultValue("Location")) {
                var dvLocation = pdLocation.GetDefaultValue("Location");
                if (dvLocation is AxisTitleLocation)
                    Location = (AxisTitleLocation) dvLocation;
                else if (dvLocation != null) Location = __converter.ChangeType<AxisTitleLocation>(dvLocation);
            }
            else Location = default(AxisTitleLocation);
            var vDistance = __store.GetPropertyObject("Distance");
            if (vDistance != null)
                if (vDistance is double)
                    Distance = (double) vDistance;
                else Distance = __converter.ChangeType<double>(vDistance);
            else if (this is IPropertyDefault pdDistance && pdDistance.HasDefaultValue("Distance")) {
                var dvDistance = pdDistance.GetDefaultValue("Distance");
                if (dvDistance is double)
                    Distance = (double) dvDistance;
                else if (dvDistance != null) Distance = __converter.ChangeType<double>(dvDistance);
            }
            else Distance = 2d;
            // A non-string source value is converted to a string, while a missing one clears the
            // binding to null.
            var vTextAlignmentSource = __store.GetPropertyObject("TextAlignmentSource");
            if (vTextAlignmentSource != null) {
                var s = vTextAlignmentSource as string;
                if (s != null) TextAlignmentSource = s;
                else TextAlignmentSource = __converter.ChangeType<string>(vTextAlignmentSource);
            }
            else TextAlignmentSource = null;
            var vLocationSource = __store.GetPropertyObject("LocationSource");
            if (vLocationSource != null) {
                var s = vLocationSource as string;
                if (s != null) LocationSource = s;
                else LocationSource = __converter.ChangeType<string>(vLocationSource);
            }
            else LocationSource = null;
            var vDistanceSource = __store.GetPropertyObject("DistanceSource");
            if (vDistanceSource != null) {
                var s = vDistanceSource as string;
                if (s != null) DistanceSource = s;
                else DistanceSource = __converter.ChangeType<string>(vDistanceSource);
            }
            else DistanceSource = null;
            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }

        private string m_textAlignmentSource;
        /// <summary>
        /// VariableTargets ties this source to TextAlignment; ApplyVariablesGenerated reads it
        /// under the key "TextAlignmentSource".
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new [] { "TextAlignment" })]
        public string TextAlignmentSource {
            get { return m_textAlignmentSource; }
            set { SetProperty(ref m_textAlignmentSource, value); }
        }

        private string m_locationSource;
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new [] { "Location" })]
        public string LocationSource {
            get { return m_locationSource; }
            set { SetProperty(ref m_locationSource, value); }
        }

        private string m_distanceSource;
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new [] { "Distance" })]
        public string DistanceSource {
            get { return m_distanceSource; }
            set { SetProperty(ref m_distanceSource, value); }
        }

        /// <summary>
        /// Runs once per type before first use, so the registration exists by the time any instance
        /// is in use.
        /// </summary>
        static AxisTitleProperties() {
            ManuscriptUtilities.RegisterApplyVariables<AxisTitleProperties>(ApplyVariablesGenerated);
        }
	}
}
