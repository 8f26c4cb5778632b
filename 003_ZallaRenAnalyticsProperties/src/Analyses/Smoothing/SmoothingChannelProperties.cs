/*
 * Holds the settings for a smoothing channel and moves them between objects, a property store and
 * document variables. Each setting is a typed value property paired with a string "Source"
 * property that can bind it to a document variable. The static constructor registers
 * ApplyVariablesGenerated, which reads each bound variable and writes its converted value into a
 * property store. LoadRecordFromStoreGenerated then fills this object from that store, falling
 * back to defaults, and ApplyTo copies the settings onto another instance. In each of these steps
 * the base class is handled first and this class's properties after it.
 */
using System;
using System.Collections.Generic;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;

namespace ZallaRen.AnalyticsProperties.Analyses.Smoothing
{
    /// <summary>
    /// Each smoothing setting has a typed value property backed by a field in the Fields region,
    /// plus a matching string property in the Sources region. The string names what feeds the
    /// value, and a source beginning with "Variable\" binds the value to a document variable.
    /// </summary>
    [ManuscriptGenerator]
    [CLSCompliant(false)]
    public class SmoothingChannelProperties : ListChannelBase
    {
        #region Fields
        /// <summary>
        /// Has no initializer, so a new instance starts with the zero value of SmoothingMethod
        /// until a setter or LoadRecordFromStoreGenerated assigns it. The attribute and the load
        /// fallback both name SmoothingMethod.None.
        /// </summary>
        private SmoothingMethod m_method;
        /// <summary>
        /// The initial 4 matches the attribute's Default = 4 and the literal fallback in
        /// LoadRecordFromStoreGenerated. A change to one of the three should be made in all three.
        /// </summary>
        private int m_factor = 4;
        /// <summary>
        /// The initial 1600 is repeated in the Lambda attribute and in the load fallback. Keep all
        /// three equal so a new instance and a loaded one without a stored value agree.
        /// </summary>
        private int m_lambda = 1600;
        /// <summary>
        /// Has no initializer, so a new instance holds the enum's zero value. A load with no stored
        /// value and no IPropertyDefault entry sets HPFilterFactorType.FrequencyAdjusted instead.
        /// </summary>
        private HPFilterFactorType m_factorType;
        /// <summary>
        /// Held as a double, so a document variable of another numeric type is converted before it
        /// is stored. 68.3 also appears in the attribute Default and in the load fallback.
        /// </summary>
        private double m_confidenceInterval = 68.3; //one std dev
        /// <summary>
        /// Starts false, matching the attribute and the load fallback.
        /// </summary>
        private bool m_calculateStdDev = false;
        /// <summary>
        /// Unit for the rate of change. It defaults to Year here, in the attribute and in the load
        /// fallback.
        /// </summary>
        private StandardLengthUnit m_unit = StandardLengthUnit.Year;
        /// <summary>
        /// Count for the long period, measured in m_longPeriodUnit. The initial 3 matches the
        /// attribute and the load fallback.
        /// </summary>
        private int m_longPeriod = 3;
        /// <summary>
        /// Count for the short period, measured in m_shortPeriodUnit. The initial 1 matches the
        /// attribute and the load fallback.
        /// </summary>
        private int m_shortPeriod = 1;
        /// <summary>
        /// Unit paired with m_longPeriod. The two are stored, bound and copied as separate
        /// properties, so either can change without the other.
        /// </summary>
        private StandardLengthUnit m_longPeriodUnit = StandardLengthUnit.Year;
        /// <summary>
        /// Unit paired with m_shortPeriod. Like the long-period unit, it can be fed by its own
        /// variable through ShortPeriodUnitSource.
        /// </summary>
        private StandardLengthUnit m_shortPeriodUnit = StandardLengthUnit.Year;
        /// <summary>
        /// Initial 1, repeated in the attribute Default and in the literal used by
        /// LoadRecordFromStoreGenerated.
        /// </summary>
        private int m_length = 1;
        #endregion

        #region Properties
        /// <summary>
        /// Like the other value properties in this region, the setter hands the backing field by
        /// reference to UpdateProperty instead of assigning it directly. Code that must go through
        /// that helper should set the property, not the field.
        /// </summary>
        [ManuscriptProperty("Smoothing method", Default = SmoothingMethod.None)]
        public SmoothingMethod Method
        {
            get { return m_method; }
            set { UpdateProperty(ref m_method, value); }
        }

        /// <summary>
        /// Bound to a variable through LongPeriodSource. A resolved value is converted to int
        /// before it is stored.
        /// </summary>
        [ManuscriptProperty("Long period", Default = 3)]
        public int LongPeriod
        {
            get { return m_longPeriod; }
            set { UpdateProperty(ref m_longPeriod, value); }
        }

        /// <summary>
        /// Bound through LongPeriodUnitSource. Non-enum variable values are converted to
        /// StandardLengthUnit by the IConverter before storing.
        /// </summary>
        [ManuscriptProperty("Long period", Default = StandardLengthUnit.Year)]
        public StandardLengthUnit LongPeriodUnit
        {
            get { return m_longPeriodUnit; }
            set { UpdateProperty(ref m_longPeriodUnit, value); }
        }

        /// <summary>
        /// Bound through ShortPeriodSource. If nothing is stored on load, it takes an
        /// IPropertyDefault value when one exists, otherwise 1.
        /// </summary>
        [ManuscriptProperty("Short period", Default = 1)]
        public int ShortPeriod
        {
            get { return m_shortPeriod; }
            set { UpdateProperty(ref m_shortPeriod, value); }
        }

        /// <summary>
        /// Bound through ShortPeriodUnitSource. This and LongPeriodUnit are separate
        /// StandardLengthUnit settings with their own sources.
        /// </summary>
        [ManuscriptProperty("Short period", Default = StandardLengthUnit.Year)]
        public StandardLengthUnit ShortPeriodUnit
        {
            get { return m_shortPeriodUnit; }
            set { UpdateProperty(ref m_shortPeriodUnit, value); }
        }

        /// <summary>
        /// A third StandardLengthUnit setting, independent of the two period units. It has its own
        /// UnitSource binding.
        /// </summary>
        [ManuscriptProperty("Rate of change unit", Default = StandardLengthUnit.Year)]
        public StandardLengthUnit Unit
        {
            get { return m_unit; }
            set { UpdateProperty(ref m_unit, value); }
        }

        /// <summary>
        /// Int setting bound through LengthSource. On load a stored value that is not already an
        /// int, such as a long 7, is converted to 7 by the IConverter.
        /// </summary>
        [ManuscriptProperty("Smoothing length parameter", Default = 1)]
        public int Length
        {
            get { return m_length; }
            set { UpdateProperty(ref m_length, value); }
        }

        /// <summary>
        /// Int setting bound through FactorSource. With no stored value and no IPropertyDefault
        /// entry, LoadRecordFromStoreGenerated sets it to 4.
        /// </summary>
        [ManuscriptProperty("Smoothing factor parameter", Default = 4)]
        public int Factor
        {
            get { return m_factor; }
            set { UpdateProperty(ref m_factor, value); }
        }

        /// <summary>
        /// Int setting bound through LambdaSource. A variable that yields a double such as 1200.0
        /// goes through IConverter.ChangeType to int before it is stored as Lambda.
        /// </summary>
        [ManuscriptProperty("Smoothing lambda parameter", Default = 1600)]
        public int Lambda
        {
            get { return m_lambda; }
            set { UpdateProperty(ref m_lambda, value); }
        }

