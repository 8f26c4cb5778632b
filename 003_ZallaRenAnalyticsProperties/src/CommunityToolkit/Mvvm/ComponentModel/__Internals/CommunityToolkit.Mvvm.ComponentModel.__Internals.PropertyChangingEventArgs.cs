/*
 * Holds one preallocated PropertyChangingEventArgs for each property name, as static readonly
 * fields of an internal static class. Code that raises INotifyPropertyChanging can pass a shared
 * instance instead of building new args for each change. Each field's identifier matches the
 * string literal it wraps, and all of them are created together during type initialization, before
 * any field is first read. The class has no methods and no mutable state. The only rule it keeps
 * is that a field's literal must equal the property name it announces.
 */
namespace CommunityToolkit.Mvvm.ComponentModel.__Internals;

/// <summary>
/// An <b>internal type</b> used to pre-initialize singletons with known values (used by the generated code).
/// </summary>
#pragma warning disable
[global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
[global::System.Diagnostics.DebuggerNonUserCode]
[global::System.CodeDom.Compiler.GeneratedCode("CommunityToolkit.Mvvm.SourceGenerators.ObservablePropertyGenerator", "8.4.0.0")]
[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
[global::System.Obsolete("This type is not intended to be used directly by user code")]
internal static class __KnownINotifyPropertyChangingArgs
{
    /// <summary>
    /// Wraps "StartDate". The args carry the literal, not the field identifier, as PropertyName, so
    /// renaming only the field leaves the reported name unchanged.
    /// </summary>
    [global::System.Obsolete("This field is not intended to be referenced directly by user code")]
    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    public static readonly global::System.ComponentModel.PropertyChangingEventArgs StartDate = new global::System.ComponentModel.PropertyChangingEventArgs("StartDate");

    /// <summary>
    /// Wraps "LegacyDoNotUpdateClass". The field is readonly, so its reference is fixed after type
    /// initialization and cannot be swapped for another instance.
    /// </summary>
    [global::System.Obsolete("This field is not intended to be referenced directly by user code")]
    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    public static readonly global::System.ComponentModel.PropertyChangingEventArgs LegacyDoNotUpdateClass = new global::System.ComponentModel.PropertyChangingEventArgs("LegacyDoNotUpdateClass");

    /// <summary>
    /// "Description" here and "DescriptionOrName" next are separate instances. PropertyName holds
    /// the whole string, so a name that only shares a prefix needs its own entry.
    /// </summary>
    [global::System.Obsolete("This field is not intended to be referenced directly by user code")]
    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    public static readonly global::System.ComponentModel.PropertyChangingEventArgs Description = new global::System.ComponentModel.PropertyChangingEventArgs("Description");

    /// <summary>
    /// Wraps "DescriptionOrName". PropertyChangingEventArgs exposes PropertyName as get-only, so
    /// this shared instance keeps that string for the life of the process.
    /// </summary>
    [global::System.Obsolete("This field is not intended to be referenced directly by user code")]
    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    public static readonly global::System.ComponentModel.PropertyChangingEventArgs DescriptionOrName = new global::System.ComponentModel.PropertyChangingEventArgs("DescriptionOrName");

    /// <summary>
    /// "Restriction" here and "SupportsRestrictions" next are different strings. Each field carries
    /// exactly its own literal, spelled and cased as written.
    /// </summary>
    [global::System.Obsolete("This field is not intended to be referenced directly by user code")]
    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    public static readonly global::System.ComponentModel.PropertyChangingEventArgs Restriction = new global::System.ComponentModel.PropertyChangingEventArgs("Restriction");

    /// <summary>
    /// Wraps "SupportsRestrictions". The Obsolete attribute makes a direct reference raise a
    /// compiler warning rather than an error, because no error flag is passed.
    /// </summary>
    [global::System.Obsolete("This field is not intended to be referenced directly by user code")]
    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    public static readonly global::System.ComponentModel.PropertyChangingEventArgs SupportsRestrictions = new global::System.ComponentModel.PropertyChangingEventArgs("SupportsRestrictions");

    /// <summary>
    /// Wraps "VariableName". EditorBrowsable Never hides the field from completion lists but does
    /// not change its accessibility.
    /// </summary>
    [global::System.Obsolete("This field is not intended to be referenced directly by user code")]
    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    public static readonly global::System.ComponentModel.PropertyChangingEventArgs VariableName = new global::System.ComponentModel.PropertyChangingEventArgs("VariableName");

    /// <summary>
    /// "ListIdentifier", "ListId" further down and "Identifier" later are three distinct strings.
    /// Each has its own instance, and none is reused for another name.
    /// </summary>
    [global::System.Obsolete("This field is not intended to be referenced directly by user code")]
    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    public static readonly global::System.ComponentModel.PropertyChangingEventArgs ListIdentifier = new global::System.ComponentModel.PropertyChangingEventArgs("ListIdentifier");

    /// <summary>
    /// Wraps "Key". Field identifiers here mirror their literals exactly, so this field's args
    /// report "Key".
    /// </summary>
    [global::System.Obsolete("This field is not intended to be referenced directly by user code")]
    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    public static readonly global::System.ComponentModel.PropertyChangingEventArgs Key = new global::System.ComponentModel.PropertyChangingEventArgs("Key");

    /// <summary>
    /// Wraps "Value". It is an ordinary static field whose args carry "Value" as PropertyName.
    /// </summary>
    [global::System.Obsolete("This field is not intended to be referenced directly by user code")]
    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    public static readonly global::System.ComponentModel.PropertyChangingEventArgs Value = new global::System.ComponentModel.PropertyChangingEventArgs("Value");

    /// <summary>
    /// Wraps "ListKeyItems". Static field initializers run in the order written, inside a single
    /// type initializer, so the whole set exists once any one field is read.
    /// </summary>
    [global::System.Obsolete("This field is not intended to be referenced directly by user code")]
    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    public static readonly global::System.ComponentModel.PropertyChangingEventArgs ListKeyItems = new global::System.ComponentModel.PropertyChangingEventArgs("ListKeyItems");

    /// <summary>
    /// Wraps "Unit". A new name needs a new field in this same pattern, with the identifier and the
    /// literal kept identical.
    /// </summary>
    [global::System.Obsolete("This field is not intended to be referenced directly by user code")]
    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    public static readonly global::System.ComponentModel.PropertyChangingEventArgs Unit = new global::System.ComponentModel.PropertyChangingEventArgs("Unit");

    /// <summary>
    /// Wraps "Length". There is one instance per name, so the count of fields equals the count of
    /// distinct names: forty-eight here.
    /// </summary>
    [global::System.Obsolete("This field is not intended to be referenced directly by user code")]
    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    public static readonly global::System.ComponentModel.PropertyChangingEventArgs Length = new global::System.ComponentModel.PropertyChangingEventArgs("Length");

    /// <summary>
    /// "ListId" is shorter than "ListIdentifier" above. Both exist, so the two spellings produce
    /// different PropertyName values and are not interchangeable.
    /// </summary>
    [global::System.Obsolete("This field is not intended to be referenced directly by user code")]
    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    public static readonly global::System.ComponentModel.PropertyChangingEventArgs ListId = new global::System.ComponentModel.PropertyChangingEventArgs("ListId");

    /// <summary>
    /// Wraps "IsList". The args carry only the name, never an old or new value, so boolean-sounding
    /// names get the same treatment as any other.
    /// </summary>
    [global::System.Obsolete("This field is not intended to be referenced directly by user code")]
    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    public static readonly global::System.ComponentModel.PropertyChangingEventArgs IsList = new global::System.ComponentModel.PropertyChangingEventArgs("IsList");

    /// <summary>
    /// Wraps "SortString". PropertyChangingEventArgs stores the name as given, without trimming or
    /// changing its case.
    /// </summary>
    [global::System.Obsolete("This field is not intended to be referenced directly by user code")]
    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    public static readonly global::System.ComponentModel.PropertyChangingEventArgs SortString = new global::System.ComponentModel.PropertyChangingEventArgs("SortString");

    /// <summary>
    /// Wraps "IsCustom". The type is static, so these instances are not created per object, and
    /// every reader in the assembly gets the same object for this name.
    /// </summary>
    [global::System.Obsolete("This field is not intended to be referenced directly by user code")]
    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    public static readonly global::System.ComponentModel.PropertyChangingEventArgs IsCustom = new global::System.ComponentModel.PropertyChangingEventArgs("IsCustom");

    /// <summary>
    /// "IsExpanded" differs from "IsSettingExpanded" further down. The two are unrelated strings,
    /// and each maps to its own field.
    /// </summary>
    [global::System.Obsolete("This field is not intended to be referenced directly by user code")]
    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    public static readonly global::System.ComponentModel.PropertyChangingEventArgs IsExpanded = new global::System.ComponentModel.PropertyChangingEventArgs("IsExpanded");

    /// <summary>
    /// Wraps "ShowListDescription". The field is public, but its class is internal, so its
    /// accessibility is capped at internal.
    /// </summary>
    [global::System.Obsolete("This field is not intended to be referenced directly by user code")]
    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    public static readonly global::System.ComponentModel.PropertyChangingEventArgs ShowListDescription = new global::System.ComponentModel.PropertyChangingEventArgs("ShowListDescription");

    /// <summary>
    /// "PointInTime" here and "PointInTimeCandidate" next are distinct. A prefix match carries no
    /// meaning, because each literal stands whole.
    /// </summary>
    [global::System.Obsolete("This field is not intended to be referenced directly by user code")]
    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    public static readonly global::System.ComponentModel.PropertyChangingEventArgs PointInTime = new global::System.ComponentModel.PropertyChangingEventArgs("PointInTime");

    /// <summary>
    /// Wraps "PointInTimeCandidate". The instance is allocated once at type initialization, so
    /// reusing it adds no allocation for each notification.
    /// </summary>
    [global::System.Obsolete("This field is not intended to be referenced directly by user code")]
    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    public static readonly global::System.ComponentModel.PropertyChangingEventArgs PointInTimeCandidate = new global::System.ComponentModel.PropertyChangingEventArgs("PointInTimeCandidate");

    /// <summary>
    /// Wraps "ShowLegacyQuarter". Nothing in this class resets or recreates the args, so the value
    /// set at initialization is the only one this field holds.
    /// </summary>
    [global::System.Obsolete("This field is not intended to be referenced directly by user code")]
    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    public static readonly global::System.ComponentModel.PropertyChangingEventArgs ShowLegacyQuarter = new global::System.ComponentModel.PropertyChangingEventArgs("ShowLegacyQuarter");

    /// <summary>
    /// Wraps "AdditiveRebase". The literal copies the field's exact casing, and the string is
    /// stored in exactly that form.
    /// </summary>
    [global::System.Obsolete("This field is not intended to be referenced directly by user code")]
    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    public static readonly global::System.ComponentModel.PropertyChangingEventArgs AdditiveRebase = new global::System.ComponentModel.PropertyChangingEventArgs("AdditiveRebase");

    /// <summary>
    /// Wraps "SeriesSliceSourceId". A mismatch between this literal and the real property name
    /// would still compile, because the string is not checked against any member.
    /// </summary>
    [global::System.Obsolete("This field is not intended to be referenced directly by user code")]
    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    public static readonly global::System.ComponentModel.PropertyChangingEventArgs SeriesSliceSourceId = new global::System.ComponentModel.PropertyChangingEventArgs("SeriesSliceSourceId");

    /// <summary>
    /// "Identifier" is the bare form of "ListIdentifier" above. The two instances are unrelated and
    /// carry different names.
    /// </summary>
    [global::System.Obsolete("This field is not intended to be referenced directly by user code")]
    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    public static readonly global::System.ComponentModel.PropertyChangingEventArgs Identifier = new global::System.ComponentModel.PropertyChangingEventArgs("Identifier");

    /// <summary>
    /// Wraps "Error". Here the name is only text for PropertyName and has no link to exceptions.
    /// </summary>
    [global::System.Obsolete("This field is not intended to be referenced directly by user code")]
    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    public static readonly global::System.ComponentModel.PropertyChangingEventArgs Error = new global::System.ComponentModel.PropertyChangingEventArgs("Error");

    /// <summary>
    /// Wraps "HelpText". Fields keep their written order and are not sorted, so a new name can go
    /// anywhere without affecting the others.
    /// </summary>
    [global::System.Obsolete("This field is not intended to be referenced directly by user code")]
    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    public static readonly global::System.ComponentModel.PropertyChangingEventArgs HelpText = new global::System.ComponentModel.PropertyChangingEventArgs("HelpText");

    /// <summary>
    /// Wraps "Enabled". The field holds a single reference, so every read returns the same object.
    /// </summary>
    [global::System.Obsolete("This field is not intended to be referenced directly by user code")]
    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    public static readonly global::System.ComponentModel.PropertyChangingEventArgs Enabled = new global::System.ComponentModel.PropertyChangingEventArgs("Enabled");

    /// <summary>
    /// "Min" here and "Max" next are paired names but separate instances, and each reports only its
    /// own name.
    /// </summary>
    [global::System.Obsolete("This field is not intended to be referenced directly by user code")]
    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    public static readonly global::System.ComponentModel.PropertyChangingEventArgs Min = new global::System.ComponentModel.PropertyChangingEventArgs("Min");

    /// <summary>
    /// Wraps "Max". Short names need no special handling, since the constructor takes any string.
    /// </summary>
    [global::System.Obsolete("This field is not intended to be referenced directly by user code")]
    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    public static readonly global::System.ComponentModel.PropertyChangingEventArgs Max = new global::System.ComponentModel.PropertyChangingEventArgs("Max");

    [global::System.Obsolete("This field is not intended to be referenced directly by user code")]
    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    public static readonly global::System.ComponentModel.PropertyChangingEventArgs StepLength = new global::System.ComponentModel.PropertyChangingEventArgs("StepLength");

    /// <summary>
    /// Wraps "Frequency". ExcludeFromCodeCoverage on the class covers these field initializers, so
    /// coverage tools leave them out.
    /// </summary>
    [global::System.Obsolete("This field is not intended to be referenced directly by user code")]
    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    public static readonly global::System.ComponentModel.PropertyChangingEventArgs Frequency = new global::System.ComponentModel.PropertyChangingEventArgs("Frequency");

    /// <summary>
    /// Wraps "Calendar". To the args this is only a string and has no tie to
    /// System.Globalization.Calendar.
    /// </summary>
    [global::System.Obsolete("This field is not intended to be referenced directly by user code")]
    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    public static readonly global::System.ComponentModel.PropertyChangingEventArgs Calendar = new global::System.ComponentModel.PropertyChangingEventArgs("Calendar");

    /// <summary>
    /// Wraps "IsSelected". DebuggerNonUserCode on the class lets the debugger step over this type's
    /// initialization when Just My Code is enabled.
    /// </summary>
    [global::System.Obsolete("This field is not intended to be referenced directly by user code")]
    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    public static readonly global::System.ComponentModel.PropertyChangingEventArgs IsSelected = new global::System.ComponentModel.PropertyChangingEventArgs("IsSelected");

    /// <summary>
    /// Wraps "Title". The GeneratedCode attribute on the class marks it as tool output.
    /// </summary>
    [global::System.Obsolete("This field is not intended to be referenced directly by user code")]
    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    public static readonly global::System.ComponentModel.PropertyChangingEventArgs Title = new global::System.ComponentModel.PropertyChangingEventArgs("Title");

    /// <summary>
    /// Wraps "Layout". The field is readonly, so any assignment to it outside the type initializer
    /// fails to compile.
    /// </summary>
    [global::System.Obsolete("This field is not intended to be referenced directly by user code")]
    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    public static readonly global::System.ComponentModel.PropertyChangingEventArgs Layout = new global::System.ComponentModel.PropertyChangingEventArgs("Layout");

    /// <summary>
    /// "AllowAnimation" starts a run of Allow-prefixed names. Each has its own literal and
    /// instance, and nothing groups them.
    /// </summary>
    [global::System.Obsolete("This field is not intended to be referenced directly by user code")]
    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    public static readonly global::System.ComponentModel.PropertyChangingEventArgs AllowAnimation = new global::System.ComponentModel.PropertyChangingEventArgs("AllowAnimation");

    /// <summary>
    /// Wraps "AllowRuler". Only the name of the property about to change is stored, not any flag
    /// value.
    /// </summary>
    [global::System.Obsolete("This field is not intended to be referenced directly by user code")]
    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    public static readonly global::System.ComponentModel.PropertyChangingEventArgs AllowRuler = new global::System.ComponentModel.PropertyChangingEventArgs("AllowRuler");

    /// <summary>
    /// Wraps "AllowVariables". A typo in this literal would not be caught by the compiler, since it
    /// is a plain string.
    /// </summary>
    [global::System.Obsolete("This field is not intended to be referenced directly by user code")]
    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    public static readonly global::System.ComponentModel.PropertyChangingEventArgs AllowVariables = new global::System.ComponentModel.PropertyChangingEventArgs("AllowVariables");

    /// <summary>
    /// Wraps "AllowOpenInAnalysis". Multi-word names are stored as one unbroken string with no
    /// separators added.
    /// </summary>
    [global::System.Obsolete("This field is not intended to be referenced directly by user code")]
    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    public static readonly global::System.ComponentModel.PropertyChangingEventArgs AllowOpenInAnalysis = new global::System.ComponentModel.PropertyChangingEventArgs("AllowOpenInAnalysis");

    /// <summary>
    /// Wraps "AllowAxisZoom". Nothing inside this class refers to the field, so removing it affects
    /// only code elsewhere that names it.
    /// </summary>
    [global::System.Obsolete("This field is not intended to be referenced directly by user code")]
    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    public static readonly global::System.ComponentModel.PropertyChangingEventArgs AllowAxisZoom = new global::System.ComponentModel.PropertyChangingEventArgs("AllowAxisZoom");

    /// <summary>
    /// Wraps "AllowLiveData". This name and "LiveDataLastUpdated" below share words but are
    /// separate entries.
    /// </summary>
    [global::System.Obsolete("This field is not intended to be referenced directly by user code")]
    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    public static readonly global::System.ComponentModel.PropertyChangingEventArgs AllowLiveData = new global::System.ComponentModel.PropertyChangingEventArgs("AllowLiveData");

    /// <summary>
    /// Wraps "AllowDataRefresh", the last of the Allow-prefixed names. Their order among themselves
    /// has no effect.
    /// </summary>
    [global::System.Obsolete("This field is not intended to be referenced directly by user code")]
    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    public static readonly global::System.ComponentModel.PropertyChangingEventArgs AllowDataRefresh = new global::System.ComponentModel.PropertyChangingEventArgs("AllowDataRefresh");

    /// <summary>
    /// Wraps "Header". As with "Title", the string is kept word for word and carries no formatting.
    /// </summary>
    [global::System.Obsolete("This field is not intended to be referenced directly by user code")]
    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    public static readonly global::System.ComponentModel.PropertyChangingEventArgs Header = new global::System.ComponentModel.PropertyChangingEventArgs("Header");

    /// <summary>
    /// "IsSettingExpanded" is distinct from "IsExpanded" above, so passing the wrong field would
    /// report the other name.
    /// </summary>
    [global::System.Obsolete("This field is not intended to be referenced directly by user code")]
    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    public static readonly global::System.ComponentModel.PropertyChangingEventArgs IsSettingExpanded = new global::System.ComponentModel.PropertyChangingEventArgs("IsSettingExpanded");

    /// <summary>
    /// Wraps "Comment". The field and its literal match, which keeps the file's one rule for this
    /// entry.
    /// </summary>
    [global::System.Obsolete("This field is not intended to be referenced directly by user code")]
    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    public static readonly global::System.ComponentModel.PropertyChangingEventArgs Comment = new global::System.ComponentModel.PropertyChangingEventArgs("Comment");

    /// <summary>
    /// Wraps "LiveDataLastUpdated". A timestamp-like name is handled like any other, because only
    /// the name string is stored.
    /// </summary>
    [global::System.Obsolete("This field is not intended to be referenced directly by user code")]
    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    public static readonly global::System.ComponentModel.PropertyChangingEventArgs LiveDataLastUpdated = new global::System.ComponentModel.PropertyChangingEventArgs("LiveDataLastUpdated");

    /// <summary>
    /// Wraps "Chart", the last field. When this initializer finishes, all forty-eight instances
    /// exist.
    /// </summary>
    [global::System.Obsolete("This field is not intended to be referenced directly by user code")]
    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    public static readonly global::System.ComponentModel.PropertyChangingEventArgs Chart = new global::System.ComponentModel.PropertyChangingEventArgs("Chart");
}