        /// <summary>
        /// The attribute's Default differs from what the uninitialized m_factorType holds on a new
        /// instance, unless FrequencyAdjusted is the enum's zero member.
        /// </summary>
        [ManuscriptProperty("Smoothing factor type parameter", Default = HPFilterFactorType.FrequencyAdjusted)]
        public HPFilterFactorType FactorType
        {
            get { return m_factorType; }
            set { UpdateProperty(ref m_factorType, value); }
        }

        /// <summary>
        /// Bool setting bound through CalculateStdDevSource. A non-bool variable value is passed
        /// through the IConverter before storing.
        /// </summary>
        [ManuscriptProperty("Smoothing std.dev. setting", Default = false)]
        public bool CalculateStdDev
        {
            get { return m_calculateStdDev; }
            set { UpdateProperty(ref m_calculateStdDev, value); }
        }

        /// <summary>
        /// Double setting bound through ConfidenceIntervalSource. An int variable value of 95 is
        /// converted to 95.0 before it is stored.
        /// </summary>
        [ManuscriptProperty("Smoothing confidence interval", Default = 68.3)]
        public double ConfidenceInterval
        {
            get { return m_confidenceInterval; }
            set { UpdateProperty(ref m_confidenceInterval, value); }
        }

        /// <summary>
        /// Auto-properties with no backing field in the Fields region. Unlike the properties above,
        /// assigning them does not pass through UpdateProperty. Both are strings, and the loader
        /// leaves a stored string unconverted, empty string included.
        /// </summary>
        [ManuscriptProperty("Channel Id for upper std. dev.")]
        public string UpperStdDevChannelId { get; set; }
        /// <summary>
        /// Handled like UpperStdDevChannelId everywhere: copied by ApplyTo, bound through its own
        /// Source property, and set to null on load when nothing is stored and no default exists.
        /// </summary>
        [ManuscriptProperty("Channel Id for lower std. dev.")]
        public string LowerStdDevChannelId { get; set; }
        #endregion

        /// <summary>
        /// Runs once, before the type is first used, so ApplyVariablesGenerated is registered
        /// before any instance exists. A subclass that adds properties would need its own
        /// registration to have them resolved.
        /// </summary>
        static SmoothingChannelProperties()
        {
            // The generic argument ties the registration to this exact type.
            // ApplyVariablesGenerated itself calls ManuscriptUtilities.ApplyVariables for
            // ListChannelBase, so the base-class properties are resolved too.
            ManuscriptUtilities.RegisterApplyVariables<SmoothingChannelProperties>(ApplyVariablesGenerated);
        }

        #region Methods
        /// <summary>
        /// Copies this object's settings onto target. The filter decides per property name whether
        /// that property is copied, and a null filter copies everything.
        /// </summary>
        public override void ApplyTo(ListChannelBase target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
        {
            // Checked before any copying, so a null target leaves nothing half-applied and raises
            // ArgumentNullException naming "target".
            if (target == null)
                throw new ArgumentNullException("target");

            // Base-class properties are copied first, with the same record factory and filter. A
            // target of any ListChannelBase type gets at least these.
            base.ApplyTo(target, recordFactory, filter);

            // A target that is some other ListChannelBase subtype stops here with only the base
            // properties copied, and no exception is raised.
            var smoothingTarget = target as SmoothingChannelProperties;
            if (smoothingTarget == null)
                return;

            // The filter gets this instance, the source of the copy, and the property name as a
            // string. Returning false leaves that property on the target as it was. Renaming a
            // property means renaming the string here too, or filters keyed on the old name stop
            // matching.
            if (filter == null || filter(this, "Method")) { smoothingTarget.Method = Method; }
            if (filter == null || filter(this, "LongPeriod")) { smoothingTarget.LongPeriod = LongPeriod; }
            if (filter == null || filter(this, "LongPeriodUnit")) { smoothingTarget.LongPeriodUnit = LongPeriodUnit; }
            if (filter == null || filter(this, "ShortPeriod")) { smoothingTarget.ShortPeriod = ShortPeriod; }
            if (filter == null || filter(this, "ShortPeriodUnit")) { smoothingTarget.ShortPeriodUnit = ShortPeriodUnit; }
            // Values are assigned through the target's setters, so each goes through the target's
            // UpdateProperty in the same order as listed here.
            if (filter == null || filter(this, "Unit")) { smoothingTarget.Unit = Unit; }
            if (filter == null || filter(this, "Length")) { smoothingTarget.Length = Length; }
            if (filter == null || filter(this, "Factor")) { smoothingTarget.Factor = Factor; }
            if (filter == null || filter(this, "Lambda")) { smoothingTarget.Lambda = Lambda; }
            if (filter == null || filter(this, "FactorType")) { smoothingTarget.FactorType = FactorType; }
            if (filter == null || filter(this, "CalculateStdDev")) { smoothingTarget.CalculateStdDev = CalculateStdDev; }
            if (filter == null || filter(this, "ConfidenceInterval")) { smoothingTarget.ConfidenceInterval = ConfidenceInterval; }
            // The two channel-id properties are plain auto-properties on the target as well, so
            // this is a direct assignment.
            if (filter == null || filter(this, "UpperStdDevChannelId")) { smoothingTarget.UpperStdDevChannelId = UpperStdDevChannelId; }
            if (filter == null || filter(this, "LowerStdDevChannelId")) { smoothingTarget.LowerStdDevChannelId = LowerStdDevChannelId; }
            // Source strings are copied after all values, each under its own filter name ending in
            // "Source". A filter can therefore copy a value without its variable binding, or the
            // other way round.
            if (filter == null || filter(this, "MethodSource")) { smoothingTarget.MethodSource = MethodSource; }
            if (filter == null || filter(this, "LongPeriodSource")) { smoothingTarget.LongPeriodSource = LongPeriodSource; }
            if (filter == null || filter(this, "LongPeriodUnitSource")) { smoothingTarget.LongPeriodUnitSource = LongPeriodUnitSource; }
            if (filter == null || filter(this, "ShortPeriodSource")) { smoothingTarget.ShortPeriodSource = ShortPeriodSource; }
            if (filter == null || filter(this, "ShortPeriodUnitSource")) { smoothingTarget.ShortPeriodUnitSource = ShortPeriodUnitSource; }
            // Without this line the target's Unit would keep whatever source it had before, and
            // the next variable pass could overwrite the copied Unit from that old variable.
            if (filter == null || filter(this, "UnitSource")) { smoothingTarget.UnitSource = UnitSource; }
            if (filter == null || filter(this, "LengthSource")) { smoothingTarget.LengthSource = LengthSource; }
            if (filter == null || filter(this, "FactorSource")) { smoothingTarget.FactorSource = FactorSource; }
            if (filter == null || filter(this, "LambdaSource")) { smoothingTarget.LambdaSource = LambdaSource; }
            if (filter == null || filter(this, "FactorTypeSource")) { smoothingTarget.FactorTypeSource = FactorTypeSource; }
            if (filter == null || filter(this, "CalculateStdDevSource")) { smoothingTarget.CalculateStdDevSource = CalculateStdDevSource; }
            if (filter == null || filter(this, "ConfidenceIntervalSource")) { smoothingTarget.ConfidenceIntervalSource = ConfidenceIntervalSource; }
            if (filter == null || filter(this, "UpperStdDevChannelIdSource")) { smoothingTarget.UpperStdDevChannelIdSource = UpperStdDevChannelIdSource; }
            // Last line of the copy. Every property in the Properties and Sources regions has one
            // gated assignment above.
            if (filter == null || filter(this, "LowerStdDevChannelIdSource")) { smoothingTarget.LowerStdDevChannelIdSource = LowerStdDevChannelIdSource; }
        }

        /// <summary>
        /// Resolves variable bindings into the store for every setting of this type. For each
        /// Source string beginning with "Variable\", the variable of that exact name is looked up.
        /// If it is found and its value is not null, that value is converted to the property's type
        /// and stored under the value property's name. Sources without the prefix are not touched
        /// here. The double underscores keep these parameter names apart from property names in the
        /// repeated blocks.
        /// </summary>
        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
        {
            // Base-class bindings are resolved first, through the same store, variables and
            // converter. They are handled before the blocks below in case any of those read a base
            // value.
            ManuscriptUtilities.ApplyVariables(typeof(ListChannelBase), __store, __variables, __converter);
            // Sources are read from the store, not from this instance's fields. Values written
            // below also go to the store, and LoadRecordFromStoreGenerated later copies them into
            // the properties.
            var sourceMethod = __store.GetProperty<string>("MethodSource");
            // The C# literal "Variable\\" is the text Variable followed by one backslash. The
            // ordinal comparison matches that exact prefix regardless of culture, so "variable\x"
            // in lower case is not treated as a binding.
            if (sourceMethod != null && sourceMethod.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                DocumentVariable documentVariable;
                // The full source string, prefix included, is the dictionary key. If no variable
                // has that name, the stored source is set to null and Method keeps whatever value
                // the store already had, so the dead binding is dropped rather than retried.
                if (!__variables.TryGetValue(sourceMethod, out documentVariable))
                    __store.StoreProperty("MethodSource", null);
                else
                {
                    // Asks the variable for its value as the property's type, passing null as the
                    // second argument. Any non-enum result is fixed up just below.
                    var value = documentVariable.ValueFromField(typeof(SmoothingMethod), null);
                    // A null value stores nothing and keeps the source. The binding stays in
                    // place, and Method keeps its previous stored value.
                    if (value != null)
                    {
                        // An already-typed SmoothingMethod is stored as is. Anything else, such as
                        // a string or an integer, goes through the IConverter.
                        if (!(value is SmoothingMethod))
                            value = __converter.ChangeType(typeof(SmoothingMethod), value);
                        // Writes into the store under the value property's name, the same key
                        // LoadRecordFromStoreGenerated later reads for Method.
                        __store.StoreProperty("Method", value);
                    } 
                }
            }
            // Same steps for LongPeriod. If LongPeriodSource names a variable that exists and
            // returns the long 5, the converter turns it into the int 5, which is stored as
            // "LongPeriod".
            var sourceLongPeriod = __store.GetProperty<string>("LongPeriodSource");
            if (sourceLongPeriod != null && sourceLongPeriod.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                DocumentVariable documentVariable;
                if (!__variables.TryGetValue(sourceLongPeriod, out documentVariable))
                    __store.StoreProperty("LongPeriodSource", null);
                else
                {
                    // System.Int32 is the same type as the int backing field, so the type test
                    // below passes for a plain int without conversion.
                    var value = documentVariable.ValueFromField(typeof(System.Int32), null);
                    if (value != null)
                    {
                        if (!(value is System.Int32))
                            value = __converter.ChangeType(typeof(System.Int32), value);
                        __store.StoreProperty("LongPeriod", value);
                    } 
                }
            }
            // Same steps for LongPeriodUnit, converting to StandardLengthUnit. A variable yielding
            // the enum member directly skips the converter.
            var sourceLongPeriodUnit = __store.GetProperty<string>("LongPeriodUnitSource");
            if (sourceLongPeriodUnit != null && sourceLongPeriodUnit.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                DocumentVariable documentVariable;
                if (!__variables.TryGetValue(sourceLongPeriodUnit, out documentVariable))
                    __store.StoreProperty("LongPeriodUnitSource", null);
                else
                {
                    var value = documentVariable.ValueFromField(typeof(StandardLengthUnit), null);
                    if (value != null)
                    {
                        if (!(value is StandardLengthUnit))
                            value = __converter.ChangeType(typeof(StandardLengthUnit), value);
                        __store.StoreProperty("LongPeriodUnit", value);
                    } 
                }
            }
            // ShortPeriod follows the LongPeriod pattern. A missing variable clears
            // ShortPeriodSource, and a present non-null value is stored as an int under
            // "ShortPeriod".
            var sourceShortPeriod = __store.GetProperty<string>("ShortPeriodSource");
            if (sourceShortPeriod != null && sourceShortPeriod.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                DocumentVariable documentVariable;
                if (!__variables.TryGetValue(sourceShortPeriod, out documentVariable))
                    __store.StoreProperty("ShortPeriodSource", null);
                else
                {
                    var value = documentVariable.ValueFromField(typeof(System.Int32), null);
                    if (value != null)
                    {
                        if (!(value is System.Int32))
                            value = __converter.ChangeType(typeof(System.Int32), value);
                        __store.StoreProperty("ShortPeriod", value);
                    } 
                }
            }
            // ShortPeriodUnit binding, handled like LongPeriodUnit but read and cleared under its
            // own keys.
            var sourceShortPeriodUnit = __store.GetProperty<string>("ShortPeriodUnitSource");
            if (sourceShortPeriodUnit != null && sourceShortPeriodUnit.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                DocumentVariable documentVariable;
                if (!__variables.TryGetValue(sourceShortPeriodUnit, out documentVariable))
                    __store.StoreProperty("ShortPeriodUnitSource", null);
                else
                {
                    var value = documentVariable.ValueFromField(typeof(StandardLengthUnit), null);
                    if (value != null)
                    {
                        if (!(value is StandardLengthUnit))
                            value = __converter.ChangeType(typeof(StandardLengthUnit), value);
                        __store.StoreProperty("ShortPeriodUnit", value);
                    } 
                }
            }
            // Binding for Unit. The source key is "UnitSource" and the value key is "Unit", both
            // distinct from the period-unit keys above.
            var sourceUnit = __store.GetProperty<string>("UnitSource");
            if (sourceUnit != null && sourceUnit.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                DocumentVariable documentVariable;
                if (!__variables.TryGetValue(sourceUnit, out documentVariable))
                    __store.StoreProperty("UnitSource", null);
                else
                {
                    // Asks for StandardLengthUnit, the same enum as the two period units, so one
                    // variable can feed all three if each source names it.
                    var value = documentVariable.ValueFromField(typeof(StandardLengthUnit), null);
                    if (value != null)
                    {
                        if (!(value is StandardLengthUnit))
                            value = __converter.ChangeType(typeof(StandardLengthUnit), value);
                        __store.StoreProperty("Unit", value);
                    } 
                }
            }
            // Length binding. A value already boxed as int is stored unchanged, and any other
            // value is converted to int first.
            var sourceLength = __store.GetProperty<string>("LengthSource");
            if (sourceLength != null && sourceLength.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                DocumentVariable documentVariable;
                if (!__variables.TryGetValue(sourceLength, out documentVariable))
                    __store.StoreProperty("LengthSource", null);
                else
                {
                    var value = documentVariable.ValueFromField(typeof(System.Int32), null);
                    if (value != null)
                    {
                        if (!(value is System.Int32))
                            value = __converter.ChangeType(typeof(System.Int32), value);
                        __store.StoreProperty("Length", value);
                    } 
                }
            }
            // Factor binding. With FactorSource set to a name the dictionary lacks, only
            // FactorSource is cleared and the stored Factor remains.
            var sourceFactor = __store.GetProperty<string>("FactorSource");
            if (sourceFactor != null && sourceFactor.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                DocumentVariable documentVariable;
                if (!__variables.TryGetValue(sourceFactor, out documentVariable))
                    __store.StoreProperty("FactorSource", null);
                else
                {
                    var value = documentVariable.ValueFromField(typeof(System.Int32), null);
                    if (value != null)
                    {
                        if (!(value is System.Int32))
                            value = __converter.ChangeType(typeof(System.Int32), value);
                        __store.StoreProperty("Factor", value);
                    } 
                }
            }
            // Lambda binding, converted to int before it is stored under "Lambda".
            var sourceLambda = __store.GetProperty<string>("LambdaSource");
            if (sourceLambda != null && sourceLambda.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                DocumentVariable documentVariable;
                if (!__variables.TryGetValue(sourceLambda, out documentVariable))
                    __store.StoreProperty("LambdaSource", null);
                else
                {
                    var value = documentVariable.ValueFromField(typeof(System.Int32), null);
                    if (value != null)
                    {
                        if (!(value is System.Int32))
                            value = __converter.ChangeType(typeof(System.Int32), value);
                        __store.StoreProperty("Lambda", value);
                    } 
                }
            }
            // FactorType binding, converted to HPFilterFactorType when the variable yields some
            // other type.
            var sourceFactorType = __store.GetProperty<string>("FactorTypeSource");
            if (sourceFactorType != null && sourceFactorType.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                DocumentVariable documentVariable;
                if (!__variables.TryGetValue(sourceFactorType, out documentVariable))
                    __store.StoreProperty("FactorTypeSource", null);
                else
                {
                    var value = documentVariable.ValueFromField(typeof(HPFilterFactorType), null);
                    if (value != null)
                    {
                        if (!(value is HPFilterFactorType))
                            value = __converter.ChangeType(typeof(HPFilterFactorType), value);
                        __store.StoreProperty("FactorType", value);
                    } 
                }
            }
            // CalculateStdDev binding. A non-bool result such as a string is handed to the
            // IConverter for conversion to bool.
            var sourceCalculateStdDev = __store.GetProperty<string>("CalculateStdDevSource");
            if (sourceCalculateStdDev != null && sourceCalculateStdDev.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                DocumentVariable documentVariable;
                if (!__variables.TryGetValue(sourceCalculateStdDev, out documentVariable))
                    __store.StoreProperty("CalculateStdDevSource", null);
                else
                {
                    // System.Boolean is bool. A variable that already yields a bool is stored
                    // without conversion.
                    var value = documentVariable.ValueFromField(typeof(System.Boolean), null);
                    if (value != null)
                    {
                        if (!(value is System.Boolean))
                            value = __converter.ChangeType(typeof(System.Boolean), value);
                        __store.StoreProperty("CalculateStdDev", value);
                    } 
                }
            }
            // ConfidenceInterval binding. A double result is stored directly, while an int such as
            // 90 is converted to 90.0 first.
            var sourceConfidenceInterval = __store.GetProperty<string>("ConfidenceIntervalSource");
            if (sourceConfidenceInterval != null && sourceConfidenceInterval.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                DocumentVariable documentVariable;
                if (!__variables.TryGetValue(sourceConfidenceInterval, out documentVariable))
                    __store.StoreProperty("ConfidenceIntervalSource", null);
                else
                {
                    var value = documentVariable.ValueFromField(typeof(System.Double), null);
                    if (value != null)
                    {
                        if (!(value is System.Double))
                            value = __converter.ChangeType(typeof(System.Double), value);
                        __store.StoreProperty("ConfidenceInterval", value);
                    } 
                }
            }
            // The two channel-id bindings request a string. The converter is used only when the
            // variable's value is some other non-null type.
            var sourceUpperStdDevChannelId = __store.GetProperty<string>("UpperStdDevChannelIdSource");
            if (sourceUpperStdDevChannelId != null && sourceUpperStdDevChannelId.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                DocumentVariable documentVariable;
                if (!__variables.TryGetValue(sourceUpperStdDevChannelId, out documentVariable))
                    __store.StoreProperty("UpperStdDevChannelIdSource", null);
                else
                {
                    var value = documentVariable.ValueFromField(typeof(System.String), null);
                    if (value != null)
                    {
                        if (!(value is System.String))
                            value = __converter.ChangeType(typeof(System.String), value);
                        // Stores under "UpperStdDevChannelId", which LoadRecordFromStoreGenerated
                        // reads back with an as-string cast.
                        __store.StoreProperty("UpperStdDevChannelId", value);
                    } 
                }
            }
            // Last binding handled. The block order matches the property order in ApplyTo and in
            // the loader, which keeps the three lists easy to compare when a property is added.
            var sourceLowerStdDevChannelId = __store.GetProperty<string>("LowerStdDevChannelIdSource");
            if (sourceLowerStdDevChannelId != null && sourceLowerStdDevChannelId.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                DocumentVariable documentVariable;
                if (!__variables.TryGetValue(sourceLowerStdDevChannelId, out documentVariable))
                    __store.StoreProperty("LowerStdDevChannelIdSource", null);
                else
                {
                    var value = documentVariable.ValueFromField(typeof(System.String), null);
                    if (value != null)
                    {
                        if (!(value is System.String))
                            value = __converter.ChangeType(typeof(System.String), value);
                        __store.StoreProperty("LowerStdDevChannelId", value);
                    } 
                }
            }
        }
        /// <summary>
        /// Fills this instance from the store, base properties first. For each value property it
        /// uses the stored object when there is one and converts it if needed. Otherwise it asks
        /// IPropertyDefault, if this instance implements it, and falls back to a literal default.
        /// Source properties have no default step: an absent source becomes null. The final call
        /// signals that setting from the store is complete.
        /// </summary>
        protected override void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
        {
            // Runs first, so the base-class properties are already set when the smoothing
            // properties below are assigned.
            base.LoadRecordFromStoreGenerated(__store, __converter, __factory);
            {
                // A null from GetPropertyObject means the store holds no usable value. That case
                // goes to the default branch instead of being assigned.
                object __valueCandidate = __store.GetPropertyObject("Method");
                if (__valueCandidate != null)
                {
                    SmoothingMethod __typedValue;
                    // The is-check avoids the converter when the stored object is already a
                    // SmoothingMethod. Otherwise, for example an integer or a string from a saved
                    // record, IConverter.ChangeType produces the enum value.
                    if ((__valueCandidate is SmoothingMethod))
                    {
                        __typedValue = (SmoothingMethod)(__valueCandidate);
                        this.Method = __typedValue;
                    }
                    else
                        this.Method = __converter.ChangeType<SmoothingMethod>(__valueCandidate);
                }
                else
                {
                    // The IPropertyDefault lookup only applies when this instance implements that
                    // interface. Without it, or when it reports no default for "Method", the
                    // literal SmoothingMethod.None is used.
                    IPropertyDefault __default = this as IPropertyDefault;
                    if ((__default != null) && __default.HasDefaultValue("Method"))
                    {
                        {
                            object __fromDefaultValue = __default.GetDefaultValue("Method");
                            // A default that is not a SmoothingMethod is converted. If the default
                            // itself is null, nothing is assigned and Method keeps its current
                            // value rather than being reset.
                            if ((__fromDefaultValue is SmoothingMethod))
                            {
                                SmoothingMethod __typedValue;
                                __typedValue = (SmoothingMethod)(__fromDefaultValue);
                                this.Method = __typedValue;
                            }
                            else
                                if (__fromDefaultValue != null)
                                    this.Method = __converter.ChangeType<SmoothingMethod>(__fromDefaultValue);
                        }
                    }
                    else
                        this.Method = SmoothingMethod.None;
                }
            }
            {
                // Stored long 5 becomes LongPeriod 5 through the converter. No stored value and no
                // IPropertyDefault entry gives 3.
                object __valueCandidate = __store.GetPropertyObject("LongPeriod");
                if (__valueCandidate != null)
                {
                    System.Int32 __typedValue;
                    if ((__valueCandidate is System.Int32))
                    {
                        __typedValue = (System.Int32)(__valueCandidate);
                        this.LongPeriod = __typedValue;
                    }
                    else
                        this.LongPeriod = __converter.ChangeType<System.Int32>(__valueCandidate);
                }
                else
                {
                    IPropertyDefault __default = this as IPropertyDefault;
                    if ((__default != null) && __default.HasDefaultValue("LongPeriod"))
                    {
                        {
                            object __fromDefaultValue = __default.GetDefaultValue("LongPeriod");
                            // As with Method, a null default leaves LongPeriod unchanged. Only a
                            // non-null default is cast or converted.
                            if ((__fromDefaultValue is System.Int32))
                            {
                                System.Int32 __typedValue;
                                __typedValue = (System.Int32)(__fromDefaultValue);
                                this.LongPeriod = __typedValue;
                            }
                            else
                                if (__fromDefaultValue != null)
                                    this.LongPeriod = __converter.ChangeType<System.Int32>(__fromDefaultValue);
                        }
                    }
                    else
                        this.LongPeriod = 3;
                }
            }
            {
                // LongPeriodUnit load. The fallback when nothing is stored and no default exists
                // is StandardLengthUnit.Year.
                object __valueCandidate = __store.GetPropertyObject("LongPeriodUnit");
                if (__valueCandidate != null)
                {
                    StandardLengthUnit __typedValue;
                    if ((__valueCandidate is StandardLengthUnit))
                    {
                        __typedValue = (StandardLengthUnit)(__valueCandidate);
                        this.LongPeriodUnit = __typedValue;
                    }
                    else
                        this.LongPeriodUnit = __converter.ChangeType<StandardLengthUnit>(__valueCandidate);
                }
                else
                {
                    IPropertyDefault __default = this as IPropertyDefault;
                    if ((__default != null) && __default.HasDefaultValue("LongPeriodUnit"))
                    {
                        {
                            object __fromDefaultValue = __default.GetDefaultValue("LongPeriodUnit");
                            if ((__fromDefaultValue is StandardLengthUnit))
                            {
                                StandardLengthUnit __typedValue;
                                __typedValue = (StandardLengthUnit)(__fromDefaultValue);
                                this.LongPeriodUnit = __typedValue;
                            }
                            else
                                if (__fromDefaultValue != null)
                                    this.LongPeriodUnit = __converter.ChangeType<StandardLengthUnit>(__fromDefaultValue);
                        }
                    }
                    else
                        this.LongPeriodUnit = StandardLengthUnit.Year;
                }
            }
            {
                // ShortPeriod load, with 1 as the last fallback. A stored string "2" would be
                // passed to ChangeType<int>.
                object __valueCandidate = __store.GetPropertyObject("ShortPeriod");
                if (__valueCandidate != null)
                {
                    System.Int32 __typedValue;
                    if ((__valueCandidate is System.Int32))
                    {
                        __typedValue = (System.Int32)(__valueCandidate);
                        this.ShortPeriod = __typedValue;
                    }
                    else
                        this.ShortPeriod = __converter.ChangeType<System.Int32>(__valueCandidate);
                }
                else
                {
                    IPropertyDefault __default = this as IPropertyDefault;
                    if ((__default != null) && __default.HasDefaultValue("ShortPeriod"))
                    {
                        {
                            object __fromDefaultValue = __default.GetDefaultValue("ShortPeriod");
                            if ((__fromDefaultValue is System.Int32))
                            {
                                System.Int32 __typedValue;
                                __typedValue = (System.Int32)(__fromDefaultValue);
                                this.ShortPeriod = __typedValue;
                            }
                            else
                                if (__fromDefaultValue != null)
                                    this.ShortPeriod = __converter.ChangeType<System.Int32>(__fromDefaultValue);
                        }
                    }
                    else
                        this.ShortPeriod = 1;
                }
            }
            {
                // ShortPeriodUnit load, falling back to Year.
                object __valueCandidate = __store.GetPropertyObject("ShortPeriodUnit");
                if (__valueCandidate != null)
                {
                    StandardLengthUnit __typedValue;
                    if ((__valueCandidate is StandardLengthUnit))
                    {
                        __typedValue = (StandardLengthUnit)(__valueCandidate);
                        this.ShortPeriodUnit = __typedValue;
                    }
                    else
                        this.ShortPeriodUnit = __converter.ChangeType<StandardLengthUnit>(__valueCandidate);
                }
                else
                {
                    IPropertyDefault __default = this as IPropertyDefault;
                    if ((__default != null) && __default.HasDefaultValue("ShortPeriodUnit"))
                    {
                        {
                            object __fromDefaultValue = __default.GetDefaultValue("ShortPeriodUnit");
                            if ((__fromDefaultValue is StandardLengthUnit))
                            {
                                StandardLengthUnit __typedValue;
                                __typedValue = (StandardLengthUnit)(__fromDefaultValue);
                                this.ShortPeriodUnit = __typedValue;
                            }
                            else
                                if (__fromDefaultValue != null)
                                    this.ShortPeriodUnit = __converter.ChangeType<StandardLengthUnit>(__fromDefaultValue);
                        }
                    }
                    else
                        this.ShortPeriodUnit = StandardLengthUnit.Year;
                }
            }
            {
                // Unit load, falling back to Year. It is read under "Unit", the key
                // ApplyVariablesGenerated writes for UnitSource.
                object __valueCandidate = __store.GetPropertyObject("Unit");
                if (__valueCandidate != null)
                {
                    StandardLengthUnit __typedValue;
                    if ((__valueCandidate is StandardLengthUnit))
                    {
                        __typedValue = (StandardLengthUnit)(__valueCandidate);
                        this.Unit = __typedValue;
                    }
                    else
                        this.Unit = __converter.ChangeType<StandardLengthUnit>(__valueCandidate);
                }
                else
                {
                    IPropertyDefault __default = this as IPropertyDefault;
                    if ((__default != null) && __default.HasDefaultValue("Unit"))
                    {
                        {
                            object __fromDefaultValue = __default.GetDefaultValue("Unit");
                            if ((__fromDefaultValue is StandardLengthUnit))
                            {
                                StandardLengthUnit __typedValue;
                                __typedValue = (StandardLengthUnit)(__fromDefaultValue);
                                this.Unit = __typedValue;
                            }
                            else
                                if (__fromDefaultValue != null)
                                    this.Unit = __converter.ChangeType<StandardLengthUnit>(__fromDefaultValue);
                        }
                    }
                    else
                        this.Unit = StandardLengthUnit.Year;
                }
            }
            {
                // Length load, falling back to 1.
                object __valueCandidate = __store.GetPropertyObject("Length");
                if (__valueCandidate != null)
                {
                    System.Int32 __typedValue;
                    if ((__valueCandidate is System.Int32))
                    {
                        __typedValue = (System.Int32)(__valueCandidate);
                        this.Length = __typedValue;
                    }
                    else
                        this.Length = __converter.ChangeType<System.Int32>(__valueCandidate);
                }
                else
                {
                    IPropertyDefault __default = this as IPropertyDefault;
                    if ((__default != null) && __default.HasDefaultValue("Length"))
                    {
                        {
                            object __fromDefaultValue = __default.GetDefaultValue("Length");
                            if ((__fromDefaultValue is System.Int32))
                            {
                                System.Int32 __typedValue;
                                __typedValue = (System.Int32)(__fromDefaultValue);
                                this.Length = __typedValue;
                            }
                            else
                                if (__fromDefaultValue != null)
                                    this.Length = __converter.ChangeType<System.Int32>(__fromDefaultValue);
                        }
                    }
                    else
                        this.Length = 1;
                }
            }
            {
                // Factor load, falling back to 4.
                object __valueCandidate = __store.GetPropertyObject("Factor");
                if (__valueCandidate != null)
                {
                    System.Int32 __typedValue;
                    if ((__valueCandidate is System.Int32))
                    {
                        __typedValue = (System.Int32)(__valueCandidate);
                        this.Factor = __typedValue;
                    }
                    else
                        this.Factor = __converter.ChangeType<System.Int32>(__valueCandidate);
                }
                else
                {
                    IPropertyDefault __default = this as IPropertyDefault;
                    if ((__default != null) && __default.HasDefaultValue("Factor"))
                    {
                        {
                            object __fromDefaultValue = __default.GetDefaultValue("Factor");
                            if ((__fromDefaultValue is System.Int32))
                            {
                                System.Int32 __typedValue;
                                __typedValue = (System.Int32)(__fromDefaultValue);
                                this.Factor = __typedValue;
                            }
                            else
                                if (__fromDefaultValue != null)
                                    this.Factor = __converter.ChangeType<System.Int32>(__fromDefaultValue);
                        }
                    }
                    else
                        this.Factor = 4;
                }
            }
            {
                // Lambda load, falling back to 1600. A stored double such as 1600.0 is not an int,
                // so it goes through ChangeType<int>.
                object __valueCandidate = __store.GetPropertyObject("Lambda");
                if (__valueCandidate != null)
                {
                    System.Int32 __typedValue;
                    if ((__valueCandidate is System.Int32))
                    {
                        __typedValue = (System.Int32)(__valueCandidate);
                        this.Lambda = __typedValue;
                    }
                    else
                        this.Lambda = __converter.ChangeType<System.Int32>(__valueCandidate);
                }
                else
                {
                    IPropertyDefault __default = this as IPropertyDefault;
                    if ((__default != null) && __default.HasDefaultValue("Lambda"))
                    {
                        {
                            object __fromDefaultValue = __default.GetDefaultValue("Lambda");
                            if ((__fromDefaultValue is System.Int32))
                            {
                                System.Int32 __typedValue;
                                __typedValue = (System.Int32)(__fromDefaultValue);
                                this.Lambda = __typedValue;
                            }
                            else
                                if (__fromDefaultValue != null)
                                    this.Lambda = __converter.ChangeType<System.Int32>(__fromDefaultValue);
                        }
                    }
                    else
                        this.Lambda = 1600;
                }
            }
            {
                // FactorType load. Here the fallback is FrequencyAdjusted, which a loaded instance
                // holds even though a new one starts at the enum's zero value.
                object __valueCandidate = __store.GetPropertyObject("FactorType");
                if (__valueCandidate != null)
                {
                    HPFilterFactorType __typedValue;
                    if ((__valueCandidate is HPFilterFactorType))
                    {
                        __typedValue = (HPFilterFactorType)(__valueCandidate);
                        this.FactorType = __typedValue;
                    }
                    else
                        this.FactorType = __converter.ChangeType<HPFilterFactorType>(__valueCandidate);
                }
                else
                {
                    IPropertyDefault __default = this as IPropertyDefault;
                    if ((__default != null) && __default.HasDefaultValue("FactorType"))
                    {
                        {
                            object __fromDefaultValue = __default.GetDefaultValue("FactorType");
                            if ((__fromDefaultValue is HPFilterFactorType))
                            {
                                HPFilterFactorType __typedValue;
                                __typedValue = (HPFilterFactorType)(__fromDefaultValue);
                                this.FactorType = __typedValue;
                            }
                            else
                                if (__fromDefaultValue != null)
                                    this.FactorType = __converter.ChangeType<HPFilterFactorType>(__fromDefaultValue);
                        }
                    }
                    else
                        this.FactorType = HPFilterFactorType.FrequencyAdjusted;
                }
            }
            {
                // CalculateStdDev load, falling back to false.
                object __valueCandidate = __store.GetPropertyObject("CalculateStdDev");
                if (__valueCandidate != null)
                {
                    System.Boolean __typedValue;
                    if ((__valueCandidate is System.Boolean))
                    {
                        __typedValue = (System.Boolean)(__valueCandidate);
                        this.CalculateStdDev = __typedValue;
                    }
                    else
                        this.CalculateStdDev = __converter.ChangeType<System.Boolean>(__valueCandidate);
                }
                else
                {
                    IPropertyDefault __default = this as IPropertyDefault;
                    if ((__default != null) && __default.HasDefaultValue("CalculateStdDev"))
                    {
                        {
                            object __fromDefaultValue = __default.GetDefaultValue("CalculateStdDev");
                            if ((__fromDefaultValue is System.Boolean))
                            {
                                System.Boolean __typedValue;
                                __typedValue = (System.Boolean)(__fromDefaultValue);
                                this.CalculateStdDev = __typedValue;
                            }
                            else
                                if (__fromDefaultValue != null)
                                    this.CalculateStdDev = __converter.ChangeType<System.Boolean>(__fromDefaultValue);
                        }
                    }
                    else
                        this.CalculateStdDev = false;
                }
            }
            {
                // ConfidenceInterval load, falling back to 68.3. A stored int 95 fails the double
                // check and is converted to 95.0.
                object __valueCandidate = __store.GetPropertyObject("ConfidenceInterval");
                if (__valueCandidate != null)
                {
                    System.Double __typedValue;
                    if ((__valueCandidate is System.Double))
                    {
                        __typedValue = (System.Double)(__valueCandidate);
                        this.ConfidenceInterval = __typedValue;
                    }
                    else
                        this.ConfidenceInterval = __converter.ChangeType<System.Double>(__valueCandidate);
                }
                else
                {
                    IPropertyDefault __default = this as IPropertyDefault;
                    if ((__default != null) && __default.HasDefaultValue("ConfidenceInterval"))
                    {
                        {
                            object __fromDefaultValue = __default.GetDefaultValue("ConfidenceInterval");
                            if ((__fromDefaultValue is System.Double))
                            {
                                System.Double __typedValue;
                                __typedValue = (System.Double)(__fromDefaultValue);
                                this.ConfidenceInterval = __typedValue;
                            }
                            else
                                if (__fromDefaultValue != null)
                                    this.ConfidenceInterval = __converter.ChangeType<System.Double>(__fromDefaultValue);
                        }
                    }
                    else
                        this.ConfidenceInterval = 68.3;
                }
            }
            {
                // For strings an as-cast replaces the is-check. A stored non-string, such as a
                // number, is converted to its string form through the converter.
                object __valueCandidate = __store.GetPropertyObject("UpperStdDevChannelId");
                if (__valueCandidate != null)
                {
                    System.String __typedValue;
                    __typedValue = __valueCandidate as System.String;
                    if (__typedValue != null)
                        this.UpperStdDevChannelId = __typedValue;
                    else
                        this.UpperStdDevChannelId = __converter.ChangeType<System.String>(__valueCandidate);
                }
                else
                {
                    IPropertyDefault __default = this as IPropertyDefault;
                    if ((__default != null) && __default.HasDefaultValue("UpperStdDevChannelId"))
                    {
                        {
                            // Unlike the value-type properties, a null default here assigns null
                            // explicitly, so the channel id is cleared rather than left as it was.
                            object __fromDefaultValue = __default.GetDefaultValue("UpperStdDevChannelId");
                            System.String __typedFromDefaultValue;
                            __typedFromDefaultValue = __fromDefaultValue as System.String;
                            if (__typedFromDefaultValue != null)
                                this.UpperStdDevChannelId = __typedFromDefaultValue;
                            else
                                if (__fromDefaultValue != null)
                                    this.UpperStdDevChannelId = __converter.ChangeType<System.String>(__fromDefaultValue);
                                else
                                    this.UpperStdDevChannelId = null;
                        }
                    }
                    else
                        this.UpperStdDevChannelId = null;
                }
            }
            {
                // LowerStdDevChannelId load, with the same string handling and null fallback as
                // UpperStdDevChannelId.
                object __valueCandidate = __store.GetPropertyObject("LowerStdDevChannelId");
                if (__valueCandidate != null)
                {
                    System.String __typedValue;
                    __typedValue = __valueCandidate as System.String;
                    if (__typedValue != null)
                        this.LowerStdDevChannelId = __typedValue;
                    else
                        this.LowerStdDevChannelId = __converter.ChangeType<System.String>(__valueCandidate);
                }
                else
                {
                    IPropertyDefault __default = this as IPropertyDefault;
                    if ((__default != null) && __default.HasDefaultValue("LowerStdDevChannelId"))
                    {
                        {
                            object __fromDefaultValue = __default.GetDefaultValue("LowerStdDevChannelId");
                            System.String __typedFromDefaultValue;
                            __typedFromDefaultValue = __fromDefaultValue as System.String;
                            if (__typedFromDefaultValue != null)
                                this.LowerStdDevChannelId = __typedFromDefaultValue;
                            else
                                if (__fromDefaultValue != null)
                                    this.LowerStdDevChannelId = __converter.ChangeType<System.String>(__fromDefaultValue);
                                else
                                    this.LowerStdDevChannelId = null;
                        }
                    }
                    else
                        this.LowerStdDevChannelId = null;
                }
            }
            {
                // Source properties skip the IPropertyDefault step. If the store has no source,
                // MethodSource is set to null, so loading replaces any binding this instance held.
                object __valueCandidate = __store.GetPropertyObject("MethodSource");
                if (__valueCandidate != null)
                {
                    System.String __typedValue;
                    __typedValue = __valueCandidate as System.String;
                    if (__typedValue != null)
                        this.MethodSource = __typedValue;
                    else
                        this.MethodSource = __converter.ChangeType<System.String>(__valueCandidate);
                }
                else
                    this.MethodSource = null;
            }
            {
                // A LongPeriodSource cleared by ApplyVariablesGenerated because its variable was
                // missing is read back here as null, which removes the binding from this instance.
                object __valueCandidate = __store.GetPropertyObject("LongPeriodSource");
                if (__valueCandidate != null)
                {
                    System.String __typedValue;
                    __typedValue = __valueCandidate as System.String;
                    if (__typedValue != null)
                        this.LongPeriodSource = __typedValue;
                    else
                        this.LongPeriodSource = __converter.ChangeType<System.String>(__valueCandidate);
                }
                else
                    this.LongPeriodSource = null;
            }
            {
                // Same string handling for LongPeriodUnitSource. A stored string, empty ones
                // included, is assigned as is.
                object __valueCandidate = __store.GetPropertyObject("LongPeriodUnitSource");
                if (__valueCandidate != null)
                {
                    System.String __typedValue;
                    __typedValue = __valueCandidate as System.String;
                    if (__typedValue != null)
                        this.LongPeriodUnitSource = __typedValue;
                    else
                        this.LongPeriodUnitSource = __converter.ChangeType<System.String>(__valueCandidate);
                }
                else
                    this.LongPeriodUnitSource = null;
            }
            {
                // ShortPeriodSource load. A non-string stored object is converted to string, not
                // dropped.
                object __valueCandidate = __store.GetPropertyObject("ShortPeriodSource");
                if (__valueCandidate != null)
                {
                    System.String __typedValue;
                    __typedValue = __valueCandidate as System.String;
                    if (__typedValue != null)
                        this.ShortPeriodSource = __typedValue;
                    else
                        this.ShortPeriodSource = __converter.ChangeType<System.String>(__valueCandidate);
                }
                else
                    this.ShortPeriodSource = null;
            }
            {
                object __valueCandidate = __store.GetPropertyObject("ShortPeriodUnitSource");
                if (__valueCandidate != null)
                {
                    System.String __typedValue;
                    __typedValue = __valueCandidate as System.String;
                    if (__typedValue != null)
                        this.ShortPeriodUnitSource = __typedValue;
                    else
                        this.ShortPeriodUnitSource = __converter.ChangeType<System.String>(__valueCandidate);
                }
                else
                    this.ShortPeriodUnitSource = null;
            }
            {
                // UnitSource load, absent meaning null.
                object __valueCandidate = __store.GetPropertyObject("UnitSource");
                if (__valueCandidate != null)
                {
                    System.String __typedValue;
                    __typedValue = __valueCandidate as System.String;
                    if (__typedValue != null)
                        this.UnitSource = __typedValue;
                    else
                        this.UnitSource = __converter.ChangeType<System.String>(__valueCandidate);
                }
                else
                    this.UnitSource = null;
            }
            {
                object __valueCandidate = __store.GetPropertyObject("LengthSource");
                if (__valueCandidate != null)
                {
                    System.String __typedValue;
                    __typedValue = __valueCandidate as System.String;
                    if (__typedValue != null)
                        this.LengthSource = __typedValue;
                    else
                        this.LengthSource = __converter.ChangeType<System.String>(__valueCandidate);
                }
                else
                    this.LengthSource = null;
            }
            {
                // FactorSource and the blocks after it follow the same pattern, each reading its
                // own "…Source" key.
                object __valueCandidate = __store.GetPropertyObject("FactorSource");
                if (__valueCandidate != null)
                {
                    System.String __typedValue;
                    __typedValue = __valueCandidate as System.String;
                    if (__typedValue != null)
                        this.FactorSource = __typedValue;
                    else
                        this.FactorSource = __converter.ChangeType<System.String>(__valueCandidate);
                }
                else
                    this.FactorSource = null;
            }
            {
                object __valueCandidate = __store.GetPropertyObject("LambdaSource");
                if (__valueCandidate != null)
                {
                    System.String __typedValue;
                    __typedValue = __valueCandidate as System.String;
                    if (__typedValue != null)
                        this.LambdaSource = __typedValue;
                    else
                        this.LambdaSource = __converter.ChangeType<System.String>(__valueCandidate);
                }
                else
                    this.LambdaSource = null;
            }
            {
                object __valueCandidate = __store.GetPropertyObject("FactorTypeSource");
                if (__valueCandidate != null)
                {
                    System.String __typedValue;
                    __typedValue = __valueCandidate as System.String;
                    if (__typedValue != null)
                        this.FactorTypeSource = __typedValue;
                    else
                        this.FactorTypeSource = __converter.ChangeType<System.String>(__valueCandidate);
                }
                else
                    this.FactorTypeSource = null;
            }
            {
                object __valueCandidate = __store.GetPropertyObject("CalculateStdDevSource");
                if (__valueCandidate != null)
                {
                    System.String __typedValue;
                    __typedValue = __valueCandidate as System.String;
                    if (__typedValue != null)
                        this.CalculateStdDevSource = __typedValue;
                    else
                        this.CalculateStdDevSource = __converter.ChangeType<System.String>(__valueCandidate);
                }
                else
                    this.CalculateStdDevSource = null;
            }
            {
                // ConfidenceIntervalSource load.
                object __valueCandidate = __store.GetPropertyObject("ConfidenceIntervalSource");
                if (__valueCandidate != null)
                {
                    System.String __typedValue;
                    __typedValue = __valueCandidate as System.String;
                    if (__typedValue != null)
                        this.ConfidenceIntervalSource = __typedValue;
                    else
                        this.ConfidenceIntervalSource = __converter.ChangeType<System.String>(__valueCandidate);
                }
                else
                    this.ConfidenceIntervalSource = null;
            }
            {
                object __valueCandidate = __store.GetPropertyObject("UpperStdDevChannelIdSource");
                if (__valueCandidate != null)
                {
                    System.String __typedValue;
                    __typedValue = __valueCandidate as System.String;
                    if (__typedValue != null)
                        this.UpperStdDevChannelIdSource = __typedValue;
                    else
                        this.UpperStdDevChannelIdSource = __converter.ChangeType<System.String>(__valueCandidate);
                }
                else
                    this.UpperStdDevChannelIdSource = null;
            }
            {
                // Last source loaded. After it, the method calls DoneSettingPropertiesFromSet on
                // this instance if it implements IManuscriptPropertiesState. That call has to stay
                // after every assignment so the notification comes only once all properties hold
                // their loaded values.
                object __valueCandidate = __store.GetPropertyObject("LowerStdDevChannelIdSource");
                if (__valueCandidate != null)
                {
                    System.String __typedValue;
                    __typedValue = __valueCandidate as System.String;
                    if (__typedValue != null)
                        this.LowerStdDevChannelIdSource = __typedValue;
                    else
                        this.LowerStdDevChannelIdSource = __converter.ChangeType<System.String>(__valueCandidate);
                }
                else
                    this.LowerStdDevChannelIdSource = null;
            }
            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }
        #endregion

        #region Sources
        /// <summary>
        /// Every source property carries IsSource = true and a VariableTargets entry naming the
        /// single value property it feeds. Adding a value property means adding a source here, a
        /// block in ApplyVariablesGenerated, two lines in ApplyTo and two blocks in the loader.
        /// </summary>
        [ManuscriptProperty(@"Variable source", IsSource = true, VariableTargets = new[] { @"Method" })]
        public string MethodSource
        {
            get { return m_methodSource; }
            // Source setters use SetProperty, while the value setters above use UpdateProperty.
            set { SetProperty(ref m_methodSource, value); }
        }
        /// <summary>
        /// Declared after its property and starting null. A null source means the value is not
        /// bound to any variable.
        /// </summary>
        private string m_methodSource;
        [ManuscriptProperty(@"Variable source", IsSource = true, VariableTargets = new[] { @"LongPeriod" })]
        public string LongPeriodSource
        {
            get { return m_longPeriodSource; }
            // The variable name stored here includes the "Variable\" prefix, since
            // ApplyVariablesGenerated uses the whole string as the dictionary key.
            set { SetProperty(ref m_longPeriodSource, value); }
        }
        private string m_longPeriodSource;
        [ManuscriptProperty(@"Variable source", IsSource = true, VariableTargets = new[] { @"LongPeriodUnit" })]
        public string LongPeriodUnitSource
        {
            get { return m_longPeriodUnitSource; }
            set { SetProperty(ref m_longPeriodUnitSource, value); }
        }
        private string m_longPeriodUnitSource;
        [ManuscriptProperty(@"Variable source", IsSource = true, VariableTargets = new[] { @"ShortPeriod" })]
        public string ShortPeriodSource
        {
            get { return m_shortPeriodSource; }
            set { SetProperty(ref m_shortPeriodSource, value); }
        }
        private string m_shortPeriodSource;
        [ManuscriptProperty(@"Variable source", IsSource = true, VariableTargets = new[] { @"ShortPeriodUnit" })]
        public string ShortPeriodUnitSource
        {
            get { return m_shortPeriodUnitSource; }
            set { SetProperty(ref m_shortPeriodUnitSource, value); }
        }
        private string m_shortPeriodUnitSource;
        [ManuscriptProperty(@"Variable source", IsSource = true, VariableTargets = new[] { @"Unit" })]
        public string UnitSource
        {
            get { return m_unitSource; }
            // UnitSource targets only Unit. Binding the two period units needs their own source
            // properties.
            set { SetProperty(ref m_unitSource, value); }
        }
        private string m_unitSource;
        [ManuscriptProperty(@"Variable source", IsSource = true, VariableTargets = new[] { @"Length" })]
        public string LengthSource
        {
            get { return m_lengthSource; }
            set { SetProperty(ref m_lengthSource, value); }
        }
        private string m_lengthSource;
        [ManuscriptProperty(@"Variable source", IsSource = true, VariableTargets = new[] { @"Factor" })]
        public string FactorSource
        {
            get { return m_factorSource; }
            set { SetProperty(ref m_factorSource, value); }
        }
        private string m_factorSource;
        [ManuscriptProperty(@"Variable source", IsSource = true, VariableTargets = new[] { @"Lambda" })]
        public string LambdaSource
        {
            get { return m_lambdaSource; }
            // A LambdaSource without the "Variable\" prefix is kept and copied, but
            // ApplyVariablesGenerated does not resolve it.
            set { SetProperty(ref m_lambdaSource, value); }
        }
        private string m_lambdaSource;
        [ManuscriptProperty(@"Variable source", IsSource = true, VariableTargets = new[] { @"FactorType" })]
        public string FactorTypeSource
        {
            get { return m_factorTypeSource; }
            set { SetProperty(ref m_factorTypeSource, value); }
        }
        private string m_factorTypeSource;
        [ManuscriptProperty(@"Variable source", IsSource = true, VariableTargets = new[] { @"CalculateStdDev" })]
        public string CalculateStdDevSource
        {
            get { return m_calculateStdDevSource; }
            set { SetProperty(ref m_calculateStdDevSource, value); }
        }
        private string m_calculateStdDevSource;
        [ManuscriptProperty(@"Variable source", IsSource = true, VariableTargets = new[] { @"ConfidenceInterval" })]
        public string ConfidenceIntervalSource
        {
            get { return m_confidenceIntervalSource; }
            set { SetProperty(ref m_confidenceIntervalSource, value); }
        }
        private string m_confidenceIntervalSource;
        [ManuscriptProperty(@"Variable source", IsSource = true, VariableTargets = new[] { @"UpperStdDevChannelId" })]
        public string UpperStdDevChannelIdSource
        {
            get { return m_upperStdDevChannelIdSource; }
            // Feeds UpperStdDevChannelId. The variable's value is requested as a string and
            // converted only if it comes back as another type.
            set { SetProperty(ref m_upperStdDevChannelIdSource, value); }
        }
        private string m_upperStdDevChannelIdSource;
        [ManuscriptProperty(@"Variable source", IsSource = true, VariableTargets = new[] { @"LowerStdDevChannelId" })]
        public string LowerStdDevChannelIdSource
        {
            get { return m_lowerStdDevChannelIdSource; }
            // Last source property. Its VariableTargets entry names LowerStdDevChannelId, matching
            // the key ApplyVariablesGenerated stores into.
            set { SetProperty(ref m_lowerStdDevChannelIdSource, value); }
        }
        private string m_lowerStdDevChannelIdSource;
        #endregion
    }
}
